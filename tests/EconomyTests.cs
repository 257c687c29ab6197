/*
 * Pins the coin formulas and the short number format to fixed values: depth 20 gives a 3x
 * multiplier, 6 tiles at 3x give 66, and 14 tiles earn no more than 10.
 */
using Xunit;

public class EconomyTests
{
    [Fact]
    public void MatchCoinsGrowWithTilesAndDepthAndCapAtTen()
    {
        Assert.Equal(3f, Economy.DepthMultiplier(20));
        Assert.Equal(66, Economy.MatchCoinEarning(6, 3f));
        Assert.Equal(Economy.MatchCoinEarning(10, 1f), Economy.MatchCoinEarning(14, 1f));
        Assert.Equal(450, Economy.CoinsDepth(3f));
    }

    [Fact]
    public void ParseNumberShortensWithoutRoundingUp()
    {
        Assert.Equal("999", GameUtils.ParseNumber(999));
        // 9999 shows as 9.99K, cut rather than rounded up to 10K.
        Assert.Equal("9.99K", GameUtils.ParseNumber(9999));
        Assert.Equal("12.3K", GameUtils.ParseNumber(12345));
    }
}
