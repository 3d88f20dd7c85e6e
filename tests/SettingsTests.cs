/*
 * Tests of the settings window, driven through TestGame steps: tab switching and holding fire,
 * themes and custom colour slots, a custom background, roads and their colours, the chosen
 * character and bullet, the custom camera and the hint. Each test builds its own game and checks
 * materials, colours, panels and transforms after its steps. Rings reads the game manager's
 * private ring list so that colour checks cover every ring built, not only the current one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    static IEnumerable<BlockController> Rings(TestGame game) =>
        TestGame.Private<List<BlockController>>(game.scene.gameManager, "blockControllerList");

    [Fact]
    public void TheSettingsWindowShowsOneTabAtATimeAndHoldsFire()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "click settings");
        Assert.Equal("game,settings", game["panels"]);
        SettingsManager s = game.scene.settingsManager;
        Button[] tabs = { s.colorTabButton, s.roadTabButton, s.charTabButton, s.bulletTabButton, s.cameraTabButton };
        for (int tab = 0; tab < 5; tab++)
        {
            game.Run("click tab " + tab);
            Assert.Equal(game.scene.tabPanels[tab].name, game["tab"]);
            // Only the selected tab's button may be yellow, and every other button white.
            for (int i = 0; i < 5; i++) Assert.Equal(i == tab ? Color.yellow : Color.white, tabs[i].image.color);
        }

        // While the settings window is open, holding must fire nothing: life stays 36 and no ball
        // is counted.
        game.Run("hold 0.5", "wait 0.3");
        Assert.Equal("36", game["ring.life"]);
        Assert.Equal("0", game["balls"]);

        game.Run("click close");
        Assert.Equal("game", game["panels"]);
        game.Run("click tab 0", "set customBg on");
        // Switching the custom background on from tab 0 is expected to open the palette and
        // colour-slot panels over the settings window.
        Assert.Equal("game,settings,palette,colorSlot", game["panels"]);
    }

    [Fact]
    public void ThemesAndCustomColoursRecolourEveryRing()
    {
        using TestGame game = new TestGame();
        ColorManager cm = game.scene.colorManager;
        game.Run("wait 4", "click start", "set theme 2");
        // The theme entry 2 selects the third theme: "3" is shown, with bg3 and the orta3, ic3,
        // ic2_3 and dis3 materials on every ring.
        Assert.Equal("3", game["theme"]);
        Assert.Equal("bg3", game["background"]);
        Assert.Equal("orta3", game.scene.colorManager.midCyclinder.GetComponent<MeshRenderer>().sharedMaterial.name);
        foreach (BlockController bc in Rings(game))
        {
            Assert.Equal("ic3", bc.innerCircle.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Equal("ic2_3", bc.innerCircle.transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Equal("dis3", bc.outerCircle.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Equal("dis3", bc.halka.GetComponent<MeshRenderer>().sharedMaterial.name);
        }

        game.Run("set customTheme on");
        // Switching the custom theme on must copy the current theme's rim colour into the custom
        // material; with theme "3" shown, that is entry 2 of disMaterialList.
        Assert.Equal(cm.disMaterialList[2].GetColor("_RimColor"), cm.customDisMaterial.GetColor("_RimColor"));
        Color ortaRim = cm.customOrtaMaterial.GetColor("_RimColor");

        // Slot 5 is the outer cylinder's rim: the picker loads it, and the load writes nothing else.
        game.Run("set colorSlot 5");
        Assert.Equal(cm.customDisMaterial.GetColor("_RimColor"), cm.colorPicker.CurrentColor);
        Assert.Equal(cm.disMaterialList[2].GetColor("_RimColor"), cm.customDisMaterial.GetColor("_RimColor"));
        game.Run("set color 0.1,0.2,0.3");
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f), cm.customDisMaterial.GetColor("_RimColor"));
        // Editing slot 5 must leave the middle cylinder's custom rim colour as it was.
        Assert.Equal(ortaRim, cm.customOrtaMaterial.GetColor("_RimColor"));

        game.Run("set colorSlot 0", "set color 1,0,0");
        foreach (BlockController bc in Rings(game))
        {
            Assert.Equal(new Color(1, 0, 0), bc.innerCircle.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color);
            // Assert.Same requires every ring to share the one custom outer material, not a copy.
            Assert.Same(cm.customDisMaterial, bc.outerCircle.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial);
        }
    }

    [Fact]
    public void ACustomBackgroundReplacesTheThemeSprite()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "set customBg on");
        // A custom background is expected to move the material dropdown to entry 6.
        Assert.Equal(6, game.scene.colorManager.dropDownMaterial.value);
        game.Run("set color 0.5,0.5,0.5");
        Assert.Equal("custom RGBA(0.500, 0.500, 0.500, 1.000)", game["background"]);

        game.Run("set customBg off");
        Assert.Equal("bg1", game["background"]);
        Assert.False(game.scene.colorManager.customBgImage.gameObject.activeSelf);
    }

    [Fact]
    public void RoadsShowAloneAndTheirColoursAreEditedAndRestored()
    {
        using TestGame game = new TestGame();
        ColorManager cm = game.scene.colorManager;
        SettingsManager s = game.scene.settingsManager;
        game.Run("wait 4", "click road 3");
        Assert.False(cm.midCyclinder.gameObject.activeSelf);
        // Road 3 shows only entry 2 of customCyclinderList and hides the middle cylinder.
        Assert.Equal(new[] { false, false, true, false, false }, cm.customCyclinderList.Select(r => r.activeSelf));

        game.Run("click road 2");
        // Road 2 is expected to disable the road dropdown and hide the road colour picker.
        Assert.False(s.dropDownRoads.interactable);
        Assert.False(s.roadColorPicker.gameObject.activeSelf);

        game.Run("click road 1", "set roadColorSlot 1", "set roadColor 0.9,0.9,0.1");
        Assert.True(s.dropDownRoads.interactable);
        // Road 1 offers four colour slots, and its slot 1 colour is written to the _SSS_Color of
        // road_1_mat_1.
        Assert.Equal(4, s.dropDownRoads.options.Count);
        Assert.Equal(new Color(0.9f, 0.9f, 0.1f), s.road_1_mat_1.GetColor("_SSS_Color"));
        game.Run("pause");
        // Pausing must restore the original colour, and quitting must do the same for slot 2.
        Assert.Equal(s.road_1_mat_1_origin.GetColor("_SSS_Color"), s.road_1_mat_1.GetColor("_SSS_Color"));

        game.Run("set roadColorSlot 2", "set roadColor 0.2,0.2,0.2", "quit");
        Assert.Equal(s.road_1_mat_2_origin.color, s.road_1_mat_2.color);

        game.Run("click road 0", "set roadColor 0.3,0.3,0.3");
        Assert.True(cm.midCyclinder.gameObject.activeSelf);
        Assert.Equal("RGBA(0.300, 0.300, 0.300, 1.000)", game["road.mid"]);
        // Road 0's colour goes onto the middle cylinder without changing entry 0 of
        // ortaMaterialList.
        Assert.NotEqual(new Color(0.3f, 0.3f, 0.3f), cm.ortaMaterialList[0].color);
    }

    [Fact]
    public void TheChosenCharacterShowsAloneAndIsAnimated()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click char 3", "wait 0.1");
        Transform player = game.scene.player.transform;
        // Character 3 must be the only active child among the player's first six.
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 6).Where(i => player.GetChild(i).gameObject.activeSelf));
        Animator animator = player.GetChild(3).GetComponent<CharacterOption>().animator;
        Assert.Equal(new[] { "idle" }, animator.triggers);

        game.Run("click start", "hold 3.5");
        // The chosen character's animator must receive the idle, fire and fly triggers in that
        // order.
        Assert.Equal(new[] { "idle", "fire", "fly" }, animator.triggers.Take(3));
    }

    [Fact]
    public void TheChosenBulletSkinsTheNextBalls()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "click start", "click bullet 2", "hold 0.2");
        Ball ball = game.scene.ballPool.activeBallList.First(b => b.gameObject.activeSelf);
        // Bullet 2 is expected to leave Skin2 and Trail as the only active children of the next
        // ball fired.
        Assert.Equal(new[] { "Skin2", "Trail" }, ball.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void TheCustomCameraIsMovedByFieldsAndHoldButtons()
    {
        using TestGame game = new TestGame();
        game.Run("wait 4", "set customCamera on");
        Assert.Equal("CameraTab", game["tab"]);
        // Opening the custom camera fills its fields with y 1, z -8.25 and direction 270.
        Assert.Equal(new[] { "1.00", "-8.25", "270.00" }, new[] { "camY", "camZ", "camDir" }.Select(f => game.scene.inputFields[f].text));

        game.Run("set camY 3", "set camDir 80", "set camZ x");
        // The bad camZ entry must leave z at -8.25.
        Assert.Equal("(0.00, 3.00, -8.25)", game["camera.position"]);
        Assert.Equal("(80.00, 0.00, 0.00)", game["camera.angles"]);

        game.Run("press camZUp", "wait 1", "release camZUp", "press camDirDown", "wait 0.5", "release camDirDown", "wait 0.5");
        // Holding camZUp for 1 second moves z from -8.25 to -6.25, 2 units a second; holding
        // camDirDown for 0.5 seconds turns 80 to 70, 20 degrees a second. The trailing wait shows
        // the motion stops on release.
        Assert.Equal("(0.00, 3.00, -6.25)", game["camera.position"]);
        Assert.Equal("(70.00, 0.00, 0.00)", game["camera.angles"]);

        game.Run("set customCamera off");
        // With the custom camera off, the camera's position must match the player's.
        Assert.Equal(game.scene.player.transform.position.ToString(), game["camera.position"]);
    }

    [Fact]
    public void TheHintEventDestroysTheHint()
    {
        using TestGame game = new TestGame();
        game.Run("wait 0.1", "click hint");
        Assert.Equal("destroyed", game["hint"]);
        // After the hint event, the start panel must have no child left named Hint.
        Assert.Equal(0, game.scene.startPanel.transform.Cast<Transform>().Count(t => t.name == "Hint"));
    }
}
