/*
 * Drives an in-game settings screen with five tabs. It builds selectable sprite grids for road,
 * character and bullet choices. Grid clicks go to per-grid handlers that record the chosen index
 * and notify ColorManager or Player. The camera container can be moved by typed values or by
 * hold-buttons that Update polls every frame, and road material colors are edited through a
 * drop-down plus a color picker. The camera fields are seeded from the container when the camera
 * tab opens, and the edited road materials are restored from origin copies on quit or pause.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Root that is moved and rotated as the camera; its Z offset from the player is kept in
    /// cameraPlayerZDistance.
    /// </summary>
    public Transform cameraContainer;
    public Button colorTabButton;
    public Button roadTabButton;
    public Button charTabButton;
    public Button bulletTabButton;
    public Button cameraTabButton;
    public GameObject colorPanel;
    public GameObject roadPanel;
    public GameObject characterPanel;
    public GameObject bulletPanel;
    public GameObject cameraPanel;

    /// <summary>
    /// Set in Awake, so it exists before any Start runs; with more than one SettingsManager in the
    /// scene the last to wake wins.
    /// </summary>
    public static SettingsManager instance;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// One prefab is cloned for all three grids; each grid keeps its own list and selected index,
    /// and the parent transform is what later tells the grids apart.
    /// </summary>
    public SettingsGridItem settingsGridItemPrefab;
    public Transform roadGridParentTransform;
    public List<Sprite> roadImageList;
    private List<SettingsGridItem> roadGridItemList;
    /// <summary>
    /// Inspector value that decides which road cell starts selected, then rewritten on each click;
    /// 0 and 2 get special handling in the road editor, while 1, 3, 4 and 5 map to material pairs.
    /// </summary>
    public int roadSelectionIndex;

    public Transform charGridParentTransform;
    public List<Sprite> charImageList;
    private List<SettingsGridItem> charGridItemList;
    public int charSelectionIndex;

    public Transform bulletGridParentTransform;
    public List<Sprite> bulletImageList;
    private List<SettingsGridItem> bulletGridItemList;
    public int bulletSelectionIndex;


    public InputField cameraYPositionInputField;
    public InputField cameraZPositionInputField;
    public InputField cameraDirectionInputField;

    /// <summary>
    /// Working copies of the container's Y, Z and X rotation, read and written by both the input
    /// fields and the hold-buttons, so they must be seeded from the container (see arrangeTabs)
    /// before adjustments start.
    /// </summary>
    private float cameraYPosition;
    private float cameraZPosition;
    private float cameraDirection;

    /// <summary>
    /// 0 color, 1 road, 2 character, 3 bullet, 4 camera; any other value hides every panel.
    /// </summary>
    private int activeTabIndex;
    private bool useCustomCamera;
    public Toggle useCustomCameraToggle;
    public GameObject cameraInnerPanel;

    public Toggle useSecondModeToggle;
    /// <summary>
    /// Camera Z minus player Z, computed in Start and after each Z hold-adjustment; set to zero
    /// when the custom camera is switched off.
    /// </summary>
    [HideInInspector]
    public float cameraPlayerZDistance;

    /// <summary>
    /// Shows the starting tab, fills the three grids, then records the camera-to-player Z gap,
    /// which needs Player.instance to exist by now.
    /// </summary>
    void Start()
    {
        arrangeTabs();

        // Instantiation of Road Selection Items ---------------------------------------------------------------
        roadGridItemList = new List<SettingsGridItem>();
        for (int i = 0; i < roadImageList.Count; i++)
        {
            // SetParent keeps the world transform by default, so scale is reset to one after
            // re-parenting; the index set here is what the selection handlers compare, and an
            // empty sprite list leaves the grid empty.
            SettingsGridItem item = Instantiate(settingsGridItemPrefab);
            item.setIndex(i);
            item.setSelectedState((i == roadSelectionIndex));
            item.setSprite(roadImageList[i]);
            item.transform.SetParent(roadGridParentTransform);
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            roadGridItemList.Add(item);
        }

        // Instantiation of Character Selection Items ----------------------------------------------------------
        charGridItemList = new List<SettingsGridItem>();
        for (int i = 0; i < charImageList.Count; i++)
        {
            // Same steps as the road grid, parented under the character grid so gridItemSelected
            // can route its clicks.
            SettingsGridItem item = Instantiate(settingsGridItemPrefab);
            item.setIndex(i);
            item.setSelectedState((i == charSelectionIndex));
            item.setSprite(charImageList[i]);
            item.transform.SetParent(charGridParentTransform);
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            charGridItemList.Add(item);
        }

        // Instantiation of Bullet Selection Items ---------------------------------------------------------------
        bulletGridItemList = new List<SettingsGridItem>();
        for (int i = 0; i < bulletImageList.Count; i++)
        {
            // Same steps again for bullets, with the first highlight following
            // bulletSelectionIndex.
            SettingsGridItem item = Instantiate(settingsGridItemPrefab);
            item.setIndex(i);
            item.setSelectedState((i == bulletSelectionIndex));
            item.setSprite(bulletImageList[i]);
            item.transform.SetParent(bulletGridParentTransform);
            item.transform.localScale = Vector3.one;
            item.gameObject.SetActive(true);

            bulletGridItemList.Add(item);
        }

        // Example: container at z = -10 and player at z = 0 give a gap of -10.
        cameraPlayerZDistance = cameraContainer.position.z - Player.instance.transform.position.z;
    }

    // Called by Grid Items when they are clicked
    public void gridItemSelected(SettingsGridItem settingsGridItem)
    {
        // Routing is by parent transform, so an item that no longer sits directly under one of the
        // three grids matches nothing and its click is ignored.
        if (settingsGridItem.transform.parent == roadGridParentTransform)
            roadGridItemSelected(settingsGridItem);
        else if (settingsGridItem.transform.parent == charGridParentTransform)
            charGridItemSelected(settingsGridItem);
        else if (settingsGridItem.transform.parent == bulletGridParentTransform)
            bulletGridItemSelected(settingsGridItem);
    }

    private void roadGridItemSelected(SettingsGridItem settingsGridItem)
    {
        // Exactly the clicked index ends up highlighted; clicking the cell that is already
        // selected just reapplies the same states.
        foreach (SettingsGridItem item in roadGridItemList)
        {
            if (item.index == settingsGridItem.index)
                item.setSelectedState(true);
            else
                item.setSelectedState(false);
        }

        roadSelectionIndex = settingsGridItem.index;

        // ColorManager is told about the change before the road color drop-down is rebuilt for the
        // new road.
        ColorManager.instance.changeBg();

        // Road 2 has no editable colors, so the drop-down is disabled and the picker hidden.
        if (roadSelectionIndex == 2)
        {
            dropDownRoads.interactable = false;
            roadColorPicker.gameObject.SetActive(false);
        }
        else
        {
            if (roadSelectionIndex == 0)
            {
                // Road 0 has a single entry, the color of ColorManager's midCyclinder material.
                dropDownRoads.ClearOptions();

                Dropdown.OptionData d1 = new Dropdown.OptionData();
                d1.text = "Color";

                dropDownRoads.options.Add(d1);
                dropDownRoads.value = 0;
                dropDownRoads.RefreshShownValue();

                currentSelectionChangedForRoad();
            }
            else
            {
                // Roads 1, 3, 4 and 5 get four entries whose order must match the value checks in
                // currentSelectionChangedForRoad and colorChangedForCurrentRoadSelection: 0 and 2
                // are the two materials' main colors, 1 and 3 their _SSS_Color.
                dropDownRoads.ClearOptions();

                Dropdown.OptionData d1 = new Dropdown.OptionData();
                d1.text = "Material 1 Color";

                Dropdown.OptionData d2 = new Dropdown.OptionData();
                d2.text = "Material 1 - Rim";

                Dropdown.OptionData d3 = new Dropdown.OptionData();
                d3.text = "Material 2 Color";

                Dropdown.OptionData d4 = new Dropdown.OptionData();
                d4.text = "Material 2 - Rim";

                dropDownRoads.options.Add(d1);
                dropDownRoads.options.Add(d2);
                dropDownRoads.options.Add(d3);
                dropDownRoads.options.Add(d4);
                dropDownRoads.value = 0;
                dropDownRoads.RefreshShownValue();

                // Pulls the first entry's current color into the picker so it doesn't keep showing
                // the previous road's value.
                currentSelectionChangedForRoad();
            }

            dropDownRoads.interactable = true;
            roadColorPicker.gameObject.SetActive(true);
        }
    }

    private void charGridItemSelected(SettingsGridItem settingsGridItem)
    {
        foreach (SettingsGridItem item in charGridItemList)
        {
            if (item.index == settingsGridItem.index)
                item.setSelectedState(true);
            else
                item.setSelectedState(false);
        }

        charSelectionIndex = settingsGridItem.index;

        // Player applies the new character; the bullet handler below only stores its index.
        Player.instance.characterChanged(charSelectionIndex);
    }

    private void bulletGridItemSelected(SettingsGridItem settingsGridItem)
    {
        foreach (SettingsGridItem item in bulletGridItemList)
        {
            if (item.index == settingsGridItem.index)
                item.setSelectedState(true);
            else
                item.setSelectedState(false);
        }

        // Stored only; nothing else is called on a bullet change.
        bulletSelectionIndex = settingsGridItem.index;
    }

    #region Tab Arrangement

    /// <summary>
    /// Resets every tab button to white and hides all panels, then highlights and shows only the
    /// one for activeTabIndex.
    /// </summary>
    public void arrangeTabs()
    {
        colorTabButton.image.color = Color.white;
        roadTabButton.image.color = Color.white;
        charTabButton.image.color = Color.white;
        bulletTabButton.image.color = Color.white;
        cameraTabButton.image.color = Color.white;

        // Hide All Panels
        colorPanel.SetActive(false);
        roadPanel.SetActive(false);
        characterPanel.SetActive(false);
        bulletPanel.SetActive(false);
        cameraPanel.SetActive(false);

        switch (activeTabIndex)
        {
            case 0:
                // Color Tab is Active
                colorTabButton.image.color = Color.yellow;

                colorPanel.SetActive(true);
                break;

            case 1:
                // Road Tab is Active
                roadTabButton.image.color = Color.yellow;

                roadPanel.SetActive(true);
                break;

            case 2:
                // Char Tab is Active
                charTabButton.image.color = Color.yellow;

                characterPanel.SetActive(true);
                break;

            case 3:
                // Bullet Tab is Active
                bulletTabButton.image.color = Color.yellow;

                bulletPanel.SetActive(true);
                break;

            case 4:
                // Camera Tab is Active
                cameraTabButton.image.color = Color.yellow;
                cameraPanel.SetActive(true);

                // Initialize Input Fields with Most Recent Values
                cameraYPosition = cameraContainer.position.y;
                cameraZPosition = cameraContainer.position.z;
                cameraDirection = cameraContainer.localEulerAngles.x;
                cameraYPositionInputField.text = cameraYPosition.ToString("0.00");
                cameraZPositionInputField.text = cameraZPosition.ToString("0.00");
                cameraDirectionInputField.text = cameraDirection.ToString("0.00");

                // The inner editing controls show only while the custom camera toggle is on.
                cameraInnerPanel.SetActive(useCustomCamera);
                break;

            default:
                break;
        }
    }

    #endregion

    #region Custom Camera Position Editing Methods

    /// <summary>
    /// Parses the three fields, rewrites them rounded to two decimals, then parses again so the
    /// stored values equal what is shown. Example: typing 1.237 stores 1.237, shows 1.24, then
    /// stores 1.24. Text that float.Parse can't read throws before the camera moves.
    /// </summary>
    public void cameraValueChangedFromInputField()
    {
        // Make current selected values permanent
        Debug.Log(cameraYPositionInputField.text);
        cameraYPosition = float.Parse(cameraYPositionInputField.text);
        Debug.Log(cameraZPositionInputField.text);
        cameraZPosition = float.Parse(cameraZPositionInputField.text);
        Debug.Log(cameraDirectionInputField.text);
        cameraDirection = float.Parse(cameraDirectionInputField.text);

        // Refresh the shown values
        cameraYPositionInputField.text = cameraYPosition.ToString("0.00");
        cameraZPositionInputField.text = cameraZPosition.ToString("0.00");
        cameraDirectionInputField.text = cameraDirection.ToString("0.00");

        // These parses are just for reflecting the changes
        cameraYPosition = float.Parse(cameraYPositionInputField.text);
        cameraZPosition = float.Parse(cameraZPositionInputField.text);
        cameraDirection = float.Parse(cameraDirectionInputField.text);

        // Only Y and Z move and X stays; the typed direction replaces the local X rotation and
        // keeps the local Y and Z rotation.
        cameraContainer.position = new Vector3(cameraContainer.position.x, cameraYPosition, cameraZPosition);
        cameraContainer.localEulerAngles = new Vector3(cameraDirection, cameraContainer.localEulerAngles.y, cameraContainer.localEulerAngles.z);
    }

    /// <summary>
    /// Flags set and cleared by the start/stop methods below; Update applies each set flag every
    /// frame.
    /// </summary>
    bool increaseCameraYPos;
    bool decreaseCameraYPos;
    bool increaseCameraZPos;
    bool decreaseCameraZPos;
    bool increaseCameraDirection;
    bool decreaseCameraDirection;

    /// <summary>
    /// Each set flag moves the camera at a frame-rate independent rate, 2 units per second for
    /// position and 20 degrees per second for direction. Example: at 60 fps deltaTime is about
    /// 0.0167, so Y rises about 0.033 per frame and 2 units per second held. If both opposite flags
    /// are set, their steps cancel out.
    /// </summary>
    private void Update()
    {
        if (increaseCameraYPos)
        {
            cameraYPosition += 2f * Time.deltaTime;
            cameraYPositionInputField.text = cameraYPosition.ToString("0.00");

            cameraContainer.position = new Vector3(cameraContainer.position.x, cameraYPosition, cameraZPosition);
        }
        if (decreaseCameraYPos)
        {
            cameraYPosition -= 2f * Time.deltaTime;
            cameraYPositionInputField.text = cameraYPosition.ToString("0.00");

            cameraContainer.position = new Vector3(cameraContainer.position.x, cameraYPosition, cameraZPosition);
        }
        if (increaseCameraZPos)
        {
            cameraZPosition += 2f * Time.deltaTime;
            cameraZPositionInputField.text = cameraZPosition.ToString("0.00");

            cameraContainer.position = new Vector3(cameraContainer.position.x, cameraYPosition, cameraZPosition);

            // Only Z changes alter the camera-to-player gap, so only these branches refresh it.
            cameraPlayerZDistance = cameraContainer.position.z - Player.instance.transform.position.z;
        }

        if (decreaseCameraZPos)
        {
            cameraZPosition -= 2f * Time.deltaTime;
            cameraZPositionInputField.text = cameraZPosition.ToString("0.00");

            cameraContainer.position = new Vector3(cameraContainer.position.x, cameraYPosition, cameraZPosition);

            cameraPlayerZDistance = cameraContainer.position.z - Player.instance.transform.position.z;
        }

        if (increaseCameraDirection)
        {
            cameraDirection += 20f * Time.deltaTime;
            cameraDirectionInputField.text = cameraDirection.ToString("0.00");

            // Unlike the typed path, this sets world rotation with the Y and Z rotation zeroed.
            cameraContainer.rotation = Quaternion.Euler(cameraDirection, 0, 0);
        }
        if (decreaseCameraDirection)
        {
            cameraDirection -= 20f * Time.deltaTime;
            cameraDirectionInputField.text = cameraDirection.ToString("0.00");

            cameraContainer.rotation = Quaternion.Euler(cameraDirection, 0, 0);
        }
    }



    /// <summary>
    /// Each start/stop pair only flips its flag; the movement itself happens in Update.
    /// </summary>
    public void startIncreaseCameraYPos()
    {
        increaseCameraYPos = true;
    }
    public void stopIncreaseCameraYPos()
    {
        increaseCameraYPos = false;
    }

    public void startDecreaseCameraYPos()
    {
        decreaseCameraYPos = true;
    }
    public void stopDecreaseCameraYPos()
    {
        decreaseCameraYPos = false;
    }

    public void startIncreaseCameraZPos()
    {
        increaseCameraZPos = true;
    }
    public void stopIncreaseCameraZPos()
    {
        increaseCameraZPos = false;
    }

    public void startDecreaseCameraZPos()
    {
        decreaseCameraZPos = true;
    }
    public void stopDecreaseCameraZPos()
    {
        decreaseCameraZPos = false;
    }

    public void startIncreaseCameraDirection()
    {
        increaseCameraDirection = true;
    }
    public void stopIncreaseCameraDirection()
    {
        increaseCameraDirection = false;
    }

    public void startDecreaseCameraDirection()
    {
        decreaseCameraDirection = true;
    }
    public void stopDecreaseCameraDirection()
    {
        decreaseCameraDirection = false;
    }

    #endregion

    #region Clicks

    /// <summary>
    /// Tab buttons pass 0 to 4, matching the cases in arrangeTabs.
    /// </summary>
    public void tabClicked(int tabIndex)
    {
        activeTabIndex = tabIndex;
        arrangeTabs();
    }

    /// <summary>
    /// Turning the custom camera off snaps the container onto the player and zeroes the stored gap;
    /// turning it on jumps to the camera tab, which also seeds the camera fields from the
    /// container.
    /// </summary>
    public void useCustomCameraToggled()
    {
        useCustomCamera = useCustomCameraToggle.isOn;
        cameraInnerPanel.SetActive(useCustomCamera);

        if (!useCustomCamera)
        {
            // Set camera position to Player's current position !
            cameraPlayerZDistance = 0;
            cameraContainer.position = Player.instance.transform.position;
        }
        else
        {
            activeTabIndex = 4;
            arrangeTabs();
        }
    }

    public void levelModeToggled()
    {
        // An on toggle means the second mode, so GameManager receives the negation; the second
        // argument is always true here.
        GameManager.instance.modeChanged(!useSecondModeToggle.isOn, true);
    }

    #endregion

    #region Road Editing

    /// <summary>
    /// Picker shared by every road color entry; currentSelectionChangedForRoad loads its
    /// CurrentColor and colorChangedForCurrentRoadSelection writes it back.
    /// </summary>
    public ColorPicker roadColorPicker;

    /// <summary>
    /// These materials are edited directly, so every renderer that shares one changes with it; road
    /// 2 has none.
    /// </summary>
    public Material road_1_mat_1;
    public Material road_1_mat_2;
    public Material road_3_mat_1;
    public Material road_3_mat_2;
    public Material road_4_mat_1;
    public Material road_4_mat_2;
    public Material road_5_mat_1;
    public Material road_5_mat_2;

    public Dropdown dropDownRoads;

    /// <summary>
    /// Loads the color for the current road and drop-down entry into the picker. Road 0 reads the
    /// main color of midCyclinder's renderer material. Other roads read the main color for entries
    /// 0 and 2 and the _SSS_Color shader property for 1 and 3. Any combination not listed leaves
    /// the picker as it was.
    /// </summary>
    public void currentSelectionChangedForRoad()
    {
        if (roadSelectionIndex == 0)
        {
            if (dropDownRoads.value == 0)
            {
                roadColorPicker.CurrentColor = ColorManager.instance.midCyclinder.GetComponent<MeshRenderer>().material.color;
            }
        }
        else if (roadSelectionIndex == 1)
        {
            if (dropDownRoads.value == 0)
            {
                roadColorPicker.CurrentColor = road_1_mat_1.color;
            }
            else if (dropDownRoads.value == 1)
            {
                roadColorPicker.CurrentColor = road_1_mat_1.GetColor("_SSS_Color");
            }
            else if (dropDownRoads.value == 2)
            {
                roadColorPicker.CurrentColor = road_1_mat_2.color;
            }
            else if (dropDownRoads.value == 3)
            {
                roadColorPicker.CurrentColor = road_1_mat_2.GetColor("_SSS_Color");
            }
        }
        else if (roadSelectionIndex == 3)
        {
            if (dropDownRoads.value == 0)
            {
                roadColorPicker.CurrentColor = road_3_mat_1.color;
            }
            else if (dropDownRoads.value == 1)
            {
                roadColorPicker.CurrentColor = road_3_mat_1.GetColor("_SSS_Color");
            }
            else if (dropDownRoads.value == 2)
            {
                roadColorPicker.CurrentColor = road_3_mat_2.color;
            }
            else if (dropDownRoads.value == 3)
            {
                roadColorPicker.CurrentColor = road_3_mat_2.GetColor("_SSS_Color");
            }
        }
        else if (roadSelectionIndex == 4)
        {
            if (dropDownRoads.value == 0)
            {
                roadColorPicker.CurrentColor = road_4_mat_1.color;
            }
            else if (dropDownRoads.value == 1)
            {
                roadColorPicker.CurrentColor = road_4_mat_1.GetColor("_SSS_Color");
            }
            else if (dropDownRoads.value == 2)
            {
                roadColorPicker.CurrentColor = road_4_mat_2.color;
            }
            else if (dropDownRoads.value == 3)
            {
                roadColorPicker.CurrentColor = road_4_mat_2.GetColor("_SSS_Color");
            }
        }
        else if (roadSelectionIndex == 5)
        {
            if (dropDownRoads.value == 0)
            {
                roadColorPicker.CurrentColor = road_5_mat_1.color;
            }
            else if (dropDownRoads.value == 1)
            {
                roadColorPicker.CurrentColor = road_5_mat_1.GetColor("_SSS_Color");
            }
            else if (dropDownRoads.value == 2)
            {
                roadColorPicker.CurrentColor = road_5_mat_2.color;
            }
            else if (dropDownRoads.value == 3)
            {
                roadColorPicker.CurrentColor = road_5_mat_2.GetColor("_SSS_Color");
            }
        }
    }

    /// <summary>
    /// Mirror of currentSelectionChangedForRoad that writes the picker color into the same property
    /// it was read from; for road 0 the drop-down value is not checked.
    /// </summary>
    public void colorChangedForCurrentRoadSelection()
    {
        if (roadSelectionIndex == 0)
        {
            // Renderer.material gives that renderer its own material instance, so this change is
            // not among those undone by resetRoadMaterials.
            ColorManager.instance.midCyclinder.GetComponent<MeshRenderer>().material.color = roadColorPicker.CurrentColor;
        }
        else if (roadSelectionIndex == 1)
        {
            if (dropDownRoads.value == 0)
            {
                road_1_mat_1.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 1)
            {
                road_1_mat_1.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
            else if (dropDownRoads.value == 2)
            {
                road_1_mat_2.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 3)
            {
                road_1_mat_2.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
        }
        else if (roadSelectionIndex == 3)
        {
            if (dropDownRoads.value == 0)
            {
                road_3_mat_1.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 1)
            {
                road_3_mat_1.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
            else if (dropDownRoads.value == 2)
            {
                road_3_mat_2.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 3)
            {
                road_3_mat_2.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
        }
        else if (roadSelectionIndex == 4)
        {
            if (dropDownRoads.value == 0)
            {
                road_4_mat_1.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 1)
            {
                road_4_mat_1.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
            else if (dropDownRoads.value == 2)
            {
                road_4_mat_2.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 3)
            {
                road_4_mat_2.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
        }
        else if (roadSelectionIndex == 5)
        {
            if (dropDownRoads.value == 0)
            {
                road_5_mat_1.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 1)
            {
                road_5_mat_1.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
            else if (dropDownRoads.value == 2)
            {
                road_5_mat_2.color = roadColorPicker.CurrentColor;
            }
            else if (dropDownRoads.value == 3)
            {
                road_5_mat_2.SetColor("_SSS_Color", roadColorPicker.CurrentColor);
            }
        }
    }

    /// <summary>
    /// Edited materials are restored when the app quits or is paused; resuming does not bring the
    /// edits back.
    /// </summary>
    void OnApplicationQuit()
    {
        resetRoadMaterials();
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            resetRoadMaterials();
        }
    }

    /// <summary>
    /// Unedited copies holding the starting properties of each road material.
    /// </summary>
    public Material road_1_mat_1_origin;
    public Material road_1_mat_2_origin;
    public Material road_3_mat_1_origin;
    public Material road_3_mat_2_origin;
    public Material road_4_mat_1_origin;
    public Material road_4_mat_2_origin;
    public Material road_5_mat_1_origin;
    public Material road_5_mat_2_origin;

    /// <summary>
    /// Copies every property back from the origin materials, then reloads the picker so it matches
    /// the restored color.
    /// </summary>
    public void resetRoadMaterials()
    {
        road_1_mat_1.CopyPropertiesFromMaterial(road_1_mat_1_origin);
        road_1_mat_2.CopyPropertiesFromMaterial(road_1_mat_2_origin); 
        road_3_mat_1.CopyPropertiesFromMaterial(road_3_mat_1_origin);
        road_3_mat_2.CopyPropertiesFromMaterial(road_3_mat_2_origin);
        road_4_mat_1.CopyPropertiesFromMaterial(road_4_mat_1_origin);
        road_4_mat_2.CopyPropertiesFromMaterial(road_4_mat_2_origin);
        road_5_mat_1.CopyPropertiesFromMaterial(road_5_mat_1_origin);
        road_5_mat_2.CopyPropertiesFromMaterial(road_5_mat_2_origin);

        currentSelectionChangedForRoad();
    }

    #endregion
}
