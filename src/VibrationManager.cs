/*
 * Triggers a light haptic impact through the NiceVibrations demo manager when vibration is
 * enabled, and keeps an on/off icon in step with a saved preference; a static instance gives other
 * scripts access.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class VibrationManager : MonoBehaviour {

    public NiceVibrationsDemoManager niceVibrationsDemoManager;
    public Image vibrationRenderer;
    public Sprite vibrationOn;
    public Sprite vibrationOff;
    bool IS_VIBRATION_ON
    {
        get
        {
            // Unlike sound, the IS_VIBRATION_ON key reads as on when it has never been set.
            return PlayerPrefs.GetInt("IS_VIBRATION_ON", 1) != 0;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("IS_VIBRATION_ON", 1);
                vibrationRenderer.sprite = vibrationOn;
            }
            else
            {
                PlayerPrefs.SetInt("IS_VIBRATION_ON", 0);
                vibrationRenderer.sprite = vibrationOff;
            }   
        }
    }


    public static VibrationManager instance;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {

        if (IS_VIBRATION_ON)
        {
            vibrationRenderer.sprite = vibrationOn;
        }
        else
        {
            vibrationRenderer.sprite = vibrationOff;
        }
    }

    public void doVibrate()
    {
        if (IS_VIBRATION_ON) 
            niceVibrationsDemoManager.TriggerLightImpact();
    }

    public void VibrationOnOff()
    {
        IS_VIBRATION_ON = !IS_VIBRATION_ON;
    }

    public void refresh()
    {
        // Assigning the value to itself runs the setter, which rewrites the same preference and
        // reapplies the matching icon.
        IS_VIBRATION_ON = IS_VIBRATION_ON;
    }

}
