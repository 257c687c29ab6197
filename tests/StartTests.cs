using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsLobbyAndPrivacyPopupAndLaterLaunchKeepsProgress()
    {
        var prefs = Play.Start();
        var first = Play.Run("show");
        Assert.Contains("SCENE Game STATE Start", first);
        Assert.Contains("TEXT _energyText: 5/5", first);
        Assert.Contains("TEXT _numCoinsText: 500", first);
        Assert.Contains("POPUP PPPopup", first);
        Play.Run("quit");

        Play.Start(File.ReadAllText(prefs));
        var second = Play.Run("show");
        Assert.DoesNotContain("POPUP PPPopup", second);
        Assert.Contains("TEXT _numCoinsText: 500", second);
    }
}
