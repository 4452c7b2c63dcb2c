/*
 * Drives the home scene's menus. Each test seeds PlayerPrefs, clicks buttons by name, and then
 * checks the saved prefs, the panels shown, the texts, and the steering and sound settings that
 * the clicks produce.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void SettingsRestoreAndSwitchControlsAndSound()
    {
        // Control 2 restores accelerometer steering and Sound 1 restores a muted listener, so the
        // two clicks below flip both to Control 1 and Sound 0.
        Start("home", ("Control", 2), ("Sound", 1));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Shown("TiltTick") && Shown("SoundOn") && !Shown("UITick"));

        Run("click OnClickSteering", "click SoundOn");
        Assert.Equal(1, Pref("Control"));
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering && !RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal((1f, 0), (AudioListener.volume, Pref("Sound")));
    }

    [Fact]
    public void GameSetupShowsCoinsSavesChoicesAndOpensGarage()
    {
        Start("home", ("PlayerCoins", 1200));
        Assert.Equal("1200", Get<Text>("coinsText").text);

        // Each choice is saved as an index, and Next moves from game setup to the garage.
        Run("click Career", "click WhiteMountain", "click Snow", "click Next");
        Assert.Equal((1, 1, 3), (Pref("Mode"), Pref("Env"), Pref("Type")));
        Assert.True(Shown("vehicalSelection") && !Shown("gameplaySelection"));
    }

    [Fact]
    public void GarageBrowsesBuysAndKeepsTheBoughtBus()
    {
        Start("home", ("PlayerCoins", 1500));
        // Next opens the garage on the first bus, and Right moves to bus2, which is locked at a
        // price of 1000.
        Run("click Next", "click Right");
        Assert.True(Shown("bus2") && Shown("Lock") && Shown("UnlockBtn") && !Shown("playbtn"));
        Assert.Equal("1000", Get<Text>("priceTxt").text);
        // A second lets the stat bars move; only a range is asserted for speedImage, not an exact
        // fill.
        Run("wait 1");
        Assert.InRange(Get<Image>("speedImage").fillAmount, 0.2f, 0.5f);

        Run("click UnlockBtn");
        // The buy takes 1500 - 1000 = 500 coins and sets V1L to 1, which is what marks bus2 as
        // owned when the garage is reopened below.
        Assert.Equal((500, 1), (Pref("PlayerCoins"), Pref("V1L")));
        Assert.Equal("500", Get<Text>("coinsText").text);

        Run("click Back", "click Next");
        Assert.True(Shown("bus2") && !Shown("Lock"));
        // The short wait is needed because a scene load only takes effect at the next frame.
        Run("click playbtn", "wait 0.1");
        Assert.Equal("WilsonHills", Scene);
        Assert.Equal("bus2(Clone)", GameManager.instance.busInstance.name);
    }

    [Fact]
    public void GarageWithoutEnoughCoinsShowsThePanel()
    {
        // This is one coin short of bus2's price of 1000, so the buy is refused and nothing is
        // saved.
        Start("home", ("PlayerCoins", 999));
        Run("click Next", "click Right", "click UnlockBtn");
        Assert.True(Shown("insufficent"));
        Assert.Equal((999, 0), (Pref("PlayerCoins"), Pref("V1L")));
    }

    [Fact]
    public void LevelSelectionPlaysUnlockedLevelsOnly()
    {
        Start("home", ("Mode", 1), ("Env", 1), ("LevelsUnlocked1", 2));
        Run("click Next", "click playbtn");
        Assert.True(Shown("levelSelection") && !Shown("vehicalSelection"));
        Assert.True(Get<Button>("Level3").interactable && Shown("unlocked"));
        Assert.False(Get<Button>("Level4").interactable);

        // A button that isn't interactable can't be clicked; Run prints a message instead, so the
        // scene stays home.
        Run("click Level4");
        Assert.Contains("No visible, interactable button Level4", Output);
        Assert.Equal("home", Scene);
        Run("click Level3");
        // With LevelsUnlocked1 at 2, Level3 is the last playable button, and it saves CurrentLevel
        // as 2, one less than its label.
        Assert.Equal((2, "WhiteMountain"), (Pref("CurrentLevel"), Scene));
    }

    [Fact]
    public void StoreUnpaidGrantsNothing()
    {
        Start("home");
        // Billing answers unpaid by default, so none of the six buys may add, change or remove any
        // pref.
        var before = PlayerPrefs.values.ToList();
        Run("click Store", "click BuyRemoveAds", "click BuyLevels", "click BuyVehicles",
            "click BuyCoins20000", "click BuyCoins50000", "click BuyCoins100000");
        // Split yields one more piece than there are matches, so subtracting one counts exactly
        // six "not paid" lines.
        Assert.Equal(6, Output.Split("not paid").Length - 1);
        Assert.Equal(before, PlayerPrefs.values.ToList());
        Assert.True(AdsManager.instance);
    }

    [Fact]
    public void StorePaidGrantsEachPurchase()
    {
        Start("home", ("Mode", 1));
        // Paying is switched on after Start, so only the clicks below are paid.
        Billing.pays = true;
        Run("click Store", "click BuyCoins50000");
        Assert.Equal("50000", Get<Text>("coinsText").text);
        Assert.True(Shown("purchased") && !Shown("offers"));
        Run("click CloseIAPPAnel", "click Store", "click BuyRemoveAds");
        // Removing ads destroys the ads manager, and a destroyed object tests false.
        Assert.False(AdsManager.instance);
        Run("click CloseIAPPAnel", "click Store", "click BuyLevels", "click CloseIAPPAnel", "click Store", "click BuyVehicles");
        Assert.Equal(1, Pref("RemoveAds"));

        Run("click CloseIAPPAnel", "click Next", "click Right", "click Right");
        // The earlier BuyVehicles has unlocked bus3 without spending coins, and BuyLevels makes
        // Level15 playable.
        Assert.True(Shown("bus3") && !Shown("Lock") && Shown("playbtn"));
        Run("click playbtn");
        Assert.True(Get<Button>("Level15").interactable);
    }
}
