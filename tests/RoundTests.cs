using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RoundTests
{
    const string Played = "{\"Tutorial\": 1, \"GameDone\": 1}";
    const string Move = "wait 0.5";
    static readonly string[] Base = Enumerable.Range(0, 8).Select(i => i % 2 == 0 ? "bybybyby" : "ybybybyb").ToArray();

    // Lays a crafted board (rows top first, ending on the bottom row) over the round's own, with
    // tiles from the scene's pools: colour letters as in `show`, C a bronze chest, E a common egg,
    // X a bomb.
    static void Board(params string[] rows)
    {
        var scene = Object.FindObjectOfType<GameScene>();
        foreach (var old in scene.Grid.OfType<Tile>().Distinct().ToList())
        {
            old.ReturnToPool();
        }
        Array.Clear(scene.Grid, 0, scene.Grid.Length);
        var place = typeof(GameScene).GetMethod("GetPositionTileByCoordinate", BindingFlags.Instance | BindingFlags.NonPublic);
        for (var r = 0; r < rows.Length; r++)
        {
            for (var c = 0; c < GameScene.Size.x; c++)
            {
                var y = GameScene.Size.y - rows.Length + r;
                var letter = rows[r][c];
                if (letter == '.' || scene.Grid[y, c] != null)
                {
                    continue;
                }
                var tile = letter == 'C' ? scene.GetCollectTile(ChestType.Bronze)
                    : letter == 'E' ? scene.GetCollectTile(EggType.Common)
                    : letter == 'X' ? scene.GetBoosterTile(BoosterType.Bomb)
                    : scene.GetColorTile((TileType)"byrogpu".IndexOf(letter));
                tile.Coordinate = new Vector2Int(c, y);
                tile.Move((Vector2)place.Invoke(scene, new object[] { tile.Coordinate }), 0);
                for (var i = 0; i < tile.Size.y; i++)
                {
                    scene.Grid[y + i, c] = tile;
                }
            }
        }
    }

    static string[] Crafted(params string[] top)
    {
        return top.Concat(Base).ToArray();
    }

    static string[] Rows(string shown)
    {
        return shown.Split('\n').SkipWhile(l => l != "BOARD").Skip(1).Take(GameScene.Size.y).ToArray();
    }

    static int Count(string shown, char letter)
    {
        return Rows(shown).Sum(row => row.Count(c => c == letter));
    }

    static string Text(string shown, string name)
    {
        return shown.Split('\n').Last(l => l.StartsWith("TEXT " + name + ": ")).Substring(name.Length + 7);
    }

    static string Tap(int from, int to)
    {
        return Play.Run("tap " + from, Move, "tap " + to, "wait 2", "show");
    }

    [Fact]
    public void PlaySpendsEnergyRaisesBoardAndMovesCountDown()
    {
        Play.Start("{\"Tutorial\": 1}");
        var shown = Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1", "show");
        Assert.Contains("STATE Play", shown);
        Assert.Equal(15, Rows(shown).Count(row => row == "........"));
        Assert.True(Rows(shown).Skip(15).All(row => !row.Contains('.')));
        Assert.Equal("20", Text(shown, "_movesText"));
        Assert.Contains("Energy = {\"Energy\":4", Play.Run("prefs"));

        // Lifting from the top row leaves a gap in the bottom rows: a row is pushed, for depth
        // and coins.
        var played = Tap(0, 1);
        Assert.NotEqual(Rows(shown), Rows(played));
        Assert.Equal("19", Text(played, "_movesText"));
        Assert.NotEqual("0m", Text(played, "_depthText"));
        Assert.True(int.Parse(Text(played, "_numCoinsText")) > 500);
        Assert.DoesNotContain("EXCEPTION", played);

        Play.Start("{\"Tutorial\": 1, \"Level\": 3}");
        var headStart = Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1", "show");
        Assert.Contains("STATE HeadStart", headStart);
        Assert.Contains("TEXT _texts3: Head Start!", headStart);
        Assert.Equal("8m", Text(Play.Run("wait 3", "show"), "_depthText"));
    }

    [Fact]
    public void LiftedChestPaysOnCollectAndBombClearsItsBlast()
    {
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        Board(new[] { "....X...", "C...X...", "ybybyuuu", "bybybuuu" }.Concat(Base.Skip(2)).ToArray());
        var chest = Play.Run("tap 0", "wait 1", "show");
        Assert.Contains("POPUP ChestPopup", chest);
        Assert.Equal(0, Count(chest, 'C'));
        var coins = int.Parse(Text(chest, "_coinText"));
        Assert.InRange(coins, 20, 49);
        var collected = Play.Run("click Collect", "wait 1", "show");
        Assert.Equal((500 + coins).ToString(), Text(collected, "_numCoinsText"));
        Assert.Equal("20", Text(collected, "_movesText"));

        // The bomb, two cells tall, dropped on column 6 clears columns 5 to 7 from the row above
        // it to the row below it: the top row of u, not the next.
        var blast = Tap(4, 6);
        Assert.Equal(0, Count(blast, 'X'));
        Assert.Equal(3, Count(blast, 'u'));
        Assert.DoesNotContain("EXCEPTION", blast);

        // With no economy entry for its type, a chest keeps its own coin range.
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        Config.Instance.gameSettings.ChestEconomy.Clear();
        Board(Crafted("C......."));
        var own = Object.FindObjectOfType<Chest>();
        own.CoinsMin = 60;
        own.CoinsMax = 61;
        Assert.Equal("60", Text(Play.Run("tap 0", "wait 1", "show"), "_coinText"));
    }

    [Fact]
    public void EggBesideAPopWaitsForTheSlotClearedForItOrIsDropped()
    {
        Play.Start(Play.Prefs(5, DateTime.Now.AddMinutes(10), ("Coins", 5000), ("Level", 2),
            ("Incubator_0", new Hatch(3000, 7, 0, false, DateTime.Now)), ("Incubator_1", new Hatch(25, 1, 1, false, DateTime.Now)),
            ("Incubator_2", new Hatch(800, 5, 2, false, DateTime.Now))));
        Play.Run("call GameScene.OnClickPlay", "wait 1");
        Board(Crafted("E.......", "ooo....o"));
        Assert.Contains("POPUP SlotPopup", Tap(7, 3));
        // A slot cleared by a speed-up takes the egg: the turn goes on once it has landed.
        Play.Run("click _speedUpButton", "wait 1", "call OpenEggPopup.OnClickStick", "wait 0.7");
        Assert.Contains("STATE Busy", Play.Run("show"));
        Assert.Contains("STATE Play", Play.Run("wait 1.5", "show"));

        // A dropped egg is reported once, as dropped.
        Board(Crafted("E.......", "ooo....o"));
        Assert.Contains("POPUP SlotPopup", Tap(7, 3));
        Assert.Single(Regex.Matches(LobbyTests.Printed("click _dropButton", "wait 3"), "SendEggCollected"));
    }

    [Fact]
    public void OutOfMovesContinuesAtRisingPriceThenStoreOrExit()
    {
        Play.Start("{\"Tutorial\": 1, \"GameDone\": 1, \"Init\": 1, \"Coins\": 1000, \"Energy\": \"{\\\"Energy\\\":5,\\\"Date\\\":\\\"2099-01-01T00:00:00\\\"}\"}");
        Play.Run("call GameScene.OnClickPlay", "wait 1");
        Board(Crafted("u......."));
        Assert.Contains("TEXT _texts4: Last Move!", Play.Run("call GameScene.AddMoves -19", "show"));
        var coins = new[] { "900", "700", "300", "300" };
        var prices = new[] { "100", "200", "400", "400" };
        for (var i = 0; i < 4; i++)
        {
            var done = Tap(i % 2, (i + 1) % 2);
            Assert.Contains("STATE Win", done);
            Assert.Contains("POPUP CompletePopup", done);
            Assert.Equal(prices[i], Text(done, "_priceToContinue"));
            var continued = Play.Run("click _continueButton", "wait 1", "show");
            Assert.Equal(coins[i], Text(continued, "_numCoinsText"));
            if (i < 3)
            {
                Assert.Equal("10", Text(continued, "_movesText"));
                Play.Run("call GameScene.AddMoves -9");
            }
            else
            {
                Assert.Contains("POPUP StorePopup", continued);
            }
        }
        var lobby = Play.Run("click OnClickExit", "wait 0.1", "click OnClickExit", "wait 1", "show");
        Assert.Contains("STATE Start", lobby);
        Assert.DoesNotContain("POPUP", lobby);
        Assert.Equal(GameScene.Size.y, Rows(lobby).Count(row => row == "........"));
        Assert.Contains("GameDone = 2", Play.Run("prefs"));
    }

    [Fact]
    public void OverTheLineRemovesLinesForRisingPriceOrVideoOrExits()
    {
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        var tall = Enumerable.Range(0, 14).Select(i => "......." + "ro"[i % 2]).Concat(Base).ToArray();
        Board(tall);
        var failed = Tap(0, 1);
        Assert.Contains("STATE Fail", failed);
        Assert.Contains("POPUP FailedPopup", failed);
        Assert.Equal("100", Text(failed, "_goldText"));
        var removed = Play.Run("click _buyRemoveButton", "wait 2", "show");
        Assert.Contains("STATE Play", removed);
        Assert.Equal(int.Parse(Text(failed, "_numCoinsText")) - 100, int.Parse(Text(removed, "_numCoinsText")));
        Assert.True(Rows(removed).Take(3).All(row => row == "........"));
        Assert.Equal(".......o", Rows(removed)[3]);

        Board(tall);
        failed = Tap(0, 1);
        Assert.Equal("200", Text(failed, "_goldText"));
        var rewarded = Play.Run("click _rewardButton", "wait 2", "show");
        Assert.True(Rows(rewarded).Take(5).All(row => row == "........"));
        Assert.Equal(int.Parse(Text(failed, "_movesText")) + 1, int.Parse(Text(rewarded, "_movesText")));

        Board(tall);
        failed = Tap(0, 1);
        Assert.Equal("300", Text(failed, "_goldText"));
        var lobby = Play.Run("click _exitButton", "wait 1", "show");
        Assert.Contains("STATE Start", lobby);
        Assert.DoesNotContain("POPUP", lobby);
    }

    [Fact]
    public void PullTakesTheTopRunAndDropLandsOnTheColumn()
    {
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        var tall = Enumerable.Range(0, 8).Select(i => "......." + "ou"[i % 2]);
        Board(tall.Concat(Crafted("r......o", "r...o..u", "r.g.C..o")).ToArray());
        var lifted = Play.Run("tap 0", Move, "show");
        Assert.All(Rows(lifted).Skip(12).Take(3), row => Assert.Equal('.', row[0]));
        // Three held tiles need four free rows: column 7 is full, the drop is refused.
        var refused = Play.Run("tap 7", "wait 1", "show");
        Assert.Equal(Rows(lifted), Rows(refused));
        Assert.Equal("20", Text(refused, "_movesText"));
        var dropped = Play.Run("tap 2", "wait 1", "show");
        Assert.Equal(new[] { "..r....u", "..r....o", "..r.o..u", "..g.C..o", Base[0] }, Rows(dropped).Skip(11).Take(5));
        Assert.Equal("19", Text(dropped, "_movesText"));
        // A chest under a colour stays; only the colour is lifted.
        var chestStays = Tap(4, 5);
        Assert.Equal(new[] { "..r....u", "..g.Co.o" }, Rows(chestStays).Skip(13).Take(2));
        Assert.DoesNotContain("POPUP", chestStays);
    }

    [Fact]
    public void FourOrMoreInPlayableRowsPopForCoinsAndTilesAboveFall()
    {
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        Board(Crafted(".u......", "oo....oo"));
        // The tile below a cell is the nearest one down its column.
        var scene = Object.FindObjectOfType<GameScene>();
        Assert.Same(scene.Grid[13, 1], scene.GetBottomNeighbor(1, 2));
        Assert.Same(scene.Grid[14, 0], scene.GetBottomNeighbor(0, 2));
        var three = Tap(7, 2);
        Assert.Equal(4, Count(three, 'o'));
        Assert.Equal("500", Text(three, "_numCoinsText"));
        var four = Tap(6, 3);
        Assert.Equal(0, Count(four, 'o'));
        Assert.Equal(".u......", Rows(four)[14]);
        Assert.Equal("520", Text(four, "_numCoinsText"));

        // The fourth p lies in the bottom rows, which never count.
        var bottom = Base.Select((row, i) => i < 3 ? row.Remove(5, 1).Insert(5, ".") : i < 6 ? row.Remove(5, 1).Insert(5, "p") : row);
        Board(new[] { "p......." }.Concat(bottom).ToArray());
        Assert.Equal(4, Count(Tap(0, 5), 'p'));

        // The store opened and closed while the pops run leaves the board locked until they end:
        // here the egg beside the group is still on its way to a slot.
        Board(Crafted("E.......", "ooo....o"));
        Play.Run("tap 7", Move, "tap 3", Move, "call BuyCoinsBar.OnBuyButtonPressed", "call StorePopup.Close", "wait 0.9");
        Assert.Contains("STATE Busy", Play.Run("show"));
        Assert.Contains("STATE Play", Play.Run("wait 2", "show"));
    }

    [Fact]
    public void RowPushedEveryFiveMovesAndComboClearsTheTopInsteadOfFailing()
    {
        Play.Start(Played);
        Play.Run("click Close", "call GameScene.OnClickPlay", "wait 1");
        Board(Crafted("u......."));
        for (var i = 0; i < 4; i++)
        {
            Assert.Equal(i % 2 == 0 ? ".u......" : "u.......", Rows(Tap(i % 2, (i + 1) % 2))[14]);
        }
        Assert.Equal(".u......", Rows(Tap(0, 1))[13]);

        // The o group pops, the p above falls into a second group: combo 2. Its push brings
        // column 7 to the top, and the top four rows are cleared instead.
        var tall = Enumerable.Range(0, 12).Select(i => "......." + "ru"[i % 2]);
        Board(tall.Concat(new[] { "pp.....r", "ooo.o..u", "ppbybyby" }).Concat(Base.Skip(1)).ToArray());
        var combo = Tap(4, 3);
        Assert.Contains("STATE Play", combo);
        Assert.DoesNotContain("POPUP", combo);
        Assert.Equal(0, Count(combo, 'o') + Count(combo, 'p'));
        Assert.True(Rows(combo).Take(4).All(row => row == "........"));
        Assert.Equal('r', Rows(combo)[4][7]);

        // A round that ends on a pop, four moves after its push, leaves no combo and no count
        // to the next round: its first pop pays at no combo and pushes no row.
        Board(Crafted("oo..u.oo"));
        Tap(7, 2);
        Tap(4, 5);
        var left = int.Parse(Text(Tap(5, 4), "_movesText"));
        Play.Run("call GameScene.AddMoves " + (1 - left));
        Assert.Contains("POPUP CompletePopup", Tap(6, 3));
        Play.Run("call CompletePopup.OnClickExit", "wait 1", "call GameScene.OnClickPlay", "wait 1");
        Board(Crafted(".u......", "ooo...o."));
        var coins = int.Parse(Text(Play.Run("show"), "_numCoinsText"));
        var next = Tap(6, 3);
        Assert.Equal(coins + 20, int.Parse(Text(next, "_numCoinsText")));
        Assert.Equal(".u......", Rows(next)[14]);
    }
}
