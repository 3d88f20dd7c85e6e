/*
 * Turns text command lines into input for a built GameScene and reads its state back. Execute
 * splits a line into tokens and dispatches on the first one. wait, hold and tap drive the touch
 * through Frames, which sets the touch and steps the engine once per frame. click, press, release
 * and set go through Engine.Call to the scene's buttons, hold actions, settings grids and named
 * controls, and pause and quit are broadcast with Engine.SendToAll. show prints the dictionary
 * built by Show, which reads public fields directly and private ones by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs the example's commands on a scene: frames with the touch held or not, clicks, presses,
    /// settings, application events, and show, which reads the state back as key=value pairs.
    /// </summary>
    public class CommandRunner
    {
        /// <summary>
        /// Every command and Show reach the game through this scene's managers, panels and name
        /// dictionaries.
        /// </summary>
        readonly GameScene scene;

        public CommandRunner(GameScene scene)
        {
            this.scene = scene;
        }

        /// <summary>
        /// Uses the invariant culture, so "0.5" means one half whatever the machine's locale.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        void Frames(float seconds, bool held, Vector3 position)
        {
            // Frame count is seconds / Engine.FrameTime rounded, but at least one. With a frame
            // time of 0.02, 0.5 s gives 25 frames, and 0 gives one frame, which tap and hold rely
            // on.
            for (int i = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)); i > 0; i--)
            {
                // The touch is set again before each step, so every frame sees the same state and
                // position.
                Input.SetTouch(held, position);
                Engine.Step();
            }
        }

        /// <summary>Runs one command line; returns what it prints.</summary>
        public string Execute(string line)
        {
            // Empty entries are dropped, so repeated spaces between tokens are ignored.
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            // With four or more tokens, the third and fourth are the touch x and y, so "wait 1 100
            // 200" waits with the touch at (100, 200). Otherwise the touch is at (540, 600).
            Vector3 touch = a.Length >= 4 ? new Vector3(Number(a[2]), Number(a[3])) : new Vector3(540, 600);
            switch (a[0])
            {
                case "wait":
                    Frames(Number(a[1]), false, touch);
                    break;
                case "hold":
                    // After the held frames, one released frame ends the touch before the next
                    // command.
                    Frames(Number(a[1]), true, touch);
                    Frames(0, false, touch);
                    break;
                case "tap":
                    // tap takes its position from the second and third tokens instead, then runs
                    // one held frame and one released frame.
                    touch = new Vector3(Number(a[1]), Number(a[2]));
                    Frames(0, true, touch);
                    Frames(0, false, touch);
                    break;
                case "click":
                    // The optional third token is the index used by tab and the grids; it defaults
                    // to 0 and is read with int.Parse.
                    Engine.Call(() => Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 0));
                    break;
                case "press":
                    // The name must be a key of scene.holdButtons. press and release are separate
                    // commands, so wait can run frames while the button is held.
                    Engine.Call(scene.holdButtons[a[1]].press);
                    break;
                case "release":
                    Engine.Call(scene.holdButtons[a[1]].release);
                    break;
                case "set":
                    // The tokens after the name are rejoined with single spaces, so "set level 3
                    // 2" passes the value "3 2".
                    Engine.Call(() => Set(a[1], string.Join(" ", a.Skip(2))));
                    break;
                case "pause":
                    Engine.SendToAll("OnApplicationPause", true);
                    break;
                case "quit":
                    Engine.SendToAll("OnApplicationQuit");
                    break;
                case "show":
                    // One key=value line per Show entry, plus a trailing newline.
                    return string.Join(Environment.NewLine, Show().Select(kv => kv.Key + "=" + kv.Value)) + Environment.NewLine;
                default:
                    return "unknown command: " + line + Environment.NewLine;
            }
            // Every command except show and an unknown one prints nothing.
            return "";
        }

        /// <summary>
        /// Maps a name to the scene. start presses the start panel; tab appends the index, so
        /// "click tab 2" invokes button tab2. road, char and bullet select the index-th grid child,
        /// and any other name must be a registered button, such as next.
        /// </summary>
        void Click(string name, int index)
        {
            SettingsManager s = scene.settingsManager;
            switch (name)
            {
                case "start":
                    scene.PressStart();
                    break;
                case "tab":
                    scene.buttons["tab" + index].onClick.Invoke();
                    break;
                case "road":
                    s.gridItemSelected(s.roadGridParentTransform.GetChild(index).GetComponent<SettingsGridItem>());
                    break;
                case "char":
                    s.gridItemSelected(s.charGridParentTransform.GetChild(index).GetComponent<SettingsGridItem>());
                    break;
                case "bullet":
                    s.gridItemSelected(s.bulletGridParentTransform.GetChild(index).GetComponent<SettingsGridItem>());
                    break;
                default:
                    scene.buttons[name].onClick.Invoke();
                    break;
            }
        }

        void Set(string name, string value)
        {
            // Toggles are checked first, then dropdowns, then input fields; any other name is
            // treated as a color picker.
            if (scene.toggles.TryGetValue(name, out Toggle toggle))
            {
                // Only the exact value "on" turns a toggle on; any other text turns it off.
                toggle.isOn = value == "on";
            }
            else if (scene.dropdowns.TryGetValue(name, out Dropdown dropdown))
            {
                // The value is an option index: "set theme 2" selects the third theme.
                dropdown.value = int.Parse(value);
            }
            else if (scene.inputFields.TryGetValue(name, out InputField field))
            {
                field.text = value;
                // GameScene wires input handlers to onEndEdit only, so after the text is set the
                // event is invoked with the same value.
                field.onEndEdit.Invoke(value);
            }
            else
            {
                // Three comma-separated channels, so "1,0.5,0" becomes Color(1, 0.5, 0). Channels
                // beyond the third are ignored.
                float[] c = value.Split(',').Select(Number).ToArray();
                scene.pickers[name].CurrentColor = new Color(c[0], c[1], c[2]);
            }
        }

        /// <summary>
        /// A misspelled field name makes GetField return null, and the call then throws.
        /// </summary>
        static object Private(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        static string Onoff(bool on) => on ? "on" : "off";

        /// <summary>The state, one key a line, as the show command prints it.</summary>
        public Dictionary<string, string> Show()
        {
            GameScene g = scene;
            GameManager gm = g.gameManager;
            ColorManager cm = g.colorManager;
            SettingsManager sm = g.settingsManager;
            Dictionary<string, string> s = new Dictionary<string, string>();
            var panels = new[] { ("start", g.startPanel), ("game", g.gamePanel), ("levelCompleted", g.levelCompletedPanel), ("gameOver", g.gameOverPanel), ("settings", g.settingsWindow) };
            // Palette and colorSlot use activeInHierarchy, so they count only when their parents
            // are active as well. For example, start and settings active with the palette shown
            // print "start,settings,palette".
            s["panels"] = string.Join(",", panels.Where(p => p.Item2.activeSelf).Select(p => p.Item1)) +
                (g.colorManager.colorPalettePanel.activeInHierarchy ? ",palette" : "") + (g.colorManager.dropDownMaterial.gameObject.activeInHierarchy ? ",colorSlot" : "");
            s["tab"] = string.Join(",", g.tabPanels.Where(p => p.activeSelf).Select(p => p.name));
            // Each Text made through GameScene.NewText gets a key, e.g. text.Score.
            foreach (Text t in g.texts) s["text." + t.name] = t.text;
            s["LEVEL"] = gm.LEVEL.ToString();
            s["BEST_SCORE"] = gm.BEST_SCORE.ToString();
            s["score"] = gm.score.ToString();
            s["inGame"] = gm.inGame.ToString();
            s["mode"] = gm.isInnerCircleShouldRotate ? "2" : "1";
            // These GameManager fields are private and are read by their exact names.
            s["endless"] = Onoff((bool)Private(gm, "useEndlessLevels"));
            LevelInfo level = (LevelInfo)Private(gm, "currentLevelInfo");
            int stage = (int)Private(gm, "currentStage");
            // Printed one-based: stage 0 of a three-stage level prints 1/3, and no level prints
            // none.
            s["stage"] = level == null ? "none" : (stage + 1) + "/" + level.stages.Count;
            s["fanning"] = gm.isInnerCircleFanning.ToString();
            // The ring keys are written only while there is a level and the stage index is still
            // inside its stage list.
            if (level != null && stage < level.stages.Count)
            {
                BlockController bc = gm.getCurrentBlockController();
                Transform ring = bc.innerCircle.transform;
                s["ring.life"] = bc.innerCircle.remainingLife.ToString();
                // brokenParts is itself a child of the inner circle, so it is excluded by name.
                s["ring.segments"] = ring.Cast<Transform>().Count(t => t.name != "brokenParts" && t.gameObject.activeInHierarchy).ToString();
                s["ring.angle"] = ring.eulerAngles.z.ToString("F1");
                s["ring.openGuards"] = bc.outerCircle.transform.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy).ToString();
                // Debris sits two levels down: slots, then pieces, and only pieces whose own
                // active flag is set are counted.
                s["ring.debris"] = bc.innerCircle.brokentParts.Cast<Transform>().SelectMany(slot => slot.Cast<Transform>()).Count(p => p.gameObject.activeSelf).ToString();
            }
            s["player.z"] = g.player.transform.position.z.ToString("F2");
            s["canShoot"] = g.player.canShoot.ToString();
            // The first active child of the player is the current character.
            CharacterOption character = g.player.transform.Cast<Transform>().Select(t => t.GetComponent<CharacterOption>()).FirstOrDefault(c => c.gameObject.activeSelf);
            s["character"] = character == null ? "none" : character.name + " " + character.animState + " (" + character.animator.triggers.LastOrDefault() + ")";
            s["bullet"] = sm.bulletSelectionIndex.ToString();
            s["camera.position"] = g.cameraContainer.position.ToString();
            s["camera.angles"] = g.cameraContainer.localEulerAngles.ToString();
            s["power.fill"] = g.powerRocketManager.powerCircle.fillAmount.ToString("F2");
            s["perfect"] = g.powerRocketManager.isInPerfecMode + (g.powerRocketManager.powerBtnAnim.isPlaying ? " (animating)" : "");
            // A null ball list counts as zero balls.
            s["balls"] = (g.ballPool.activeBallList?.Count(b => b.gameObject.activeSelf) ?? 0).ToString();
            s["theme"] = Private(cm, "THEME_INDEX").ToString();
            // When the background image is hidden, the custom background's color is printed
            // instead.
            s["background"] = cm.bgImage.gameObject.activeSelf ? cm.bgImage.sprite?.name : "custom " + cm.customBgImage.color;
            // The material colors are printed only when the theme index is above 0.
            if ((int)Private(cm, "THEME_INDEX") > 0)
            {
                s["color.inner1"] = cm.getIcMaterial().color + " rim " + cm.getIcMaterial().GetColor("_RimColor");
                s["color.inner2"] = cm.getIc2Material().color + " rim " + cm.getIc2Material().GetColor("_RimColor");
                s["color.outer"] = cm.getDisMaterial().color + " rim " + cm.getDisMaterial().GetColor("_RimColor");
                s["color.middle"] = cm.getOrtaMaterial().color.ToString();
                s["color.picker"] = cm.colorPicker.CurrentColor.ToString();
            }
            s["customTheme"] = Onoff(cm.customThemeToggle.isOn);
            s["customBg"] = Onoff(cm.customBgToggle.isOn);
            s["customCamera"] = Onoff(sm.useCustomCameraToggle.isOn);
            s["road"] = sm.roadSelectionIndex.ToString();
            s["road.mid"] = cm.midCyclinder.GetComponent<MeshRenderer>().sharedMaterial.color.ToString();
            s["road.materials"] = string.Join(" ", new[] { sm.road_1_mat_1, sm.road_1_mat_2, sm.road_3_mat_1, sm.road_3_mat_2, sm.road_4_mat_1, sm.road_4_mat_2, sm.road_5_mat_1, sm.road_5_mat_2 }
                .Select(m => m.name + ":" + m.color + "/" + m.GetColor("_SSS_Color")));
            // An unset IS_SOUND_ON reads as 0, so sound shows off, while an unset IS_VIBRATION_ON
            // reads as 1, so vibration shows on.
            s["sound"] = Onoff(PlayerPrefs.GetInt("IS_SOUND_ON", 0) != 0) + " icon=" + g.soundManager.soundRenderer.sprite?.name;
            s["vibration"] = Onoff(PlayerPrefs.GetInt("IS_VIBRATION_ON", 1) != 0) + " icon=" + g.vibrationManager.vibrationRenderer.sprite?.name;
            // A destroyed Unity object compares false, so this reads destroyed once the hint
            // object is gone.
            s["hint"] = g.hint ? "exists" : "destroyed";
            return s;
        }
    }
}
