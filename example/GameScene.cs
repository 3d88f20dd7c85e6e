/*
 * Builds the whole playable scene in code, then loads it. The constructor points PlayerPrefs at a
 * file, resets the engine with a seed, runs Build, and only then calls Engine.Load, so the scripts
 * load with their fields already set. Build creates the materials, prefab templates, world
 * objects, UI panels and controls, and the managers. It then wires each control's event to a
 * manager method and fills the managers' fields, using reflection for private ones. Controls are
 * also registered by name in public dictionaries, and panels and managers are kept in public
 * fields; CommandRunner drives and inspects the game through these.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Exploder;
using Exploder.Utils;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the host's part: builds what the Unity scene and its prefabs would hold, fills the fields
    /// left for the inspector, wires the UI events to the scripts' handlers as the scene would, and
    /// loads the scene into the engine stand-in. Art is blank placeholders.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Handles kept so commands and Show can reach each manager and object without searching
        /// the scene.
        /// </summary>
        public GameManager gameManager;
        public UiManager uiManager;
        public Player player;
        public BallPool ballPool;
        public ColorManager colorManager;
        public SettingsManager settingsManager;
        public SoundManager soundManager;
        public VibrationManager vibrationManager;
        public PowerRocketManager powerRocketManager;
        public ExploderObject exploder;
        public GlassBreaker glassBreaker;
        public DragToStart dragToStart;
        public Transform cameraContainer;
        /// <summary>
        /// Start and game panels begin active; level-completed, game-over and settings begin
        /// inactive. hint sits under the start panel.
        /// </summary>
        public GameObject startPanel, gamePanel, levelCompletedPanel, gameOverPanel, settingsWindow, hint;
        /// <summary>
        /// The five settings tabs in index order, matching buttons tab0 to tab4 and the
        /// SettingsManager panel fields.
        /// </summary>
        public GameObject[] tabPanels;

        /// <summary>
        /// Every Text made by NewText, in creation order.
        /// </summary>
        public readonly List<Text> texts = new List<Text>();
        /// <summary>
        /// Controls keyed by the name they were created with; a second control with the same name
        /// replaces the first entry.
        /// </summary>
        public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        /// <summary>
        /// Camera hold buttons as start and stop actions, run separately by the press and release
        /// commands.
        /// </summary>
        public readonly Dictionary<string, (Action press, Action release)> holdButtons = new Dictionary<string, (Action, Action)>();
        public readonly Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
        public readonly Dictionary<string, Dropdown> dropdowns = new Dictionary<string, Dropdown>();
        public readonly Dictionary<string, InputField> inputFields = new Dictionary<string, InputField>();
        public readonly Dictionary<string, ColorPicker> pickers = new Dictionary<string, ColorPicker>();

        /// <summary>
        /// Five base colors that every theme and road material takes its color from.
        /// </summary>
        static readonly Color[] palette =
        {
            new Color(0.90f, 0.30f, 0.30f), new Color(0.30f, 0.60f, 0.90f), new Color(0.30f, 0.80f, 0.40f),
            new Color(0.95f, 0.75f, 0.20f), new Color(0.60f, 0.40f, 0.90f)
        };

        /// <summary>Builds and loads the scene; PlayerPrefs are kept in prefsPath.</summary>
        public GameScene(string prefsPath, int seed = 0)
        {
            // Set first, so PlayerPrefs reads and writes made while the scene builds and loads use
            // prefsPath.
            PlayerPrefs.filePath = prefsPath;
            Engine.Reset(seed);
            // Reset comes before Build, and Load after it, so loading sees every field Build
            // assigns.
            Build();
            Engine.Load();
        }

        static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // With false as the second argument, the object keeps its local position, rotation and
            // scale. A null parent leaves it at the root.
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

        static Sprite Art(string name) => new Sprite { name = name };

        /// <summary>
        /// The rim color rotates the channels to (b, r, g): palette[0] (0.90, 0.30, 0.30) gets a
        /// rim of (0.30, 0.90, 0.30). Road materials store it under _SSS_Color instead.
        /// </summary>
        static Material Mat(string name, Color color, string rimProperty = "_RimColor")
        {
            Material m = new Material(name) { color = color };
            m.SetColor(rimProperty, new Color(color.b, color.r, color.g));
            return m;
        }

        /// <summary>
        /// Scales r, g and b by f: 0.7 turns (0.90, 0.30, 0.30) into (0.63, 0.21, 0.21).
        /// </summary>
        static Color Shade(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f);

        static MeshRenderer Mesh(string name, Transform parent, Material material)
        {
            MeshRenderer r = Add<MeshRenderer>(name, parent);
            r.sharedMaterial = material;
            return r;
        }

        /// <summary>
        /// Writes a non-public instance field by exact name; used for UiManager's panel fields.
        /// </summary>
        static void SetPrivate(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        Text NewText(string name, Transform parent)
        {
            Text t = Add<Text>(name, parent);
            // Registered so Show prints every text in the scene.
            texts.Add(t);
            return t;
        }

        Button NewButton(string name, Transform parent, Action onClick)
        {
            Button b = Add<Button>(name, parent);
            // The image is stored in b.image; the sound and vibration managers later take their
            // button's image as their icon renderer.
            b.image = b.gameObject.AddComponent<Image>();
            // The listener calls onClick with no arguments, so both method groups and lambdas can
            // be passed.
            b.onClick.AddListener(() => onClick());
            buttons[name] = b;
            return b;
        }

        Toggle NewToggle(string name, Transform parent, Action onChange)
        {
            Toggle t = Add<Toggle>(name, parent);
            // These listeners drop the event's value, so each handler must read the control's
            // state itself.
            t.onValueChanged.AddListener(_ => onChange());
            toggles[name] = t;
            return t;
        }

        Dropdown NewDropdown(string name, Transform parent, Action onChange, params string[] options)
        {
            Dropdown d = Add<Dropdown>(name, parent);
            d.options.AddRange(options.Select(o => new Dropdown.OptionData { text = o }));
            // The caption is refreshed after the options are added, so it shows the option at the
            // current index.
            d.RefreshShownValue();
            d.onValueChanged.AddListener(_ => onChange());
            dropdowns[name] = d;
            return d;
        }

        InputField NewInputField(string name, Transform parent, Action onEndEdit)
        {
            InputField f = Add<InputField>(name, parent);
            f.onEndEdit.AddListener(_ => onEndEdit());
            inputFields[name] = f;
            return f;
        }

        ColorPicker NewPicker(string name, Transform parent, Action onChange)
        {
            ColorPicker p = Add<ColorPicker>(name, parent);
            p.onValueChanged.AddListener(_ => onChange());
            pickers[name] = p;
            return p;
        }

        /// <summary>A ring piece at 10 i degrees: Quaternion.Euler(0, 0, 10 i) * (-radius, 0, 0).</summary>
        static GameObject RingPiece(string name, Transform parent, int i, float radius)
        {
            GameObject g = Go(name, parent);
            // With 36 pieces ten degrees apart, the ring closes. Piece 9 at radius 0.8 is turned
            // 90 degrees and placed at (0, -0.8, 0).
            Quaternion q = Quaternion.Euler(0, 0, 10 * i);
            g.transform.localPosition = q * new Vector3(-radius, 0, 0);
            g.transform.localRotation = q;
            return g;
        }

        /// <summary>The block controller prefab, as the scripts read it.</summary>
        static GameObject BuildBlockController(Material segment, Material guard)
        {
            // Three rings share the same 36 angles: inner blocks at radius 0.8, one broken-parts
            // slot per block at the same place, and outer guards at 1.05.
            GameObject root = Go("BlockController");
            BlockController bc = root.AddComponent<BlockController>();
            GameObject inner = Go("InnerCircle", root.transform);
            bc.innerCircle = inner.AddComponent<Blocks>();
            for (int i = 0; i < 36; i++)
            {
                RingPiece("Block" + i, inner.transform, i, 0.8f).AddComponent<MeshRenderer>().sharedMaterial = segment;
            }
            // brokenParts is made a child of the inner circle, next to its 36 blocks.
            GameObject broken = Go("brokenParts", inner.transform);
            bc.innerCircle.brokentParts = broken.transform;
            for (int i = 0; i < 36; i++)
            {
                GameObject slot = RingPiece("Slot" + i, broken.transform, i, 0.8f);
                for (int p = 0; p < 8; p++)
                {
                    // Each slot holds eight inactive pieces, each with a mesh child; Show counts
                    // the active pieces as debris.
                    Mesh("Mesh", Go("Piece" + p, slot.transform, false).transform, segment);
                }
            }
            GameObject outer = Go("OuterCircle", root.transform);
            bc.outerCircle = outer.AddComponent<Blocks>();
            for (int i = 0; i < 36; i++)
            {
                GameObject g = RingPiece("Guard" + i, outer.transform, i, 1.05f);
                // Guards carry the disSilindir tag and a box collider. The IcSilindir collider
                // below carries icSilindir instead.
                g.tag = "disSilindir";
                g.AddComponent<MeshRenderer>().sharedMaterial = guard;
                BoxCollider box = g.AddComponent<BoxCollider>();
                box.size = new Vector3(0.8f, 0.25f, 0.5f);
            }
            bc.halka = Mesh("Halka", root.transform, guard).gameObject;
            BoxCollider line = Add<BoxCollider>("IcSilindir", root.transform);
            line.tag = "icSilindir";
            line.center = new Vector3(0, 1, 0.5f);
            line.size = new Vector3(1.2f, 1, 0.5f);
            return root;
        }

        static GameObject BuildGlassBreaker(string name, Material material)
        {
            GlassBreaker gb = Add<GlassBreaker>(name);
            // Eight parts of three shard meshes each, assigned to part1 through part8 in order.
            GameObject[] parts = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                parts[i] = Go("part" + (i + 1), gb.transform);
                for (int s = 0; s < 3; s++) Mesh("Shard" + s, parts[i].transform, material);
            }
            gb.part1 = parts[0]; gb.part2 = parts[1]; gb.part3 = parts[2]; gb.part4 = parts[3];
            gb.part5 = parts[4]; gb.part6 = parts[5]; gb.part7 = parts[6]; gb.part8 = parts[7];
            return gb.gameObject;
        }

        static LevelData LoadLevels(string file)
        {
            LevelData levels = ScriptableObject.CreateInstance<LevelData>();
            // Reads from the Levels folder under the application's base directory into a fresh
            // LevelData. A missing file makes File.ReadAllText throw.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", file)), levels);
            return levels;
        }

        void Build()
        {
            // Materials: five themes of four lists, the custom theme, the roads and their origins.
            List<Material> ic = new List<Material>(), ic2 = new List<Material>(), dis = new List<Material>(), orta = new List<Material>();
            // Index t takes ic from palette[t], ic2 from that color at 70 percent, dis from
            // palette[(t + 2) % 5], and orta from palette[(t + 4) % 5] at half. For t = 3 (named
            // ic4, dis4), dis uses palette[0] and orta palette[2].
            for (int t = 0; t < 5; t++)
            {
                ic.Add(Mat("ic" + (t + 1), palette[t]));
                ic2.Add(Mat("ic2_" + (t + 1), Shade(palette[t], 0.7f)));
                dis.Add(Mat("dis" + (t + 1), palette[(t + 2) % 5]));
                orta.Add(Mat("orta" + (t + 1), Shade(palette[(t + 4) % 5], 0.5f)));
            }
            Material[] roadMats = new Material[12], roadOrigins = new Material[12];
            for (int i = 0; i < 12; i++)
            {
                // Index i is named road_(i / 2)_mat_(i % 2 + 1): i = 7 gives road_3_mat_2, colored
                // from palette[2] at 80 percent. Its origin copy has the same color.
                string name = "road_" + (i / 2) + "_mat_" + (i % 2 + 1);
                roadMats[i] = Mat(name, Shade(palette[i % 5], 0.8f), "_SSS_Color");
                roadOrigins[i] = Mat(name + "_origin", Shade(palette[i % 5], 0.8f), "_SSS_Color");
            }

            // Prefabs: out of the scene, only Instantiate copies them.
            GameObject blockControllerPrefab = BuildBlockController(ic[0], dis[0]);
            GameObject ballPrefab = Go("Ball");
            ballPrefab.AddComponent<Ball>();
            ballPrefab.AddComponent<Rigidbody>();
            ballPrefab.AddComponent<MeshRenderer>().sharedMaterial = new Material("ball") { color = Color.white };
            for (int i = 0; i < 6; i++) Go("Skin" + i, ballPrefab.transform);
            Go("Trail", ballPrefab.transform);
            GameObject glassBreakerPrefab = BuildGlassBreaker("GlassBreaker", ic[0]);
            // The grid item template is an image plus a Selected child object.
            SettingsGridItem gridItemPrefab = Add<SettingsGridItem>("GridItem");
            gridItemPrefab.image = gridItemPrefab.gameObject.AddComponent<Image>();
            gridItemPrefab.selectedImage = Go("Selected", gridItemPrefab.transform);
            foreach (GameObject prefab in new[] { blockControllerPrefab, ballPrefab, glassBreakerPrefab, gridItemPrefab.gameObject })
            {
                Engine.MarkAsset(prefab);
            }

            // The world: camera, player with its characters, roads, the wrong-shot mark.
            cameraContainer = Go("CameraContainer").transform;
            // Camera container starts at (0, 1, -8.25), turned 270 degrees about x; Show prints
            // both values.
            cameraContainer.position = new Vector3(0, 1, -8.25f);
            cameraContainer.localEulerAngles = new Vector3(270, 0, 0);
            Go("Main Camera", cameraContainer);
            player = Add<Player>("Player");
            player.transform.position = new Vector3(0, 1.012f, -7.5f);
            player.ballPrefab = ballPrefab;
            player.cameraContainer = cameraContainer;
            // Six characters under the player, with only Character0 active, so Show's character
            // key starts on Character0.
            for (int i = 0; i < 6; i++)
            {
                CharacterOption c = Add<CharacterOption>("Character" + i, player.transform);
                c.animator = c.gameObject.AddComponent<Animator>();
                c.usingIdleAnim = c.usingFireAnim = c.usingFlyAnim = true;
                c.gameObject.SetActive(i == 0);
            }
            MeshRenderer midCylinder = Mesh("MidCylinder", null, orta[0]);
            List<GameObject> roads = new List<GameObject>();
            // Road r (1, 3, 4 or 5) gets meshes with roadMats[2r] and roadMats[2r + 1], named
            // road_r_mat_1 and road_r_mat_2. Road 2 gets one mesh with its own material. All roads
            // start inactive.
            for (int r = 1; r <= 5; r++)
            {
                GameObject road = Go("Road" + r, null, false);
                if (r == 2) Mesh("Mesh", road.transform, Mat("road_2", palette[1]));
                else for (int m = 0; m < 2; m++) Mesh("Mesh" + m, road.transform, roadMats[r * 2 + m]);
                roads.Add(road);
            }
            GameObject wrongShoot = Go("WrongShoot", null, false);
            wrongShoot.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            // The UI: background, start, game, level-completed and game-over panels.
            Transform canvas = Go("Canvas").transform;
            Image bgImage = Add<Image>("Background", canvas);
            Image customBgImage = Add<Image>("CustomBackground", canvas);
            customBgImage.gameObject.SetActive(false);
            startPanel = Go("StartPanel", canvas);
            dragToStart = startPanel.AddComponent<DragToStart>();
            Text startLevel = NewText("StartLevel", startPanel.transform);
            hint = Go("Hint", startPanel.transform);
            gamePanel = Go("GamePanel", canvas);
            Text levelText = NewText("Level", gamePanel.transform);
            Text scoreText = NewText("Score", gamePanel.transform);
            Text bestScoreText = NewText("BestScore", gamePanel.transform);
            // Built with a RectTransform, unlike Go's objects, so it can take a size: 240 by 240
            // at (900, 250).
            RectTransform powerButton = (RectTransform)new GameObject("PowerButton", typeof(RectTransform)).transform;
            powerButton.SetParent(gamePanel.transform, false);
            powerButton.position = new Vector3(900, 250, 0);
            powerButton.sizeDelta = new Vector2(240, 240);
            Image powerCircle = Add<Image>("PowerCircle", powerButton);
            // The power circle starts empty; Show prints its fill with two decimals.
            powerCircle.fillAmount = 0;
            levelCompletedPanel = Go("LevelCompletedPanel", canvas, false);
            Text completedScore = NewText("CompletedScore", levelCompletedPanel.transform);
            Text completedLevel = NewText("CompletedLevel", levelCompletedPanel.transform);
            gameOverPanel = Go("GameOverPanel", canvas, false);
            Text gameOverScore = NewText("GameOverScore", gameOverPanel.transform);
            Text gameOverBestScore = NewText("GameOverBestScore", gameOverPanel.transform);

            // The settings window (ColorManager.colorPanel) and its five tab panels.
            settingsWindow = Go("SettingsWindow", canvas, false);
            string[] tabNames = { "ColorTab", "RoadTab", "CharacterTab", "BulletTab", "CameraTab" };
            // Tab panels are children of the settings window, so they are hidden while the window
            // is.
            tabPanels = tabNames.Select(n => Go(n, settingsWindow.transform)).ToArray();
            Transform colorTab = tabPanels[0].transform, roadTab = tabPanels[1].transform, cameraTab = tabPanels[4].transform;
            GameObject palettePanel = Go("ColorPalette", colorTab);
            GameObject cameraInnerPanel = Go("CameraInner", cameraTab);

            // The managers, in the order the scene lists them.
            gameManager = Add<GameManager>("GameManager");
            uiManager = Add<UiManager>("UiManager");
            ballPool = Add<BallPool>("BallPool");
            GlassBreakerPool glassBreakerPool = Add<GlassBreakerPool>("GlassBreakerPool");
            // A separate glass breaker built like the prefab, kept inactive and later handed to
            // GameManager.gb.
            glassBreaker = BuildGlassBreaker("gb", ic[0]).GetComponent<GlassBreaker>();
            glassBreaker.gameObject.SetActive(false);
            colorManager = Add<ColorManager>("ColorManager");
            settingsManager = Add<SettingsManager>("SettingsManager");
            soundManager = Add<SoundManager>("SoundManager");
            vibrationManager = Add<VibrationManager>("VibrationManager");
            powerRocketManager = Add<PowerRocketManager>("PowerRocketManager");
            exploder = Add<ExploderObject>("Exploder");
            // ExploderSingleton goes on the same object as ExploderObject.
            exploder.gameObject.AddComponent<ExploderSingleton>();
            Add<AnalyticsManager>("AnalyticsManager");
            CustDelete custDelete = Add<CustDelete>("CustDelete");

            // UI controls wired to the scripts' handlers.
            NewButton("next", levelCompletedPanel.transform, gameManager.playNextLevelClicked);
            NewButton("restart", gameOverPanel.transform, gameManager.restartLevelClicked);
            NewButton("settings", gamePanel.transform, colorManager.showColorPanel);
            NewButton("close", settingsWindow.transform, () => settingsWindow.SetActive(false));
            Button[] tabButtons = new Button[5];
            for (int i = 0; i < 5; i++)
            {
                // Copied per iteration because the loop variable is shared; without the copy,
                // every tab button would call tabClicked(5).
                int tab = i;
                tabButtons[i] = NewButton("tab" + i, settingsWindow.transform, () => settingsManager.tabClicked(tab));
            }
            Button soundButton = NewButton("sound", gamePanel.transform, soundManager.SounOnOff);
            Button vibrationButton = NewButton("vibration", gamePanel.transform, vibrationManager.VibrationOnOff);
            // The hint button is a child of hint and passes hint to CustDelete.DestroyObj; Show's
            // hint key reports the result.
            NewButton("hint", hint.transform, () => custDelete.DestroyObj(hint));
            SettingsManager s = settingsManager;
            // Each camera axis and the direction have a start and stop pair: press runs the first,
            // release the second.
            holdButtons["camYUp"] = (s.startIncreaseCameraYPos, s.stopIncreaseCameraYPos);
            holdButtons["camYDown"] = (s.startDecreaseCameraYPos, s.stopDecreaseCameraYPos);
            holdButtons["camZUp"] = (s.startIncreaseCameraZPos, s.stopIncreaseCameraZPos);
            holdButtons["camZDown"] = (s.startDecreaseCameraZPos, s.stopDecreaseCameraZPos);
            holdButtons["camDirUp"] = (s.startIncreaseCameraDirection, s.stopIncreaseCameraDirection);
            holdButtons["camDirDown"] = (s.startDecreaseCameraDirection, s.stopDecreaseCameraDirection);

            // Inspector fields.
            gameManager.levelController_1 = LoadLevels("LevelData_1.json");
            gameManager.levelController_2 = LoadLevels("LevelData_2.json");
            gameManager.blockControllPrefab = blockControllerPrefab;
            gameManager.startPanel = startPanel;
            gameManager.levelText = levelText;
            gameManager.scoreText = scoreText;
            gameManager.bestScoreText = bestScoreText;
            gameManager.gameOverBestScoreText = gameOverBestScore;
            gameManager.gameOverScoreText = gameOverScore;
            gameManager.wrongShootGo = wrongShoot;
            // Controls assigned to manager fields are registered by name as well, so set reaches
            // them as endless and level.
            gameManager.endlessLevelToggle = NewToggle("endless", colorTab, gameManager.endlessLevelStateChanged);
            gameManager.gb = glassBreaker;
            gameManager.customLevelInputField = NewInputField("level", settingsWindow.transform, gameManager.loadCustomLevel);

            // UiManager's panel fields are private, so reflection fills them with the same panels
            // this class keeps in its public fields.
            SetPrivate(uiManager, "startPanel", startPanel);
            SetPrivate(uiManager, "gamePanel", gamePanel);
            SetPrivate(uiManager, "levelCompletedPanel", levelCompletedPanel);
            SetPrivate(uiManager, "gameOverPanel", gameOverPanel);
            uiManager.levelTxtOnStartPanel = startLevel;
            uiManager.currentScoreTxtOnCompetedPanel = completedScore;
            uiManager.levelTxtOnCompetedPanel = completedLevel;

            ballPool.ballPrefab = ballPrefab;
            glassBreakerPool.glassBreakerPrefab = glassBreakerPrefab;

            ColorManager cm = colorManager;
            cm.colorPanel = settingsWindow;
            cm.colorPalettePanel = palettePanel;
            cm.customCyclinderList = roads;
            cm.bgImage = bgImage;
            cm.midCyclinder = midCylinder.transform;
            cm.bgSpriteList = Enumerable.Range(1, 5).Select(i => Art("bg" + i)).ToList();
            cm.disMaterialList = dis;
            cm.icMaterialList = ic;
            cm.icMaterial2List = ic2;
            cm.ortaMaterialList = orta;
            cm.goldenBallMaterial = Mat("golden", new Color(1, 0.84f, 0));
            // The picker lives in the palette panel; its changes go to
            // colorChangedForCurrentSelection.
            cm.colorPicker = NewPicker("color", palettePanel.transform, cm.colorChangedForCurrentSelection);
            // Seven slots in dropdown order, index 0 to 6, which "set colorSlot" chooses by index.
            cm.dropDownMaterial = NewDropdown("colorSlot", colorTab, cm.currentSelectionChanged, "InnerBlock Color 1",
                "InnerBlock Color 1 - Rim", "InnerBlock Color 2", "InnerBlock Color 2 - Rim", "Outer Cyclinder",
                "Outer Cyclinder - Rim", "Bg Color");
            cm.dropDownTheme = NewDropdown("theme", colorTab, cm.themeChanged, "Theme 1", "Theme 2", "Theme 3", "Theme 4", "Theme 5");
            cm.customBgImage = customBgImage;
            // The custom materials are new materials made from theme index 0's ic, ic2, dis and
            // orta, each given its own name.
            cm.customIcMaterial = new Material(ic[0]) { name = "customIc" };
            cm.customIc2Material = new Material(ic2[0]) { name = "customIc2" };
            cm.customDisMaterial = new Material(dis[0]) { name = "customDis" };
            cm.customOrtaMaterial = new Material(orta[0]) { name = "customOrta" };
            cm.customThemeToggle = NewToggle("customTheme", colorTab, cm.customThemeToggled);
            cm.customBgToggle = NewToggle("customBg", colorTab, cm.customBgToggled);

            s.cameraContainer = cameraContainer;
            s.colorTabButton = tabButtons[0];
            s.roadTabButton = tabButtons[1];
            s.charTabButton = tabButtons[2];
            s.bulletTabButton = tabButtons[3];
            s.cameraTabButton = tabButtons[4];
            s.colorPanel = tabPanels[0];
            s.roadPanel = tabPanels[1];
            s.characterPanel = tabPanels[2];
            s.bulletPanel = tabPanels[3];
            s.cameraPanel = tabPanels[4];
            s.settingsGridItemPrefab = gridItemPrefab;
            // The road, character and bullet grid parents are created empty here.
            s.roadGridParentTransform = Go("RoadGrid", roadTab).transform;
            s.roadImageList = Enumerable.Range(0, 6).Select(i => Art("road" + i)).ToList();
            s.charGridParentTransform = Go("CharacterGrid", tabPanels[2].transform).transform;
            s.charImageList = Enumerable.Range(0, 6).Select(i => Art("character" + i)).ToList();
            s.bulletGridParentTransform = Go("BulletGrid", tabPanels[3].transform).transform;
            s.bulletImageList = Enumerable.Range(0, 6).Select(i => Art("bullet" + i)).ToList();
            // The three camera fields share one handler, run on end edit.
            s.cameraYPositionInputField = NewInputField("camY", cameraInnerPanel.transform, s.cameraValueChangedFromInputField);
            s.cameraZPositionInputField = NewInputField("camZ", cameraInnerPanel.transform, s.cameraValueChangedFromInputField);
            s.cameraDirectionInputField = NewInputField("camDir", cameraInnerPanel.transform, s.cameraValueChangedFromInputField);
            s.useCustomCameraToggle = NewToggle("customCamera", cameraTab, s.useCustomCameraToggled);
            s.cameraInnerPanel = cameraInnerPanel;
            s.useSecondModeToggle = NewToggle("secondMode", colorTab, s.levelModeToggled);
            s.roadColorPicker = NewPicker("roadColor", roadTab, s.colorChangedForCurrentRoadSelection);
            s.dropDownRoads = NewDropdown("roadColorSlot", roadTab, s.currentSelectionChangedForRoad, "Color");
            // Only roads 1, 3, 4 and 5 have material fields, each taking the pair built for that
            // road. The origins are the same-colored copies.
            s.road_1_mat_1 = roadMats[2]; s.road_1_mat_2 = roadMats[3];
            s.road_3_mat_1 = roadMats[6]; s.road_3_mat_2 = roadMats[7];
            s.road_4_mat_1 = roadMats[8]; s.road_4_mat_2 = roadMats[9];
            s.road_5_mat_1 = roadMats[10]; s.road_5_mat_2 = roadMats[11];
            s.road_1_mat_1_origin = roadOrigins[2]; s.road_1_mat_2_origin = roadOrigins[3];
            s.road_3_mat_1_origin = roadOrigins[6]; s.road_3_mat_2_origin = roadOrigins[7];
            s.road_4_mat_1_origin = roadOrigins[8]; s.road_4_mat_2_origin = roadOrigins[9];
            s.road_5_mat_1_origin = roadOrigins[10]; s.road_5_mat_2_origin = roadOrigins[11];

            // The AudioSource and the vibration demo manager are added to the managers' own
            // objects.
            soundManager.source = soundManager.gameObject.AddComponent<AudioSource>();
            soundManager.breakSound = new AudioClip { name = "breakSound" };
            // The icon renderers are the sound and vibration buttons' images, whose sprite names
            // Show prints.
            soundManager.soundRenderer = soundButton.image;
            soundManager.soundOn = Art("soundOn");
            soundManager.soundOff = Art("soundOff");
            vibrationManager.niceVibrationsDemoManager = vibrationManager.gameObject.AddComponent<NiceVibrationsDemoManager>();
            vibrationManager.vibrationRenderer = vibrationButton.image;
            vibrationManager.vibrationOn = Art("vibrationOn");
            vibrationManager.vibrationOff = Art("vibrationOff");
            powerRocketManager.powerContainer = powerButton;
            powerRocketManager.powerCircle = powerCircle;
            // The power button's Animation is what Show checks for the animating mark.
            powerRocketManager.powerBtnAnim = powerButton.gameObject.AddComponent<Animation>();
        }

        /// <summary>The start panel's pointer-down, as the event system sends it.</summary>
        public void PressStart() => dragToStart.OnPointerDown(new PointerEventData());
    }
}
