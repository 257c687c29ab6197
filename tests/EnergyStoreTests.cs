/*
 * Plays the energy, rewarded-video, store and chest flows through Play scripts, checking the lines
 * that show prints, the saved PlayerPrefs and, where a Sink is passed, the analytics events.
 * Play.Prefs builds each launch's saved state from the energy count, the time the next energy is
 * due and extra key-value pairs. Some tests relaunch from the prefs file an earlier run saved, to
 * see what carries over. StoreButtons lets tests see every store button lock and unlock around a
 * purchase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class EnergyStoreTests
{
    static Button[] StoreButtons()
    {
        // Each IapButton sits on the same object as the Button whose interactable flag the tests
        // read.
        return UnityEngine.Object.FindObjectsOfType<IapButton>().Select(b => b.GetComponent<Button>()).ToArray();
    }

    [Fact]
    public void OutOfEnergyPopupPaysForEnergyAndGetsMoreFromStore()
    {
        // No energy, the next one due in five minutes, and 500 coins to pay for one.
        Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 500)));
        var shown = Play.Run("call GameScene.OnClickPlay", "wait 1", "show");
        Assert.Contains("POPUP OutOfEnergyPopup", shown);
        Assert.Contains("SCENE Game STATE Start", shown);
        // Only 04:5 is matched because some seconds pass between launch and show.
        Assert.Contains("TEXT _timerText: More In 04:5", shown);
        shown = Play.Run("click _getMoreButton", "wait 1", "show");
        Assert.Contains("POPUP StorePopup", shown);
        // Leaving the store returns to the out-of-energy popup; paying coins there closes every
        // popup and gives 1 of 5 energy.
        shown = Play.Run("call StorePopup.OnClickExit", "call OutOfEnergyPopup.OnClickPayForEnergy", "wait 1", "show");
        Assert.DoesNotContain("POPUP", shown);
        Assert.Contains("TEXT _energyText: 1/5", shown);
        // With that one energy, Play reaches the Play state.
        Assert.Contains("STATE Play", Play.Run("call GameScene.OnClickPlay", "wait 1", "show"));
        Play.Run("quit");
    }

    [Fact]
    public void TimeAwayRegeneratesOneEnergyEachPeriodUpToMax()
    {
        // 1250 s past the due refill at 600 s a period: the due one and two more.
        Play.Start(Play.Prefs(0, DateTime.Now.AddSeconds(-1250), ("Coins", 500)));
        Assert.Contains("TEXT _energyText: 3/5", Play.Run("show"));
        var next = Config.Instance.energySystem.Energy.Date;
        // The leftover 50 s of the last period is not carried over: the next refill is a full 600
        // s from launch, not 550.
        Assert.InRange((next - DateTime.Now).TotalSeconds, 590, 600);
        Play.Run("quit");

        // Four energy plus the three due would be 7, so the bar stops at the maximum of 5.
        Play.Start(Play.Prefs(4, DateTime.Now.AddSeconds(-1250), ("Coins", 500)));
        Assert.Contains("TEXT _energyText: 5/5", Play.Run("show"));
        Play.Run("quit");

        // A later launch with no saved energy starts with the start energy.
        Play.Start("{\"Init\": 1, \"Tutorial\": 1, \"Level\": 1}");
        Assert.Contains("TEXT _energyText: 5/5", Play.Run("show"));
        Assert.Contains("STATE Play", Play.Run("call GameScene.OnClickPlay", "wait 1", "show"));
        Play.Run("quit");
    }

    [Fact]
    public void VideoGivesOneEnergyThreeTimesADay()
    {
        // Two videos already watched, and the count resets an hour from now.
        var rv = JsonConvert.SerializeObject(new EnergyRvData { WatchedRv = 2, Date = DateTime.Now.AddHours(1) });
        var file = Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 500), ("EnergyRv", rv)));
        // The video button of the out-of-energy popup gives one energy, enough to close the popup.
        var shown = Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton", "wait 1", "show");
        Assert.DoesNotContain("POPUP OutOfEnergyPopup", shown);
        Assert.Contains("TEXT _energyText: 1/5", shown);
        // The third video of the day is written to PlayerPrefs at once.
        Assert.Equal(3, JsonConvert.DeserializeObject<EnergyRvData>(PlayerPrefs.GetString("EnergyRv")).WatchedRv);
        Play.Run("quit");

        var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
        Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 500), ("EnergyRv", (string)saved["EnergyRv"])));
        // Relaunching with the saved three-watched record hides the video button, so clicking it
        // finds no active object.
        Assert.Contains("No active object _rvButton", Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton"));
        Play.Run("quit");

        rv = JsonConvert.SerializeObject(new EnergyRvData { WatchedRv = 3, Date = DateTime.Now.AddMinutes(-1) });
        // Three watched but a reset date already past: the count starts over and the video works
        // again.
        Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 500), ("EnergyRv", rv)));
        Assert.Contains("TEXT _energyText: 1/5", Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton", "wait 1", "show"));
        Play.Run("quit");

        // Three videos in one popup that needs four energy are all counted; then the button goes.
        Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 500)));
        var scene = UnityEngine.Object.FindObjectOfType<GameScene>();
        scene.OpenPopup<OutOfEnergyPopup>("Popups/OutOfEnergyPopup", popup => popup.Set(scene, 4, 0));
        Play.Run("wait 1", "click _rvButton", "wait 1", "click _rvButton", "wait 1", "click _rvButton", "wait 1");
        Assert.Equal(3, JsonConvert.DeserializeObject<EnergyRvData>(PlayerPrefs.GetString("EnergyRv")).WatchedRv);
        // The popup still wants energy, but the day's three videos are used, so the button is
        // gone.
        Assert.Contains("No active object _rvButton", Play.Run("click _rvButton"));
        Play.Run("quit");
    }

    [Fact]
    public void StoreOpensFromEachLobbyPlaceShowsPricesAndUnpaidBuyUnlocks()
    {
        using var sink = new Sink();
        // Zero coins, so the unpaid purchase below can be seen to add nothing.
        Play.Start(Play.Prefs(0, DateTime.Now.AddMinutes(5), ("Coins", 0)), "--analytics", sink.Url);
        var shown = Play.Run("call BuyCoinsBar.OnBuyButtonPressed", "wait 1", "show");
        Assert.Contains("TEXT _price: $1.99", shown);
        Assert.Contains("TEXT _price: $4.99", shown);
        Assert.Contains("TEXT _price: $9.99", shown);
        // Clicking a pack locks every store button until the purchase settles; after the wait they
        // unlock with coins still 0.
        Play.Run("click _iapButtons0");
        Assert.All(StoreButtons(), b => Assert.False(b.interactable));
        shown = Play.Run("wait 1", "show");
        Assert.All(StoreButtons(), b => Assert.True(b.interactable));
        Assert.Contains("TEXT _numCoinsText: 0", shown);
        Assert.Contains("POPUP StorePopup", shown);
        Assert.NotEmpty(sink.Wait("Popup_Opened", 1, e => (string)e["Popup_Type"] == "Store" && (string)e["Triggered_By"] == "Buy Coins"));

        // Closing the store and reopening it with the lobby energy button reports Energy Button.
        Play.Run("call StorePopup.OnClickExit", "click BuyEnergy", "wait 1", "call StorePopup.OnClickExit");
        Assert.NotEmpty(sink.Wait("Popup_Opened", 1, e => (string)e["Popup_Type"] == "Store" && (string)e["Triggered_By"] == "Energy Button"));
        // With no energy, Play opens the out-of-energy popup, whose get-more button reports
        // OutOfEnergy.
        Play.Run("call GameScene.OnClickPlay", "wait 1", "click _getMoreButton", "wait 1");
        Assert.NotEmpty(sink.Wait("Popup_Opened", 1, e => (string)e["Popup_Type"] == "Store" && (string)e["Triggered_By"] == "OutOfEnergy"));
        Play.Run("quit");
    }

    [Fact]
    public void PaidPurchaseCreditsCoinsRemovesAdsAndIsReported()
    {
        using var sink = new Sink();
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(5), ("Coins", 0)), "--analytics", sink.Url);
        // TestPaid makes purchases succeed; it is static, so it is cleared in finally for later
        // tests that expect unpaid buys.
        CodelessIAPStoreListener.TestPaid = true;
        try
        {
            Play.Run("call BuyCoinsBar.OnBuyButtonPressed", "wait 1", "click _iapButtons1", "wait 1");
        }
        finally
        {
            CodelessIAPStoreListener.TestPaid = false;
        }
        // The second pack, reported as buy_pack5, credits 400000 coins and turns on NoAds.
        Assert.Equal(400000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.All(StoreButtons(), b => Assert.True(b.interactable));
        Assert.NotEmpty(sink.Wait("InApp_Purchase", 1, e => (string)e["Action_Type"] == "Succsess" && (string)e["Item_Type"] == "buy_pack5"
            && (string)e["Triggered_By"] == "Buy Coins" && !string.IsNullOrEmpty((string)e["User_Token"])));
        Play.Run("quit");
    }

    [Fact]
    public void ChestVideoDoublesCoinsButNotForGoldChests()
    {
        using var sink = new Sink();
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(5), ("Coins", 500)), "--analytics", sink.Url);
        var scene = UnityEngine.Object.FindObjectOfType<GameScene>();
        var collected = 0;
        scene.OpenPopup<ChestPopup>("Popups/ChestPopup", popup =>
        {
            popup.SetPopup(40, ChestType.Silver);
            // The amount is read when the popup closes, after any doubling.
            popup.onClose.AddListener(() => collected = popup.Coins);
        });
        var shown = Play.Run("wait 1", "show");
        Assert.Contains("TEXT _coinText: 40", shown);
        // A silver chest's video doubles 40 to 80 and closes the popup.
        shown = Play.Run("click _rvButton", "wait 1", "show");
        Assert.DoesNotContain("POPUP ChestPopup", shown);
        Assert.Equal(80, collected);
        Assert.NotEmpty(sink.Wait("RV_Start", 1, e => (string)e["Ad_Type"] == "Chest"));
        Assert.NotEmpty(sink.Wait("RV_Completed", 1, e => (string)e["Triggered_By"] == "Chest"));

        scene.OpenPopup<ChestPopup>("Popups/ChestPopup", popup =>
        {
            popup.SetPopup(40, ChestType.Gold);
            popup.onClose.AddListener(() => collected = popup.Coins);
        });
        // A gold chest has no video button; Collect keeps the plain 40.
        Assert.Contains("No active object _rvButton", Play.Run("wait 1", "click _rvButton"));
        Play.Run("click Collect", "wait 1");
        Assert.Equal(40, collected);
        Play.Run("quit");
    }
}
