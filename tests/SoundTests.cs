using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    static SoundManager StartSoundManager()
    {
        Engine.Reset();
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.soundRenderer = new GameObject("SoundIcon").AddComponent<Image>();
        sound.soundOn = new Sprite { name = "soundOn" };
        sound.soundOff = new Sprite { name = "soundOff" };
        Engine.Load();
        Engine.Step();
        return sound;
    }

    [Fact]
    public void SoundToggleIsStoredAndSwapsTheIcon()
    {
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        PlayerPrefs.filePath = prefs;
        SoundManager sound = StartSoundManager();
        Assert.Equal("soundOff", sound.soundRenderer.sprite.name);

        sound.SounOnOff();
        Assert.Equal(1, PlayerPrefs.GetInt("IS_SOUND_ON"));
        Assert.Equal("soundOn", sound.soundRenderer.sprite.name);

        PlayerPrefs.filePath = prefs;
        Assert.Equal("soundOn", StartSoundManager().soundRenderer.sprite.name);
        File.Delete(prefs);
    }
}
