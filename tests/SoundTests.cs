/*
 * Drives one game through the sound and vibration buttons and checks that each setting decides
 * whether a ring break plays breakSound or a light impact, is stored in the prefs, and survives a
 * restart.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void SoundAndVibrationSettingsAreStoredSwapTheIconsAndGateTheBreak()
    {
        using TestGame game = new TestGame();
        AudioSource source = game.scene.soundManager.source;
        var vibration = game.scene.vibrationManager.niceVibrationsDemoManager;
        game.Run("wait 4", "click start");
        Assert.Equal("off icon=soundOff", game["sound"]);
        Assert.Equal("on icon=vibrationOn", game["vibration"]);

        game.Run("hold 0.3", "wait 0.3");
        Assert.Empty(source.played);
        // With vibration on, each life lost from the ring's 36 adds one light impact.
        Assert.Equal(36 - game.Number("ring.life"), vibration.lightImpacts);

        game.Run("click sound", "click vibration");
        Assert.Equal(1, PlayerPrefs.GetInt("IS_SOUND_ON"));
        Assert.Equal(0, PlayerPrefs.GetInt("IS_VIBRATION_ON"));
        Assert.Equal("on icon=soundOn", game["sound"]);
        Assert.Equal("off icon=vibrationOff", game["vibration"]);
        int impacts = vibration.lightImpacts, life = game.Number("ring.life");

        game.Run("hold 0.3", "wait 0.3");
        // With sound on, each life lost plays one clip, while the impact count stays where it was.
        Assert.Equal(life - game.Number("ring.life"), source.played.Count);
        Assert.All(source.played, clip => Assert.Equal("breakSound", clip));
        Assert.Equal(impacts, vibration.lightImpacts);

        using TestGame restarted = new TestGame(game.prefs);
        restarted.Run("wait 0.1");
        Assert.Equal("on icon=soundOn", restarted["sound"]);
        Assert.Equal("off icon=vibrationOff", restarted["vibration"]);
    }
}
