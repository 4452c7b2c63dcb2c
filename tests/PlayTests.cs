/*
 * Plays the WilsonHills and BusStops scenes. Each test seeds PlayerPrefs, then uses clicks,
 * trigger entries, crashes and timed waits, and checks GameManager's state, the panels shown, the
 * saved prefs and the scene loaded.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    static GameManager Game => GameManager.instance;

    [Fact]
    public void CareerLevelStartsByTier()
    {
        Start("WilsonHills", ("Mode", 1));
        // At the default level with Mode 1, the bus has 5 health and ts.Amount is 10.
        Assert.Equal((5, 10), (Game.vehicleTotalHealth, Game.ts.Amount));
        Assert.True(Shown("instructionsPanel") && Shown("soldiers") && Shown("startParkingPoint"));
        Assert.Equal(Game.startPoint.position.x, Game.busInstance.transform.position.x);

        // PlayerPrefs aren't cleared between Starts in one test, so Mode stays 1 here; level 10
        // drops health to 3 and raises Amount to 20.
        Start("WilsonHills", ("CurrentLevel", 10));
        Assert.Equal((3, 20), (Game.vehicleTotalHealth, Game.ts.Amount));
    }

    [Fact]
    public void FreeDriveStartsWithoutRouteAndWithTheWeather()
    {
        Start("WilsonHills", ("Type", 1));
        // Free drive (Type 1) creates no soldiers and gives the bus no BusController.
        Assert.Null(Find("soldiers"));
        Assert.Null(Game.busInstance.GetComponent<BusController>());
        Assert.False(Shown("healthBarFrame") || Shown("startParkingPoint"));
        Assert.True(Shown("controlsPanel"));
        Assert.Equal(("nightSkybox", 0f), (RenderSettings.skybox.name, Game.directionalLight.intensity));

        Start("WilsonHills", ("Type", 2));
        // The rain effect is parented to the map camera.
        Assert.Equal(Game.mapCam, Find("rain(Clone)").transform.parent);
    }

    [Fact]
    public void ControlsCloseAfterASecondAndTheMinimapFollows()
    {
        Start("WilsonHills", ("Mode", 1));
        Run("click CloseInstructions");
        Assert.True(Shown("controlsPanel") && !Shown("instructionsPanel"));
        Run("click Tilt");
        Assert.Equal(2, Pref("Control"));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering && Shown("tiltTick"));
        // One second closes the controls panel, and the minimap then tracks the bus.
        Run("wait 1");
        Assert.False(Shown("controlsPanel"));
        Assert.Equal(Game.busInstance.transform, MapCanvasController.Instance.playerTransform);
    }

    [Fact]
    public void CareerRouteCompletesTheMission()
    {
        Start("WilsonHills", ("Mode", 1));
        Run("enter startParkingPoint");
        Assert.True(Shown("doorButton"));
        Run("click doorButton");
        // Opening the door seats soldier1 at the bus's first passenger position.
        Assert.Equal(Game.busInstance.GetComponent<BusController>().passengersPos[0].position.x, Find("soldier1").transform.position.x);
        Assert.False(Shown("doorButton") || Shown("endPoint1(Clone)"));
        Run("wait 3");
        Assert.Contains("OpenDoor False", Output);
        Run("enter endPoint1(Clone)", "click doorButton");
        Assert.Equal((1, 500), (Pref("LevelsUnlocked0"), Pref("PlayerCoins")));

        // Together with the 0.1 below, these waits show the complete panel appearing exactly seven
        // seconds after the drop-off.
        Run("wait 6.9");
        Assert.False(Shown("missionCompletePanel"));
        Run("wait 0.1");
        Assert.True(Shown("missionCompletePanel") && Get<RotateAroundCam>("Main Camera").enabled);
        Assert.Contains("Ad shown: interstitial0", Output);
        Assert.False(Shown("endPoint1(Clone)"));
        Run("click Next", "wait 0.1");
        // Next raises CurrentLevel from 0 to 1 and reloads the level at its instructions panel.
        Assert.Equal(1, Pref("CurrentLevel"));
        Assert.True(Shown("instructionsPanel"));
    }

    [Fact]
    public void CrashesEmptyTheHealthAndFailTheMission()
    {
        Start("WilsonHills", ("Mode", 1));
        Run("crash");
        // With 5 total health, each crash takes a fifth of the bar: 1 becomes 0.8, and five
        // crashes empty it.
        Assert.Equal(0.8f, Game.healthBar.fillAmount, 3);
        // The fail panel follows about three seconds after the last crash: it is not there at 2.9
        // seconds but is there at 3.1.
        Run("crash", "crash", "crash", "crash", "wait 2.9");
        Assert.False(Shown("missionFailPanel"));
        Run("wait 0.2");
        Assert.True(Shown("missionFailPanel"));
    }

    [Fact]
    public void InGameButtons()
    {
        Start("WilsonHills");
        Run("click Pause", "wait 2");
        Assert.Equal(0, Time.timeScale);
        // While paused, the controls panel is still up after two seconds, although it closes after
        // one second in unpaused play.
        Assert.True(Shown("pausePanel") && Shown("controlsPanel"));
        Run("click Resume", "click Horn", "click OpenStore");
        Assert.Contains("Sound: horn", Output);
        Assert.True(Shown("iapPanel") && Time.timeScale == 1);

        var before = Game;
        Run("click Pause", "click Restart", "wait 0.1");
        // Restart reloads the scene, so a new GameManager replaces the old one.
        Assert.NotSame(before, Game);
        Run("click Pause", "click Home", "wait 0.1");
        Assert.Equal("home", Scene);
    }

    [Fact]
    public void BusStopsRunCompletesAtTheLastStop()
    {
        Start("BusStops");
        Run("enter Mission0");
        Assert.True(Shown("Mission1") && !Shown("Mission0"));
        Run("enter Mission1");
        Assert.True(Shown("Levelcomplete"));
        // The last stop pays 5000 coins and saves lock as 2.
        Assert.Equal((5000, 2), (Pref("PlayerCoins"), Pref("lock")));
        Run("click next");
        Assert.True(Shown("Mission2") && Time.timeScale == 1);
        Run("click Pause", "click Restart", "wait 0.1");
        // Restarting keeps the progress, so the run resumes at Mission2.
        Assert.True(Shown("Mission2") && !Shown("Mission1"));
    }

    [Fact]
    public void BusStopsOutOfTimeFails()
    {
        Start("BusStops");
        // The ten paused seconds don't count, so time runs out between 64 and 66 seconds of
        // unpaused play.
        Run("click Pause", "wait 10", "click Resume", "wait 64");
        Assert.False(Shown("LevelFailed"));
        Run("wait 2");
        Assert.True(Shown("LevelFailed"));
        Run("click MainMenu", "wait 0.1");
        Assert.Equal("mainmenu", Scene);
    }
}
