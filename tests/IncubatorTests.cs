/*
 * Plays the egg incubator: paying to hatch, speeding up and dropping eggs when every slot is full,
 * hatch times saved across launches, sticker collection, level-up and hatch reminders. Saved slots
 * are Hatch objects put into the prefs by Slot under Incubator_ and the slot id; the first number
 * of a Hatch is the seconds left, as the saved-time test reads back. Numbers pulls every value
 * printed for one text field from the show output, so prices are read from the screen and then
 * checked against the coins left in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UTNotifications;
using Xunit;

public class IncubatorTests
{
    // A saved incubator slot, under the key of the slot the hatch names.
    static (string, object) Slot(Hatch hatch)
    {
        return ("Incubator_" + hatch.IdIncubator, hatch);
    }

    static int[] Numbers(string shown, string text)
    {
        // Each match is one printed text of that field, in printed order; the captured digits
        // become the number.
        return Regex.Matches(shown, "TEXT " + text + ": (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    [Fact]
    public void DebugEggIsPaidHatchedAndStuckIntoCollection()
    {
        // A level-7 player with 5000 coins and no eggs yet, launched with --debug for the debug
        // popup used next.
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 5000), ("Level", 7)), "--debug");
        var shown = Play.Run("call GameScene.OnClickOpenDebugMode", "call DebugModePopup.AddEgg", "call DebugModePopup.Close", "wait 1", "show");
        Assert.Matches("TEXT _timeText: \\d\\d:\\d\\d:\\d\\d", shown);
        // Only the debug egg's slot shows a price; the test takes it from the screen rather than
        // fixing it.
        var price = Numbers(shown, "_payText").Single();
        // A second tap while the time runs down pays nothing more.
        Play.Run("call _items0.OnClickPay", "wait 0.1", "call _items0.OnClickPay", "wait 1", "call _items0.OnClickReady", "wait 2");
        Assert.Equal(5000 - price, PlayerPrefs.GetInt("Coins"));
        shown = Play.Run("show");
        Assert.Contains("POPUP OpenEggPopup", shown);
        Assert.Contains("DINO!", shown);
        // Sticking the new sticker closes the popup, counts one of ten in the collection and adds
        // progress toward level 7's 330.
        shown = Play.Run("call OpenEggPopup.OnClickStick", "wait 2", "show");
        Assert.DoesNotContain("EXCEPTION", shown);
        Assert.DoesNotContain("POPUP OpenEggPopup", shown);
        Assert.Contains("TEXT _collectionText: 1/10", shown);
        Assert.Matches("TEXT _progressText: [1-9]\\d*/330", shown);
        // The emptied slot is saved as an empty string.
        Assert.Equal("", PlayerPrefs.GetString("Incubator_0"));
        Play.Run("quit");
    }

    [Fact]
    public void FullSlotsOfferSpeedUpAndDrop()
    {
        // 20 coins cover the cheapest speed-up once, not twice.
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 20), ("Level", 7),
            Slot(new Hatch(3000, 7, 0, false, DateTime.Now)), Slot(new Hatch(25, 1, 1, false, DateTime.Now)),
            Slot(new Hatch(800, 5, 2, false, DateTime.Now))));
        var scene = UnityEngine.Object.FindObjectOfType<GameScene>();
        var incubator = UnityEngine.Object.FindObjectOfType<IncubatorController>();
        // All three slots are taken, so there is no empty slot for the rare egg.
        Assert.Null(incubator.GetIncubatorEmpty());
        var cleared = false;
        var dropped = false;
        scene.OpenPopup<SlotPopup>("Popups/SlotPopup", popup =>
        {
            popup.Set(incubator, EggType.Rare);
            popup.ClearedPlace = () => cleared = true;
        });
        var shown = Play.Run("show");
        // Index 1 is the slot with 25 s left, the cheapest; the popup's speed-up offer must name
        // that same price.
        var cheapest = Numbers(shown, "_payText")[1];
        Assert.Equal(cheapest, Numbers(shown, "_coinsToSpeedUp").Single());
        shown = Play.Run("click _speedUpButton", "wait 2", "show");
        // The speed-up pays for that slot and hatches it at once.
        Assert.Equal(20 - cheapest, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("POPUP OpenEggPopup", shown);
        shown = Play.Run("call OpenEggPopup.OnClickStick", "wait 2", "show");
        Assert.True(cleared);
        Assert.DoesNotContain("POPUP SlotPopup", shown);
        Assert.Contains("TEXT _collectionText: 1/10", shown);
        // The freed slot is slot 1, the one sped up.
        Assert.Same(incubator.GetIncubatorEmpty(), incubator.GetComponentsInChildren<ItemIncubator>()[1]);

        // Slot 1 is refilled so the next popup again finds every slot full.
        incubator.AddEggToIncubator(EggType.Common, incubator.GetIncubatorEmpty());
        scene.OpenPopup<SlotPopup>("Popups/SlotPopup", popup =>
        {
            popup.Set(incubator, EggType.Rare);
            popup.Drop = () => dropped = true;
        });
        // Drop calls its callback and closes the popup.
        shown = Play.Run("click _dropButton", "wait 1", "show");
        Assert.True(dropped);
        Assert.DoesNotContain("POPUP SlotPopup", shown);
        Play.Run("quit");
    }

    [Fact]
    public void SpeedUpCostFollowsTimeLeftAndTooFewCoinsOpensStore()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 100), ("Level", 7),
            Slot(new Hatch(450, 5, 0, false, DateTime.Now)), Slot(new Hatch(10, 1, 1, false, DateTime.Now)),
            Slot(new Hatch(14000, 9, 2, false, DateTime.Now))));
        // Prices are listed in slot order 0, 1, 2.
        var prices = Numbers(Play.Run("show"), "_payText");
        // Bronto: 150 coins for 900 s, about half left; Rex: 20 for 30 s, under 12 s left.
        Assert.InRange(prices[0], 72, 75);
        Assert.InRange(prices[1], 4, 6);
        // Slots 0 and 1 are paid; the 14000 s slot is not paid with the coins left and opens the
        // store instead.
        var shown = Play.Run("call _items0.OnClickPay", "call _items1.OnClickPay", "wait 1", "call _items2.OnClickPay", "wait 1", "show");
        Assert.Equal(100 - prices[0] - prices[1], PlayerPrefs.GetInt("Coins"));
        Assert.Contains("POPUP StorePopup", shown);
        Assert.True(JsonConvert.DeserializeObject<Hatch>(PlayerPrefs.GetString("Incubator_0")).IsCompleted);
        Assert.True(JsonConvert.DeserializeObject<Hatch>(PlayerPrefs.GetString("Incubator_1")).IsCompleted);
        Assert.False(JsonConvert.DeserializeObject<Hatch>(PlayerPrefs.GetString("Incubator_2")).IsCompleted);
        Play.Run("quit");
    }

    [Fact]
    public void HatchTimeTicksIsSavedAndCountsTimeAway()
    {
        // Slot 0 has 100 s but its date is 60 s ago, so about 40 s should be left at launch.
        var file = Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 0), ("Level", 7),
            Slot(new Hatch(100, 3, 0, false, DateTime.Now.AddSeconds(-60))),
            Slot(new Hatch(5, 2, 1, false, DateTime.Now))));
        // 35 to 40 allows for the seconds that launching takes.
        Assert.Matches("TEXT _timeText: 00:00:(3[5-9]|40)", Play.Run("show"));
        // Ten seconds later, quitting saves the remaining time; slot 1's 5 s run out meanwhile.
        Play.Run("wait 10", "quit");
        var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
        var first = JsonConvert.DeserializeObject<Hatch>((string)saved["Incubator_0"]);
        // About 40 minus the 10 waited.
        Assert.InRange(first.Seconds, 25, 30);
        Assert.True(JsonConvert.DeserializeObject<Hatch>((string)saved["Incubator_1"]).IsCompleted);

        // Moving the saved date 20 s earlier stands for time away, which the next launch must
        // subtract.
        first.Date = first.Date.AddSeconds(-20);
        saved["Incubator_0"] = JsonConvert.SerializeObject(first);
        Play.Start(JsonConvert.SerializeObject(saved));
        var shown = Regex.Match(Play.Run("show"), "TEXT _timeText: 00:00:(\\d+)");
        // 20 to 22 s less than saved, allowing for launch time.
        Assert.InRange(int.Parse(shown.Groups[1].Value), first.Seconds - 22, first.Seconds - 20);
        Play.Run("quit");
    }

    [Fact]
    public void CollectionCountsDistinctStickersAndDuplicates()
    {
        // Two finished hatches of the same sticker, 1, in slots 0 and 1.
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 0), ("Level", 7),
            Slot(new Hatch(0, 1, 0, true, DateTime.Now)), Slot(new Hatch(0, 1, 1, true, DateTime.Now))));
        var shown = Play.Run("call _items0.OnClickReady", "wait 2", "show");
        Assert.Contains("TEXT _textRarity: COMMON DINO!", shown);
        // The first copy is new, so no duplicate line is shown.
        Assert.DoesNotContain("Duplicate", shown);
        shown = Play.Run("call OpenEggPopup.OnClickStick", "wait 1", "call _items1.OnClickReady", "wait 2", "show");
        // The second copy is shown as a duplicate.
        Assert.Contains("TEXT _duplicate: Duplicate: 1", shown);
        shown = Play.Run("call OpenEggPopup.OnClickStick", "wait 2", "show");
        Assert.Contains("TEXT _collectionText: 1/10", shown);
        Assert.Contains("TEXT _progressText: 20/330", shown);
        // Collection counts distinct stickers, 1 of 10, while Dragon_1 stores how many copies were
        // stuck, 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Dragon_1"));
        Play.Run("quit");
    }

    [Fact]
    public void LevelUpResetsXpShowsRewardsRefillsEnergyAndUnlocksSlot()
    {
        // Level 2 with 30 XP, 1 energy and a finished sticker 3 in slot 0.
        Play.Start(Play.Prefs(1, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 0), ("Level", 2),
            ("Xp", 30), Slot(new Hatch(0, 3, 0, true, DateTime.Now))));
        // Slot 3 is locked at level 2 and unlocks with the level-up below.
        Assert.True(UnityEngine.Object.FindObjectsOfType<ItemIncubator>().Single(i => i.Id == 3).IsLock);
        var shown = Play.Run("call _items0.OnClickReady", "wait 2", "call OpenEggPopup.OnClickStick", "wait 3", "show");
        Assert.Contains("POPUP LevelUpPopup", shown);
        Assert.Contains("TEXT _levelText: 3", shown);
        Assert.Contains("TEXT _extraMovesText: +2 EXTRA MOVES", shown);
        Assert.Contains("TEXT _coinsText: 150", shown);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "_headStart");
        // Stego's 25 XP passes level 2's 40; the surplus is dropped.
        Assert.Contains("TEXT _progressText: 0/80", shown);
        // Level-up refilled the energy from 1 to 5.
        Assert.Contains("TEXT _energyText: 5/5", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("Incubator_Unlock_3"));
        Assert.False(UnityEngine.Object.FindObjectsOfType<ItemIncubator>().Single(i => i.Id == 3).IsLock);
        Play.Run("call LevelUpPopup.OnClickClose", "wait 1");
        // The 150-coin reward is credited when the popup is closed.
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Play.Run("quit");

        // At level 1 there is no previous level to compare with; the popup still opens.
        using var sink = new Sink();
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10)), "--analytics", sink.Url);
        // Opened directly, not through a level-up.
        UnityEngine.Object.FindObjectOfType<GameScene>().OpenPopup<LevelUpPopup>("Popups/LevelUpPopup");
        Assert.NotEmpty(sink.Wait("Popup_Opened", 1, e => (string)e["Popup_Type"] == "Level Up"));
        Play.Run("quit");
    }

    [Fact]
    public void EpicAndLegendaryEggsScheduleReminderThatHatchingCancels()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 5000), ("Level", 7)));
        // Cleared so the reminder ids checked are only this test's.
        Manager.Instance.CancelAllNotifications();
        var incubator = UnityEngine.Object.FindObjectOfType<IncubatorController>();
        var slots = incubator.GetComponentsInChildren<ItemIncubator>();
        incubator.AddEggToIncubator(EggType.Legendary, incubator.GetIncubatorEmpty());
        incubator.AddEggToIncubator(EggType.Common, incubator.GetIncubatorEmpty());
        // The legendary egg went into slot 0 with rarity 5, the common one into slot 1 with rarity
        // 1.
        Assert.Equal(5, slots[0].Sticker.Rarity);
        Assert.Equal(1, slots[1].Sticker.Rarity);
        // Only the legendary egg gets a reminder, under its slot's id 0.
        Assert.Contains(Manager.Instance.Scheduled, n => n.Id == 0);
        Assert.DoesNotContain(Manager.Instance.Scheduled, n => n.Id == 1);
        Play.Run("call _items0.OnClickPay", "wait 1", "call _items0.OnClickReady", "wait 1");
        // Paying and hatching slot 0 removes its reminder.
        Assert.DoesNotContain(Manager.Instance.Scheduled, n => n.Id == 0);

        // With no tutorial manager an egg still goes into a free slot.
        UnityEngine.Object.Destroy(TutorialManager.Instance.gameObject);
        // A short wait lets the destroy take effect before the next egg.
        Play.Run("wait 0.1");
        Assert.True(incubator.AddEggToIncubator(EggType.Common, incubator.GetIncubatorEmpty()));
        Play.Run("quit");
    }

    [Fact]
    public void DockOpensAndClosesInAGame()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("RarityEgg", 1), ("Coins", 0), ("Level", 7)));
        var dock = UnityEngine.Object.FindObjectOfType<IncubatorController>().transform;
        Play.Run("call GameScene.OnClickPlay", "wait 1");
        // In a game the dock sits at 4.2; the arrow moves it to 2.5 and back, checked to two
        // decimals.
        Assert.Equal(4.2f, dock.position.y, 2);
        Play.Run("click _arrowButton", "wait 1");
        Assert.Equal(2.5f, dock.position.y, 2);
        Play.Run("click _arrowButton", "wait 1");
        Assert.Equal(4.2f, dock.position.y, 2);
        Play.Run("quit");
    }
}
