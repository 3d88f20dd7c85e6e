/*
 * Plays a break sound at half volume when sound is enabled and keeps an on/off icon in step with a
 * saved preference; a static instance lets other scripts request playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SoundManager : MonoBehaviour {

    public AudioSource source;
    public AudioClip breakSound;
    public Image soundRenderer;
    public Sprite soundOn;
    public Sprite soundOff;
    /// <summary>
    /// Backed by the IS_SOUND_ON PlayerPrefs key, which reads as off until it is first set; setting
    /// it also swaps the icon.
    /// </summary>
    bool IS_SOUND_ON
    {
        get
        {
            return PlayerPrefs.GetInt("IS_SOUND_ON", 0) != 0;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("IS_SOUND_ON", 1);
                soundRenderer.sprite = soundOn;
            }
            else
            {
                PlayerPrefs.SetInt("IS_SOUND_ON", 0);
                soundRenderer.sprite = soundOff;

            }

        }
    }

    public static SoundManager instance;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {

        // Matches the icon to the saved value without writing the preference.
        if (IS_SOUND_ON)
        {
            soundRenderer.sprite = soundOn;
        }
        else
        {
            soundRenderer.sprite = soundOff;

        }
    }
    private float lastPlayStartTime = 0f;

    private float stopCallTime;

    public void playSound()
    {
        if (!IS_SOUND_ON) { return; }

        lastPlayStartTime = Time.time;
        // PlayOneShot lets overlapping breaks layer instead of cutting each other off.
        source.PlayOneShot(breakSound, 0.5f);
    }
    public void stopSound ()
    {
    }

    IEnumerator soundStopper()
    {
        yield return new WaitForSeconds(0.366f);
        stopForSure();
    }

    

    public void stopForSure()
    {
        Debug.Log(" $$$ Stopping Sound !");
        source.Pause();
    }

    public void SounOnOff()
    {
        // Going through the property both saves the flipped value and updates the icon.
        IS_SOUND_ON = !IS_SOUND_ON;
    }
}
