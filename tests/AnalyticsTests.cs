/*
 * Drives the game with Play commands or bare engine builds and checks what reaches analytics,
 * attribution, notifications and the Soomla bridge. Analytics events are posted to a local Sink,
 * whose Wait waits for a named event, for a given count of them, or for ones matching a filter. A
 * sink keeps earlier events, so later waits ask for a higher count or filter by value. Sessions
 * carry from one launch to the next through the prefs file that Play.Start returns. Each launch
 * made with Play.Start is ended with a quit command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MideRel.Appsflyer;
using MideRel.Appsflyer.ConversionDataProvider;
using Newtonsoft.Json.Linq;
using Soomla.Traceback;
using UnityEngine;
using Xunit;
using static Wire;

public class AnalyticsTests
{
    [Fact]
    public void EventsCarryTheSharedFieldsAndTheNextLaunchCountsOn()
    {
        using var sink = new Sink();
        // Only the tutorial flag is saved, so this is session 1 and Session_Start is its event 0;
        // the returned prefs path is fed back for the relaunch at the end.
        var prefs = Play.Start("{\"Tutorial\": 1}", "--analytics", sink.Url);
        var start = sink.Wait("Session_Start").Single();
        Assert.Equal(1, (int)start["Session_ID"]);
        Assert.Equal(0, (int)start["Event_ID"]);
        Assert.Equal("Android", (string)start["Platform"]);
        Assert.Equal("1", (string)start["Game_ID"]);

        // Opening the store from the coins bar must report Triggered_By Buy Coins; the trailing
        // wait gives the game start a second to be reported.
        Play.Run("call BuyCoinsBar.OnBuyButtonPressed", "call StorePopup.Close", "call GameScene.OnClickPlay", "wait 1");
        var popup = sink.Wait("Popup_Opened").Single();
        Assert.Equal("Store", (string)popup["Popup_Type"]);
        Assert.Equal("Buy Coins", (string)popup["Triggered_By"]);
        var game = sink.Wait("Game Start").Single();
        Assert.Equal(500, (int)game["Coins_Balance"]);
        Assert.Equal(4, (int)game["Energy_Balance"]);
        Assert.Equal(5, (int)game["Max_Energy"]);
        Assert.Equal(1, (int)game["User_Level"]);
        Assert.Equal(1, (int)game["Session_ID"]);
        // Event_ID keeps counting within a session, so the later Game Start has a higher number
        // than Popup_Opened.
        Assert.True((int)game["Event_ID"] > (int)popup["Event_ID"]);
        Assert.StartsWith("FakeAppsFlyerId:", (string)game["AppsFlyer_ID"]);
        Play.Run("pause");
        // Pausing ends the session, and its Session_End carries a Session_Length field.
        Assert.True(sink.Wait("Session_End").Single().Value<JObject>().ContainsKey("Session_Length"));
        Play.Run("resume", "quit");

        // Relaunching from the saved prefs must start session 2; the sink still holds the first
        // run's Session_Start, hence waiting for two.
        Play.Start(File.ReadAllText(prefs), "--analytics", sink.Url);
        Assert.Contains(sink.Wait("Session_Start", 2), e => (int)e["Session_ID"] == 2);
        Play.Run("quit");
    }

    [Fact]
    public void APauseOf120SecondsOrMoreStartsTheNextSession()
    {
        using var sink = new Sink();
        Play.Start("{\"SessionNumber\": 4}", "--analytics", sink.Url);
        Assert.Equal(5, (int)sink.Wait("Session_Start").Single()["Session_ID"]);
        // A pause and an immediate resume stay within session 5, so no new Session_Start is
        // expected yet.
        Play.Run("pause", "resume", "pause");
        // Time away: the saved session end moves two minutes back, as if the player had left.
        typeof(AnalyticsManager).GetField("_sessionEndDate", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, DateTime.Now.AddSeconds(-AnalyticsManager.MaxSecondsSessionPause));
        // With the pause now counted as two minutes or more, this resume opens session 6; the next
        // quick pause and resume stay in it.
        Play.Run("resume", "pause", "resume");
        var starts = sink.Wait("Session_Start", 2);
        // Half a second more lets any extra Session_Start arrive, so the next check proves there
        // are exactly two.
        Engine.Advance(0.5f);
        Assert.Equal(new[] { 5, 6 }, sink.Named("Session_Start").Select(e => (int)e["Session_ID"]).OrderBy(id => id));
        Assert.Equal(0, (int)starts.Single(e => (int)e["Session_ID"] == 6)["Event_ID"]);
        Assert.Equal(3, sink.Wait("Session_End", 3).Count);
        Play.Run("quit");
    }

    [Fact]
    public void AttributionReachesAnalyticsFromTheChosenProvider()
    {
        using var sink = new Sink();
        // Each case gives the Disabled and Mock flags and the provider type GetAppsFlyerProvider
        // must return for them; disabled wins even when mock is set.
        foreach (var (disabled, mock, provider) in new[]
        {
            (false, false, typeof(AndroidAppsflyerProvider)), (true, true, typeof(DisabledAppsflyerProvider)), (false, true, typeof(MockAppsflyerProvider))
        })
        {
            LibraryTests.Fresh();
            AppsflyerExecuter flyer = null;
            Engine.Build(() =>
            {
                Add<AnalyticsEventSender>("AnalyticsEventSender").Url = sink.Url;
                flyer = Add<AppsflyerExecuter>("AppsflyerExecuter");
                flyer.Disabled = disabled;
                flyer.Mock = mock;
            });
            Assert.IsType(provider, flyer.GetAppsFlyerProvider("com.example.dig"));
            var id = flyer.GetAppsFlyerID();
            if (disabled)
            {
                // A disabled provider returns an empty ID, and no attribution is waited for.
                Assert.Equal("", id);
                continue;
            }
            // Attribution is matched by ID, so events from an earlier case in the same sink are
            // not counted.
            var attribution = sink.Wait("Player_Attribution", 1, e => (string)e["AppsFlyer_ID"] == id);
            Assert.NotEmpty(attribution);
            Assert.All(attribution, e => Assert.Contains("\"af_status\"", (string)e["Raw_Data"]));
            Assert.Equal(mock, id.StartsWith("FakeAppsFlyerId:"));
        }
    }

    [Fact]
    public void NotificationsScheduleOnlyTheFutureFindTextsAndReportClicks()
    {
        LibraryTests.Fresh();
        var device = UTNotifications.Manager.Instance;
        // The device schedule is emptied first, so the single scheduled notification below is the
        // one made here.
        device.CancelAllNotifications();
        NotificationManager.ScheduleNotification(new NotificationData(TimeSpan.FromHours(2), "Eggs", "Ready", 7) { ImageUrl = "http://x/egg.png" });
        // A trigger time already past is not scheduled, leaving only id 7.
        NotificationManager.ScheduleNotification(new NotificationData(DateTime.Now.AddSeconds(-1), "Late", "Gone", 8));
        var scheduled = device.Scheduled.Single();
        Assert.Equal(7, scheduled.Id);
        // Two hours from scheduling, read a moment later, so between 119 minutes and two hours
        // from now.
        Assert.InRange(scheduled.TriggerAt, DateTime.Now.AddMinutes(119), DateTime.Now.AddHours(2));
        Assert.Equal("http://x/egg.png", scheduled.UserData["image_url"]);

        Assert.Equal("Full Energy!", NotificationManager.GetNotificationText(NotificationManager.NotificationTextKey.EnergyFull).Title);
        Assert.Null(NotificationManager.GetNotificationText(NotificationManager.NotificationTextKey.Return2));

        var opened = (0, "");
        Action<int, string> onOpened = (id, text) => opened = (id, text);
        NotificationManager.OpenedViaNotification += onOpened;
        // A click on notification 7 raises OpenedViaNotification with its id and the second text
        // it was made with.
        device.Click(7);
        NotificationManager.OpenedViaNotification -= onOpened;
        Assert.Equal((7, "Ready"), opened);
    }

    [Fact]
    public void SoomlaStartsThroughTheBridgeAndKeepsConfigAndTags()
    {
        // Bridge calls are printed to the console, so output is captured and restored even if
        // startup throws.
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try
        {
            Play.Start();
            SoomlaTraceback.AddTags(new List<string> { "vip", "dino" });
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("SoomlaTraceback CallStatic initialize(null, soomla-app-key, null, false, false, true, true, true)", output.ToString());
        Assert.Contains("SoomlaTraceback CallStatic addTags([\"vip\",\"dino\"])", output.ToString());

        SoomlaTracebackEditorScript.SetConfigValue("Traceback", "AppKey", "k1");
        // Config values live in PlayerPrefs under Soomla.Traceback, the group and the key joined
        // by dots, and are mirrored in TracebackSettings.
        Assert.Equal("k1", PlayerPrefs.GetString("Soomla.Traceback.Traceback.AppKey"));
        Assert.Equal("k1", SoomlaTracebackEditorScript.Instance.TracebackSettings["Soomla.Traceback.Traceback.AppKey"]);
        PlayerPrefs.SetString("Soomla.Traceback.Traceback.UserId", "u9");
        // A value written straight to PlayerPrefs is seen by GetConfigValue and by the settings
        // dictionary.
        Assert.Equal("u9", SoomlaTracebackEditorScript.GetConfigValue("Traceback", "UserId"));
        Assert.Equal("u9", SoomlaTracebackEditorScript.Instance.TracebackSettings["Soomla.Traceback.Traceback.UserId"]);
        Assert.Null(SoomlaTracebackEditorScript.GetConfigValue("Traceback", "Missing"));
        // Assigning the pairs replaces the stored ones.
        var settings = SoomlaTracebackEditorScript.Instance.TracebackSettings;
        var pairs = typeof(ObjectDictionary).GetProperty("KeyValuePairs", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        var count = settings.values.Count;
        pairs.SetValue(settings, pairs.GetValue(settings));
        Assert.Equal(count, settings.values.Count);
        Play.Run("quit");
    }
}
