/*
 * Play-through tests that drive a TestGame with scripted steps (wait, click, hold, tap, set) and
 * then check the state reached, read through the game's string indexer, its Number helper, the
 * scene's components, PlayerPrefs and the sent Analytics events. Each test builds its own game,
 * sometimes from stored prefs text such as "LEVEL=4". A later Run call continues from the state
 * the earlier calls left, so the order of steps in a test is part of what it checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ShotsBreakSegmentsScoreLevelAndStoreTheBestScore()
    {
        // Level 4 is past the three authored levels, so it plays level 1 and scores 4 a break.
        using TestGame game = new TestGame(storedPrefs: "LEVEL=4");
        game.Run("wait 4", "click start", "hold 0.5 540 1700");
        // After this hold the pool's active list must be empty; the breaks counted below come from
        // the second hold only.
        Assert.Empty(game.scene.ballPool.activeBallList);

        game.Run("hold 0.5", "wait 0.5");
        // The test takes 36 as the ring's starting life, so each break lowers it by one: life 33
        // means 3 breaks. The 2..6 range leaves room for shot timing.
        int breaks = 36 - game.Number("ring.life");
        Assert.InRange(breaks, 2, 6);
        Assert.Equal("1/1", game["stage"]);
        Assert.Equal(breaks, game.Number("ring.debris"));
        // At 4 points a break, 3 breaks give a score of 12. With no stored best, that score must
        // also become BEST_SCORE and appear in the best-score text.
        Assert.Equal(4 * breaks, game.Number("score"));
        Assert.Equal(4 * breaks, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Equal((4 * breaks).ToString(), game["text.BestScore"]);
        Assert.Equal(breaks, game.scene.exploder.explosions);
        Assert.Equal(breaks, game.scene.vibrationManager.niceVibrationsDemoManager.lightImpacts);
        GlassBreaker shards = game.scene.glassBreaker;
        Assert.True(shards.gameObject.activeSelf);
        // Exactly one of the eight glass parts may be active.
        Assert.Single(new[] { shards.part1, shards.part2, shards.part3, shards.part4, shards.part5, shards.part6, shards.part7, shards.part8 }, p => p.activeSelf);
        // The ring's angle is expected to fall 10 degrees per break from 270, printed with one
        // decimal: 3 breaks give "240.0".
        Assert.Equal((270 - 10 * breaks).ToString("F1"), game["ring.angle"]);
    }

    [Fact]
    public void BreakingTheLastSegmentMovesThePlayerToTheNextStage()
    {
        using TestGame game = new TestGame(storedPrefs: "LEVEL=2");
        // Level 2 has two stages, and a 3.4 second hold is expected to clear the first, leaving
        // "2/2" shown, shooting off and no ball in flight.
        game.Run("wait 4", "click start", "hold 3.4");
        Assert.Equal("2/2", game["stage"]);
        Assert.Empty(game.scene.ballPool.activeBallList);
        Assert.Equal("False", game["canShoot"]);
        // The next ring must sit at z 11.7, compared to 3 decimal places.
        Assert.Equal(11.7f, game.scene.gameManager.getCurrentBlockController().transform.position.z, 3);

        game.Run("wait 1.6");
        // About 1.6 seconds after the stage clears, the player is expected to stand between z 7.4
        // and 7.6, with the fan state on and four guards open.
        Assert.InRange(float.Parse(game["player.z"]), 7.4f, 7.6f);
        Assert.Equal("True", game["fanning"]);
        Assert.Equal("4", game["ring.openGuards"]);

        game.Run("wait 2", "hold 0.3", "wait 0.3");
        Assert.Equal("True", game["inGame"]);
        // A life below 34 means the shots on the new ring broke at least 3 of its 36 segments.
        Assert.True(game.Number("ring.life") < 34);
    }

    [Fact]
    public void TheLastStageCompletesTheLevelAndNextLoadsTheFollowingOne()
    {
        using TestGame game = new TestGame();
        // With no stored prefs the game starts at level 1, whose single stage a 3.5 second hold is
        // expected to clear, ending play and switching the character to the fly animation.
        game.Run("wait 4", "click start", "hold 3.5");
        Assert.Equal("False", game["inGame"]);
        Assert.Equal(CharacterAnimState.fly, game.scene.player.transform.GetChild(0).GetComponent<CharacterOption>().animState);

        game.Run("wait 2");
        Assert.Equal("levelCompleted", game["panels"]);
        // At level 1's single point a break, the 36 segments give the score of 36.
        Assert.Equal("36", game["text.CompletedScore"]);
        Assert.Equal("1", game["text.CompletedLevel"]);

        game.Run("click next");
        Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
        (string name, IDictionary<string, object> data) sent = Analytics.sent.Last();
        Assert.Equal(1, sent.data["level"]);
        Assert.Equal(1, sent.data["tryCount"]);
        Assert.Equal("2", game["theme"]);
        // Loading level 2 is expected to turn the camera to (270, 0, 180).
        Assert.Equal("(270.00, 0.00, 180.00)", game["camera.angles"]);

        game.Run("wait 2");
        Assert.Equal("1/2", game["stage"]);
        Assert.Equal("LEVEL 2", game["text.Level"]);
        Assert.Equal("bg2", game["background"]);
    }

    [Fact]
    public void AGuardHitEndsTheRunAndRestartReloadsTheLevel()
    {
        using TestGame game = new TestGame(storedPrefs: "LEVEL=3\nBEST_SCORE=50");
        game.Run("wait 4", "click start", "hold 0.5");
        Assert.Equal("False", game["inGame"]);
        Assert.True(game.scene.gameManager.wrongShootGo.activeSelf);
        Quaternion shaken = game.scene.cameraContainer.localRotation, still = Quaternion.Euler(270, 0, 0);
        // For unit quaternions, a |dot| of 1 means the same rotation, so a value below 0.999999
        // shows the camera is turned away from its still (270, 0, 0) pose while it shakes.
        Assert.True(System.Math.Abs(shaken.x * still.x + shaken.y * still.y + shaken.z * still.z + shaken.w * still.w) < 0.999999f);
        Assert.Equal("game", game["panels"]);

        game.Run("wait 1");
        Assert.Equal("gameOver", game["panels"]);
        Assert.Equal("0", game["text.GameOverScore"]);
        // The run scored 0, so the best-score text must keep the stored 50.
        Assert.Equal("50", game["text.GameOverBestScore"]);
        Assert.Equal("0", game["balls"]);
        Assert.Equal("0.00", game["power.fill"]);
        Assert.Equal("(270.00, 0.00, 0.00)", game["camera.angles"]);

        game.Run("click restart");
        Assert.Equal("game", game["panels"]);
        Assert.Equal("True", game["inGame"]);
        Assert.Equal("1/3", game["stage"]);
        Assert.Equal("0", game["score"]);
        // The restart counts as the level's second try.
        Assert.Equal(2, TestGame.Private<int>(game.scene.gameManager, "currentLevelTryCount"));
    }

    [Fact]
    public void FullPowerFiresAGoldenFanThatBreaksGuardedSegments()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "hold 1", "wait 1");
        float drained = float.Parse(game["power.fill"]);
        // After a one-second hold and a one-second wait, the power bar is expected to hold between
        // 0.35 and 0.45.
        Assert.InRange(drained, 0.35f, 0.45f);

        game.Run("hold 2");
        Assert.Equal("True (animating)", game["perfect"]);

        // The fan meets level 3's half-open guard ring, which a plain ball does not pass.
        game.Run("wait 0.5", "set level 3", "wait 2", "tap 900 250", "wait 0.5");
        Assert.Equal("True", game["inGame"]);
        // From 36, a life of 31 means the fan broke 5 segments on the guarded ring; the last five
        // balls returned to the pool must carry one of the two inner-circle materials.
        Assert.Equal(31, game.Number("ring.life"));
        Assert.Equal("False", game["perfect"]);
        Assert.Equal("0.00", game["power.fill"]);
        ColorManager colors = game.scene.colorManager;
        Assert.All(game.scene.ballPool.inactiveBallList.TakeLast(5), b =>
            Assert.Contains(b.GetComponent<MeshRenderer>().sharedMaterial, new[] { colors.getIcMaterial(), colors.getIc2Material() }));
    }

    [Fact]
    public void SecondModeTurnsTheInnerRingAndBreaksOnlyWhatSitsOnTheLine()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "set secondMode on", "wait 2.5");
        Assert.Equal("2", game["mode"]);
        // The second mode uses 0.12 seconds between two balls, and switching it off must give back
        // 0.075.
        Assert.Equal(0.12f, game.scene.player.TIME_INTERVAL_BETWEEN_TWO_BALLS);
        BlockController ring = game.scene.gameManager.getCurrentBlockController();
        // The inner and outer circles must turn in opposite directions, and the ring's angle must
        // change within 0.1 seconds.
        Assert.NotEqual(ring.innerCircle.isCw, ring.outerCircle.isCw);
        string angle = game["ring.angle"];
        game.Run("wait 0.1");
        Assert.NotEqual(angle, game["ring.angle"]);

        game.Run("hold 1.5", "wait 0.5");
        // In the second mode, 1.5 seconds of shooting is expected to break between 8 and 14
        // segments.
        Assert.InRange(36 - game.Number("ring.life"), 8, 14);

        // Each inner block whose world z angle lies in 265..285 is switched off, and the test then
        // expects the hit check to report no rotating inner block.
        foreach (Transform block in ring.innerCircle.transform)
        {
            float z = block.eulerAngles.z;
            if (z >= 265 && z <= 285) block.gameObject.SetActive(false);
        }
        Assert.Null(ring.innerCircle.checkIfBallHitARotatingInnerBlock());

        game.Run("set secondMode off");
        Assert.Equal("1", game["mode"]);
        Assert.Equal(0.075f, game.scene.player.TIME_INTERVAL_BETWEEN_TWO_BALLS);
    }

    [Fact]
    public void EndlessPlaysEveryStageOfTheSetInOneRun()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "set endless on", "wait 0.1");
        Assert.Equal("1/6", game["stage"]);
        // Endless mode shows six stages and builds 100 ring controllers; switching it off falls
        // back to level 1's single stage.
        Assert.Equal(100, TestGame.Private<List<BlockController>>(game.scene.gameManager, "blockControllerList").Count);

        game.Run("set endless off", "wait 0.1");
        Assert.Equal("1/1", game["stage"]);
    }

    [Fact]
    public void ACustomLevelLoadsAndABadEntryLoadsNothing()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "hold 0.5", "wait 0.5", "set level 3", "wait 0.1");
        Assert.Equal("3", game["LEVEL"]);
        Assert.Equal("3", game["theme"]);
        Assert.Equal("0", game["score"]);
        Assert.Equal("1/3", game["stage"]);
        // A valid level entry loads level 3 and its theme, resets score and stage, and clears the
        // input field.
        Assert.Equal("", game.scene.inputFields["level"].text);

        // A non-number, an empty entry and 0 must each be refused: the level, the stage and play
        // stay as they were.
        game.Run("set level abc", "set level", "set level 0", "wait 0.1");
        Assert.Equal("3", game["LEVEL"]);
        Assert.Equal("1/3", game["stage"]);
        Assert.Equal("True", game["inGame"]);
    }

    [Fact]
    public void LevelAndBestScoreSurviveARestart()
    {
        string prefs;
        int best;
        // The prefs text the first game leaves is used to start the second, so level 2 and the
        // best score must carry over; level 1's 36 breaks at one point each give a best of 36.
        using (TestGame first = new TestGame())
        {
            first.Run("wait 4", "click start", "hold 3.5", "wait 2", "click next");
            best = first.Number("BEST_SCORE");
            prefs = first.prefs;
            using TestGame second = new TestGame(prefs);
            second.Run("wait 2");
            Assert.Equal("LEVEL 2", second["text.StartLevel"]);
            Assert.Equal(best.ToString(), second["text.BestScore"]);
            Assert.Equal("1/2", second["stage"]);
        }
        Assert.Equal(36, best);
    }
}
