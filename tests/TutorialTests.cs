using System.Linq;
using Xunit;

public class TutorialTests
{
    static string Board(string show) => string.Join("\n", show.Split('\n').Where(l => l.Length == 8 && l != "........"));

    [Fact]
    public void FirstPlayFollowsTheScriptedStepsAndEndsWithThePref()
    {
        Play.Start();
        Play.Run("call PPPopup.Close", "call GameScene.OnClickPlay", "wait 1");
        Assert.StartsWith("gypbobru\noygbpbgy\n", Board(Play.Run("show")));
        Assert.EndsWith("CguEbogy", Board(Play.Run("show")));

        // Blue pair of column 3 onto the blue pair of column 5: the first group of four.
        Play.Run("tap 3", "wait 0.5", "tap 5", "wait 1");
        var firstPop = Play.Run("show");
        Assert.Contains("TEXT _texts5: Match 4!", firstPop);
        Assert.Contains("gyp.o.ru\noyg.p.gy", Board(firstPop));
        Play.Run("wait 1");

        // Two more moves pop the reds over the egg, which goes to a slot free to hatch.
        Play.Run("tap 3", "wait 0.5", "tap 1", "wait 2", "tap 6", "wait 0.5", "tap 3", "wait 4");
        Assert.Contains("TEXT _payText: FREE", Play.Run("show"));
        // Hatched at once, but the ready egg waits for its step after the round.
        Play.Run("call _items0.OnClickPay", "wait 1", "call _items0.OnClickReady");
        Assert.DoesNotContain("POPUP", Play.Run("show"));

        // The free step: play out the moves, exit, open the ready egg.
        for (var i = 0; i < 9; i++)
        {
            Play.Run("tap 0", "wait 0.5", "tap 7", "wait 1", "tap 7", "wait 0.5", "tap 0", "wait 1");
        }
        Assert.Contains("POPUP CompletePopup", Play.Run("show"));
        Assert.DoesNotContain("Tutorial", Play.Run("prefs"));
        var printed = LobbyTests.Printed("call CompletePopup.OnClickExit", "wait 2", "call _items0.OnClickReady", "wait 1");
        Assert.Contains("SendTutorialEnd", printed);
        Assert.Contains("POPUP OpenEggPopup", Play.Run("show"));
        Assert.Contains("Tutorial = 1", Play.Run("prefs"));

        Play.Run("call OpenEggPopup.OnClickStick", "wait 2", "call LevelUpPopup.OnClickClose", "wait 1", "call GameScene.OnClickPlay", "wait 1");
        Assert.DoesNotContain("gypbobru", Play.Run("show"));
    }

    [Fact]
    public void StepsGateColumnsAndButtons()
    {
        Play.Start();
        Play.Run("call PPPopup.Close");
        // Only the play button step is open: settings and store stay shut.
        Play.Run("call GameScene.OnClickOpenSettings", "click BuyCoins", "click BuyEnergy");
        Assert.DoesNotContain("POPUP", Play.Run("show"));

        Play.Run("call GameScene.OnClickPlay", "wait 1");
        var before = Board(Play.Run("show"));
        Play.Run("tap 0", "wait 0.5", "tap 4", "wait 0.5");
        Assert.Equal(before, Board(Play.Run("show")));
        Play.Run("tap 3", "wait 0.5", "tap 0", "wait 0.5");
        Assert.Contains("gyp.obru\noyg.pbgy", Board(Play.Run("show")));
    }
}
