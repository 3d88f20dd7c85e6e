/*
 * Manages the level's colour theme: for each material slot it picks a preset material from a list
 * indexed by the theme number, or a user-edited custom material while custom theme mode is on, and
 * it swaps the background between a preset sprite and a tintable custom image. The theme number
 * follows GameManager's LEVEL and wraps modulo each list's length. Dropdown values 0 to 6 select
 * which material colour or rim colour the ColorPicker reads and writes. Edits to the custom
 * materials are pushed to every block through GameManager.refreshAllMaterials, and the background
 * and road cylinder are re-applied through changeBg.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{
    public static ColorManager instance;

    public GameObject colorPanel;
    public GameObject colorPalettePanel;
    public List<GameObject> customCyclinderList;

    public Image bgImage;
    public Transform midCyclinder;
    public List<Sprite> bgSpriteList;

    public List<Material> disMaterialList;
    public List<Material> icMaterialList;
    public List<Material> icMaterial2List;
    public List<Material> ortaMaterialList;

    public Material goldenBallMaterial;

    public ColorPicker colorPicker;
    public Dropdown dropDownMaterial;
    public Dropdown dropDownTheme;
    /// <summary>
    /// One-based theme number; each getter maps it to a list index as (THEME_INDEX-1) % list count,
    /// so level 7 with five entries picks index 1.
    /// </summary>
    int THEME_INDEX;

    bool isUsingCustomBg;
    bool isUsingCustomTheme;
    
    public Image customBgImage;
    public Material customIcMaterial;
    public Material customIc2Material;
    public Material customDisMaterial;
    public Material customOrtaMaterial;

    public Toggle customThemeToggle;
    public Toggle customBgToggle;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// THEME_INDEX must be set before currentSelectionChanged because the material getters index
    /// with it; the theme dropdown then shows the matching preset, e.g. level 12 gives value
    /// (12-1)%5 = 1.
    /// </summary>
    public void init()
    {
        THEME_INDEX = GameManager.instance.LEVEL;

        currentSelectionChanged();
        dropDownTheme.value = (THEME_INDEX -1) % 5;
    }
    
    /// <summary>
    /// The palette and material dropdown are only shown when at least one custom mode is active,
    /// since preset themes cannot be edited.
    /// </summary>
    public void showColorPanel()
    {
        if (isUsingCustomTheme || isUsingCustomBg)
        {
            colorPalettePanel.SetActive(true);
            dropDownMaterial.gameObject.SetActive(true);
        }
        else
        {
            colorPalettePanel.SetActive(false);
            dropDownMaterial.gameObject.SetActive(false);
        }
        colorPanel.SetActive(true);
        SettingsManager.instance.arrangeTabs();
    }

    public void updateThemeIndex()
    {
        THEME_INDEX = GameManager.instance.LEVEL;
    }

    /// <summary>
    /// getBgSprite is called for its side effect of toggling which background image is visible; in
    /// custom mode it returns null and the preset sprite is left unchanged.
    /// </summary>
    public void changeBg()
    {
        if (getBgSprite() != null)
        {
            bgImage.sprite = getBgSprite();
        }

        // Road index 0 uses the single middle cylinder, repositioned 7.2 units ahead of the
        // player; any other index n shows only customCyclinderList[n-1], e.g. index 2 shows
        // element 1.
        if (SettingsManager.instance.roadSelectionIndex == 0)
        {
            midCyclinder.gameObject.SetActive(true);
            for (int i = 0; i < customCyclinderList.Count; i++)
            {
                customCyclinderList[i].gameObject.SetActive(false);
            }

            midCyclinder.GetComponent<MeshRenderer>().material = getOrtaMaterial();
            midCyclinder.position = new Vector3(0, 0, Player.instance.transform.position.z + 7.2f);
        }
        else
        {
            midCyclinder.gameObject.SetActive(false);
            for (int i = 0; i < customCyclinderList.Count; i++)
            {
                customCyclinderList[i].gameObject.SetActive(i == SettingsManager.instance.roadSelectionIndex- 1);
            }
        }
    }

    /// <summary>
    /// Besides returning the preset sprite, this switches visibility between the preset image and
    /// the custom tinted image, so calling it changes what is on screen.
    /// </summary>
    public Sprite getBgSprite()
    {
        if (isUsingCustomBg)
        {
            bgImage.gameObject.SetActive(false);
            customBgImage.gameObject.SetActive(true);
            return null;
        }
        else
        {
            bgImage.gameObject.SetActive(true);
            customBgImage.gameObject.SetActive(false);
            return bgSpriteList[(THEME_INDEX-1) % bgSpriteList.Count];
        }
    }

    

    /// <summary>
    /// This getter and the three below follow one rule: in custom theme mode they return the single
    /// custom material, otherwise the preset chosen by the wrapped theme index.
    /// </summary>
    public Material getDisMaterial()
    {

        if (isUsingCustomTheme)
        {
            return customDisMaterial;
        }
        return disMaterialList[(THEME_INDEX-1) % disMaterialList.Count];
    }

    public Material getIcMaterial()
    {
        if (isUsingCustomTheme)
        {
            return customIcMaterial;
        }
        return icMaterialList[(THEME_INDEX-1) % icMaterialList.Count];
    }

    public Material getIc2Material()
    {
        if (isUsingCustomTheme)
        {
            return customIc2Material;
        }
        return icMaterial2List[(THEME_INDEX-1) % icMaterial2List.Count];
    }

    public Material getOrtaMaterial()
    {
        if (isUsingCustomTheme)
        {
            return customOrtaMaterial;
        }
        return ortaMaterialList[(THEME_INDEX-1) % ortaMaterialList.Count];
    }
    
    /// <summary>
    /// Loads the picker with the current colour of the slot chosen in the material dropdown: even
    /// values read the base colour, odd values up to 5 read the shader's _RimColor, and 6 reads the
    /// custom background tint or plain white when the preset background is in use.
    /// </summary>
    public void currentSelectionChanged()
    {
        if (dropDownMaterial.value == 0)
        {
            Debug.Log("InnerBlock Color 1");
            colorPicker.CurrentColor = getIcMaterial().color;
        }else if (dropDownMaterial.value == 1)
        {
            Debug.Log("InnerBlock Color 1 - Rim");
            colorPicker.CurrentColor = getIcMaterial().GetColor("_RimColor");
        }else if (dropDownMaterial.value == 2)
        {
            Debug.Log("InnerBlock Color 2");
            colorPicker.CurrentColor = getIc2Material().color;
        }else if (dropDownMaterial.value == 3)
        {
            Debug.Log("InnerBlock Color 2 - Rim");
            colorPicker.CurrentColor = getIc2Material().GetColor("_RimColor");
        }else if (dropDownMaterial.value == 4)
        {
            Debug.Log("Outer Cyclinder");
            colorPicker.CurrentColor = getDisMaterial().color;
        }else if (dropDownMaterial.value == 5)
        {
            Debug.Log("Outer Cyclinder - Rim");
            colorPicker.CurrentColor = getDisMaterial().GetColor("_RimColor");
        }else if (dropDownMaterial.value == 6)
        {
            Debug.Log("Bg Color");
            if (isUsingCustomBg)
            {
                colorPicker.CurrentColor = customBgImage.color;
            }
            else
            {
                colorPicker.CurrentColor = new Color(1, 1, 1, 1);
            }
        }
    }
    
    /// <summary>
    /// Background writes happen only in custom background mode, and material writes only in custom
    /// theme mode, so picker changes made in a preset mode are discarded.
    /// </summary>
    public void colorChangedForCurrentSelection()
    {
        if (isUsingCustomBg && dropDownMaterial.value == 6)
        {
            Debug.Log("Background Color");
            customBgImage.color = colorPicker.CurrentColor;
            changeBg();
        }

        // The refresh runs whenever custom theme mode is on, even if slot 6 was selected and no
        // material changed.
        if (isUsingCustomTheme) {
            if (dropDownMaterial.value == 0)
            {
                Debug.Log("InnerBlock Color 1");
                customIcMaterial.color = colorPicker.CurrentColor;
            }
            else if (dropDownMaterial.value == 1)
            {
                Debug.Log("InnerBlock Color 1 - Rim");
                customIcMaterial.SetColor("_RimColor", colorPicker.CurrentColor);
            }
            else if (dropDownMaterial.value == 2)
            {
                Debug.Log("InnerBlock Color 2");
                customIc2Material.color = colorPicker.CurrentColor;
            }
            else if (dropDownMaterial.value == 3)
            {
                Debug.Log("InnerBlock Color 2 - Rim");
                customIc2Material.SetColor("_RimColor", colorPicker.CurrentColor);
            }
            else if (dropDownMaterial.value == 4)
            {
                Debug.Log("Outer Cyclinder");
                customDisMaterial.color = colorPicker.CurrentColor;
            }
            else if (dropDownMaterial.value == 5)
            {
                Debug.Log("Outer Cyclinder - Rim");
                customDisMaterial.SetColor("_RimColor", colorPicker.CurrentColor);
            }
            GameManager.instance.refreshAllMaterials();
        }
    }

    /// <summary>
    /// Dropdown values 0 to 4 map to theme numbers 1 to 5; a value outside that range leaves
    /// THEME_INDEX unchanged but is still used directly to index the preset lists below.
    /// </summary>
    public void themeChanged()
    {
        if (dropDownTheme.value == 0)
        {
            THEME_INDEX = 1;
        }else if (dropDownTheme.value == 1)
        {
            THEME_INDEX = 2;
        }else if (dropDownTheme.value == 2)
        {
            THEME_INDEX = 3;
        }else if (dropDownTheme.value == 3)
        {
            THEME_INDEX = 4;
        }else if (dropDownTheme.value == 4)
        {
            THEME_INDEX = 5;
        }

        Debug.Log(" themeChanged : "+THEME_INDEX);
        // The custom materials are overwritten with the chosen preset, so any earlier custom edits
        // are lost when the theme changes.
        customIcMaterial.CopyPropertiesFromMaterial(icMaterialList[dropDownTheme.value]);
        customIc2Material.CopyPropertiesFromMaterial(icMaterial2List[dropDownTheme.value]);
        customDisMaterial.CopyPropertiesFromMaterial(disMaterialList[dropDownTheme.value]);
        customOrtaMaterial.CopyPropertiesFromMaterial(ortaMaterialList[dropDownTheme.value]);
        
        customIcMaterial.color = customIcMaterial.color;
        customIc2Material.color = customIc2Material.color;
        customDisMaterial.color = customDisMaterial.color;
        customOrtaMaterial.color = customOrtaMaterial.color;
        // The picker is re-synced from the custom materials themselves so it shows the newly
        // copied preset colours for the selected slot.
        if (dropDownMaterial.value == 0)
        {
            Debug.Log("InnerBlock Color 1");
            colorPicker.CurrentColor = customIcMaterial.color;
        }else if (dropDownMaterial.value == 1)
        {
            Debug.Log("InnerBlock Color 1 - Rim");
            colorPicker.CurrentColor = customIcMaterial.GetColor("_RimColor");
        }else if (dropDownMaterial.value == 2)
        {
            Debug.Log("InnerBlock Color 2");
            colorPicker.CurrentColor = customIc2Material.color;
        }else if (dropDownMaterial.value == 3)
        {
            Debug.Log("InnerBlock Color 2 - Rim");
            colorPicker.CurrentColor = customIc2Material.GetColor("_RimColor");
        }else if (dropDownMaterial.value == 4)
        {
            Debug.Log("Outer Cyclinder");
            colorPicker.CurrentColor = customDisMaterial.color;
        }else if (dropDownMaterial.value == 5)
        {
            Debug.Log("Outer Cyclinder - Rim");
            colorPicker.CurrentColor = customDisMaterial.GetColor("_RimColor");
        }else if (dropDownMaterial.value == 6)
        {
            if (isUsingCustomBg)
            {
                colorPicker.CurrentColor = customBgImage.color;
            }
            else
            {
                colorPicker.CurrentColor = new Color(1, 1, 1, 1);
            }
        }
        
        // Blocks are refreshed before changeBg so that the road cylinder and the blocks use the
        // new theme together.
        GameManager.instance.refreshAllMaterials();
        changeBg();
    }

    /// <summary>
    /// Turning custom mode on seeds the custom materials from the currently selected preset so
    /// editing starts from the visible colours; turning it off keeps the edited materials but the
    /// getters stop returning them.
    /// </summary>
    public void customThemeToggled()
    {
        if (customThemeToggle.isOn)
        {
            isUsingCustomTheme = true;
            customIcMaterial.CopyPropertiesFromMaterial(icMaterialList[dropDownTheme.value]);
            customIc2Material.CopyPropertiesFromMaterial(icMaterial2List[dropDownTheme.value]);
            customDisMaterial.CopyPropertiesFromMaterial(disMaterialList[dropDownTheme.value]);
            customOrtaMaterial.CopyPropertiesFromMaterial(ortaMaterialList[dropDownTheme.value]);

            customIcMaterial.color = customIcMaterial.color;
            customIc2Material.color = customIc2Material.color;
            customDisMaterial.color = customDisMaterial.color;
            customOrtaMaterial.color = customOrtaMaterial.color;
        }
        else
        {
            isUsingCustomTheme = false;
        }

        // These calls run after the flag changes, because the getters they use branch on
        // isUsingCustomTheme.
        currentSelectionChanged();
        GameManager.instance.refreshAllMaterials();
        changeBg();
        showColorPanel();

        if (isUsingCustomTheme)
        {
            dropDownMaterial.value = 0;
        }
    }

    /// <summary>
    /// Enabling the custom background moves the material dropdown to slot 6, the background tint,
    /// so the picker immediately edits it.
    /// </summary>
    public void customBgToggled()
    {
        isUsingCustomBg = customBgToggle.isOn;
        if (isUsingCustomBg)
        {
            dropDownMaterial.value = 6;
        }
        showColorPanel();
        changeBg();
    }
}
