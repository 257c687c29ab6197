/*
 * Drives the game end to end through the Play helpers. Each test starts the host with a prefs JSON
 * and optional arguments, sends text commands such as show, click, call, tap, key and wait, and
 * checks the text those commands return, the prefs the host saved, or objects found in the scene.
 * Printed also captures what the commands write to the console while they run, so links opened and
 * logged exceptions can be checked.
 */
using System;
using System.IO;
using System.Linq;
using Game.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests
{
    // What the commands print on the console (OpenURL, logs, exceptions of the loop).
    internal static string Printed(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Redirects the console so output printed while the commands run lands in the same writer
        // as their returned text.
        Console.SetOut(output);
        try
        {
            output.Write(Play.Run(lines));
        }
        finally
        {
            // Restores the previous console even if a command throws, so later tests print
            // normally.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void FirstLaunchSetsLevelSoundReminderAndPopupAndLaterLaunchKeepsProgress()
    {
        var file = Play.Start();
        var first = Play.Run("show");
        Assert.Contains("SCENE Game STATE Start", first);
        Assert.Contains("TEXT _numCoinsText: 500", first);
        Assert.Contains("POPUP PPPopup", first);
        var prefs = Play.Run("prefs");
        Assert.Contains("Init = 1", prefs);
        Assert.Contains("Level = 1", prefs);
        Assert.Contains("sound_enabled = 1", prefs);
        // The reminder with id 1111 is expected about a day ahead; the 23.9 lower bound absorbs
        // time spent in the test.
        var reminder = UTNotifications.Manager.Instance.Scheduled.Single(n => n.Id == 1111);
        Assert.InRange((reminder.TriggerAt - DateTime.Now).TotalHours, 23.9, 24);

        Play.Run("quit");
        // Restarting from the saved file stands for a later launch, which must not show the
        // first-launch popup again.
        Play.Start(File.ReadAllText(file));
        var later = Play.Run("show");
        Assert.DoesNotContain("POPUP PPPopup", later);
        Assert.Contains("TEXT _numCoinsText: 500", later);
    }

    [Fact]
    public void LobbyShowsEnergyCoinsLevelCollectionAndBestDepthInPlay()
    {
        // Energy 3 with the next refill 90 seconds away; Start then waits 2 seconds before the
        // lobby is read.
        Play.Start(Play.Prefs(3, DateTime.Now.AddSeconds(90), ("Coins", 12345), ("Level", 2), ("Xp", 5), ("Collection", 3), ("Depth", 7)));
        var lobby = Play.Run("show");
        Assert.Contains("TEXT _energyText: 3/5", lobby);
        // Only the prefix is checked, since about 88 seconds remain after the start-up wait and
        // the last digit depends on timing.
        Assert.Contains("TEXT _timerText: More In 01:2", lobby);
        // 12345 coins are shown shortened to one decimal with a K.
        Assert.Contains("TEXT _numCoinsText: 12.3K", lobby);
        Assert.Contains("TEXT _levelText: 2", lobby);
        Assert.Contains("TEXT _progressText: 5/40", lobby);
        Assert.Contains("TEXT _collectionText: 3/10", lobby);
        Play.Run("click _playButton", "wait 1");
        // The best depth of 7 is shown padded to two digits once play has started.
        Assert.Contains("TEXT _bestDepthText: 07", Play.Run("show"));
    }

    [Fact]
    public void PopupsOpenTheirUrlsAndCloseOffTheStack()
    {
        // Prefs without Init, so the first-launch popup opens.
        Play.Start("{\"Tutorial\":1}");
        Assert.Contains("OpenURL https://publisher.example/terms-of-service/", Printed("call PPPopup.OnClickTerms"));
        Play.Run("click OnClickOpenSettings");
        // Popups are listed in the order they were opened, the settings popup after the first one.
        Assert.Contains("POPUP PPPopup\nPOPUP SettingsPopup\n", Play.Run("show"));
        Assert.Contains("OpenURL https://publisher.example/privacy-policy/", Printed("call SettingsPopup.OnClickPolicy"));
        // Closing the older popup leaves the newer one open.
        Play.Run("call PPPopup.Close", "wait 0.1");
        var show = Play.Run("show");
        Assert.DoesNotContain("POPUP PPPopup", show);
        Assert.Contains("POPUP SettingsPopup", show);
        // The dark background stays while any popup remains open.
        Assert.NotNull(GameObject.Find("_darkBackground"));
        Play.Run("call SettingsPopup.Close", "wait 0.1");
        Assert.DoesNotContain("POPUP", Play.Run("show"));
        Assert.Null(GameObject.Find("_darkBackground"));
    }

    [Fact]
    public void DebugModeChangesCoinsRecordsReportsClearsAndResets()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)));
        // Without the debug argument the debug button is inactive, so clicking it reports no
        // active object.
        Assert.Contains("No active object OnClickOpenDebugMode", Play.Run("click OnClickOpenDebugMode"));

        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)), "--debug");
        Play.Run("click OnClickOpenDebugMode", "call DebugModePopup.Add100Coins");
        Assert.Contains("TEXT _numCoinsText: 100K", Play.Run("show"));
        Play.Run("call DebugModePopup.Close", "call GameScene.OnClickPlay", "wait 1", "tap 0", "wait 0.5", "tap 3", "wait 1");
        var report = Uri.UnescapeDataString(Printed("call GameScene.OnClickOpenDebugMode", "call DebugModePopup.ReportBug"));
        // The report is expected to carry the seed and the two taps, column 0 then column 3, in
        // the order they were made.
        Assert.Matches("OpenURL mailto:.*\"Seed\":\\d+.*\"Type\":0,\"Column\":0.*\"Type\":1,\"Column\":3", report);
        // The recorded log keeps each message, not only its type.
        Assert.Matches("\"Log\":\"[^\"]*Log\\\\nSendGameStart", report);

        Play.Run("call DebugModePopup.ClearCache");
        // Clearing the cache leaves no prefs at all.
        Assert.Equal("", Play.Run("prefs"));
        // A popup over play holds the board until it closes.
        Assert.Contains("STATE Busy", Play.Run("show"));
        Play.Run("call DebugModePopup.Close", "wait 1");
        Assert.Contains("STATE Play", Play.Run("show"));
        var reset = Printed("call GameScene.OnClickOpenDebugMode", "call DebugModePopup.OnClickReset", "wait 2");
        Assert.DoesNotContain("EXCEPTION", reset);
        // After the reset the first-launch popup appears again, since the prefs were cleared.
        Assert.Contains("POPUP PPPopup", Play.Run("show"));
    }

    [Fact]
    public void DebugReplayPlaysTheRecording()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)), "--debug");
        // The J key in debug mode replays the recording, which is expected to finish with 19 moves
        // shown.
        Play.Run("key J", "wait 5");
        Assert.Contains("TEXT _movesText: 19", Play.Run("show"));
    }

    [Fact]
    public void SoundsPlayByNameWhenEnabledAndMusicFollowsItsPref()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90), ("sound_enabled", 1), ("music_enabled", 1)));
        var music = Object.FindObjectOfType<BackgroundMusic>().GetComponent<AudioSource>();
        Assert.True(music.isPlaying && !music.mute);
        Play.Run("call GameScene.OnClickPlay", "wait 1", "tap 0", "wait 0.3");
        // With sound enabled, tapping a column plays a clip named Pick.
        Assert.Contains("Pick", Object.FindObjectsOfType<SoundFx>().Select(fx => fx.GetComponent<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip.name));

        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)));
        Assert.True(Object.FindObjectOfType<BackgroundMusic>().GetComponent<AudioSource>().mute);
        Play.Run("call GameScene.OnClickPlay", "wait 1", "tap 0", "wait 0.3");
        // With no sound pref, no sound objects are created at all.
        Assert.Empty(Object.FindObjectsOfType<SoundFx>());
    }

    [Fact]
    public void TransitionFadesToItsColourLoadsAndFadesBack()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)));
        var transition = new GameObject("Fade").AddComponent<SceneTransition>();
        transition.scene = "StartScene";
        transition.PerformTransition();
        Play.Run("wait 0.5");
        var cover = GameObject.Find("Transition").GetComponent<UnityEngine.UI.Image>();
        Assert.Equal(1f, cover.color.a);
        Play.Run("wait 0.1");
        Assert.Contains("SCENE StartScene", Play.Run("show"));
        Play.Run("wait 0.5");
        // A destroyed engine object compares as false, so this checks that the cover is gone once
        // the fade back finishes.
        Assert.False(cover);
    }

    [Fact]
    public void AnimatedButtonHiddenDuringItsPressTakesTheNextTap()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddSeconds(90)));
        var button = new GameObject("Animated").AddComponent<Animator>().gameObject.AddComponent<AnimatedButton>();
        var clicks = 0;
        button.onClick.AddListener(() => clicks++);
        var tap = new UnityEngine.EventSystems.PointerEventData(null);
        Play.Run("wait 0.1");
        // The first tap lands just before the button is hidden and shown again mid-press.
        button.OnPointerClick(tap);
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        button.OnPointerClick(tap);
        Play.Run("wait 0.2");
        // The two taps around the hide and show add up to exactly one click.
        Assert.Equal(1, clicks);
    }
}
