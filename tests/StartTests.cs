/*
 * Checks the opening of a fresh game: the camera turns its z angle from 180 to 0, level 1 loads
 * and its first ring fans out to 36 segments, then the start click swaps to the game panel.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartTurnsTheCameraLoadsLevelOneAndFansTheFirstRing()
    {
        using TestGame game = new TestGame();
        game.Run("wait 0.1");
        Assert.Equal("(270.00, 0.00, 180.00)", game.Show()["camera.angles"]);
        Assert.Equal("none", game.Show()["stage"]);

        game.Run("wait 1.8");
        var show = game.Show();
        Assert.Equal("(270.00, 0.00, 0.00)", show["camera.angles"]);
        Assert.Equal("1/1", show["stage"]);
        Assert.Equal(-7.5f + 4.2f, game.scene.gameManager.getCurrentBlockController().transform.position.z, 3);
        Assert.Equal("True", show["fanning"]);
        // Mid-fan, the ring has some but not all of its 36 segments.
        Assert.InRange(int.Parse(show["ring.segments"]), 1, 35);

        game.Run("wait 2");
        show = game.Show();
        Assert.Equal("False", show["fanning"]);
        Assert.Equal("36", show["ring.segments"]);
        Assert.Equal("LEVEL 1", show["text.StartLevel"]);
        Assert.Equal("start", show["panels"]);

        game.Run("click start");
        Assert.Equal("game", game.Show()["panels"]);
    }
}
