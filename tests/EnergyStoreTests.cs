using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class EnergyStoreTests
{
    // A player past the tutorial with this energy, next refill due at refill, and coins.
    static string Prefs(int energy, DateTime refill, int coins = 500, string energyRv = null)
    {
        var prefs = new Dictionary<string, object>
        {
            ["Init"] = 1, ["Tutorial"] = 1, ["Level"] = 1, ["Coins"] = coins,
            ["Energy"] = JsonConvert.SerializeObject(new EnergySettings(energy, refill))
        };
        if (energyRv != null)
        {
            prefs["EnergyRv"] = energyRv;
        }
        return JsonConvert.SerializeObject(prefs);
    }

    // A loopback sink for the analytics sender: the events it receives, decoded.
    static List<string> Analytics(out string url)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        var events = new List<string>();
        Task.Run(() =>
        {
            while (true)
            {
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    var text = Encoding.UTF8.GetString(Convert.FromBase64String(reader.ReadToEnd()));
                    lock (events)
                    {
                        events.Add(text);
                    }
                }
                context.Response.Close();
            }
        });
        return events;
    }

    static bool Received(List<string> events, params string[] parts)
    {
        return SpinWait.SpinUntil(() =>
        {
            lock (events)
            {
                return events.Any(e => parts.All(e.Contains));
            }
        }, 3000);
    }

    static Button[] StoreButtons()
    {
        return UnityEngine.Object.FindObjectsOfType<IapButton>().Select(b => b.GetComponent<Button>()).ToArray();
    }

    [Fact]
    public void OutOfEnergyPopupPaysForEnergyAndGetsMoreFromStore()
    {
        Play.Start(Prefs(0, DateTime.Now.AddMinutes(5)));
        var shown = Play.Run("call GameScene.OnClickPlay", "wait 1", "show");
        Assert.Contains("POPUP OutOfEnergyPopup", shown);
        Assert.Contains("SCENE Game STATE Start", shown);
        Assert.Contains("TEXT _timerText: More In 04:5", shown);
        shown = Play.Run("click _getMoreButton", "wait 1", "show");
        Assert.Contains("POPUP StorePopup", shown);
        shown = Play.Run("call StorePopup.OnClickExit", "call OutOfEnergyPopup.OnClickPayForEnergy", "wait 1", "show");
        Assert.DoesNotContain("POPUP", shown);
        Assert.Contains("TEXT _energyText: 1/5", shown);
        Assert.Contains("STATE Play", Play.Run("call GameScene.OnClickPlay", "wait 1", "show"));
        Play.Run("quit");
    }

    [Fact]
    public void TimeAwayRegeneratesOneEnergyEachPeriodUpToMax()
    {
        // 1250 s past the due refill at 600 s a period: the due one and two more.
        Play.Start(Prefs(0, DateTime.Now.AddSeconds(-1250)));
        Assert.Contains("TEXT _energyText: 3/5", Play.Run("show"));
        var next = Config.Instance.energySystem.Energy.Date;
        Assert.InRange((next - DateTime.Now).TotalSeconds, 590, 600);
        Play.Run("quit");

        Play.Start(Prefs(4, DateTime.Now.AddSeconds(-1250)));
        Assert.Contains("TEXT _energyText: 5/5", Play.Run("show"));
        Play.Run("quit");
    }

    [Fact]
    public void VideoGivesOneEnergyThreeTimesADay()
    {
        var rv = JsonConvert.SerializeObject(new EnergyRvData { WatchedRv = 2, Date = DateTime.Now.AddHours(1) });
        var file = Play.Start(Prefs(0, DateTime.Now.AddMinutes(5), 500, rv));
        var shown = Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton", "wait 1", "show");
        Assert.DoesNotContain("POPUP OutOfEnergyPopup", shown);
        Assert.Contains("TEXT _energyText: 1/5", shown);
        Assert.Equal(3, JsonConvert.DeserializeObject<EnergyRvData>(PlayerPrefs.GetString("EnergyRv")).WatchedRv);
        Play.Run("quit");

        var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file));
        Play.Start(Prefs(0, DateTime.Now.AddMinutes(5), 500, (string)saved["EnergyRv"]));
        Assert.Contains("No active object _rvButton", Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton"));
        Play.Run("quit");

        rv = JsonConvert.SerializeObject(new EnergyRvData { WatchedRv = 3, Date = DateTime.Now.AddMinutes(-1) });
        Play.Start(Prefs(0, DateTime.Now.AddMinutes(5), 500, rv));
        Assert.Contains("TEXT _energyText: 1/5", Play.Run("call GameScene.OnClickPlay", "wait 1", "click _rvButton", "wait 1", "show"));
        Play.Run("quit");
    }

    [Fact]
    public void StoreOpensFromEachLobbyPlaceShowsPricesAndUnpaidBuyUnlocks()
    {
        var events = Analytics(out var url);
        Play.Start(Prefs(0, DateTime.Now.AddMinutes(5), 0), "--analytics", url);
        var shown = Play.Run("call BuyCoinsBar.OnBuyButtonPressed", "wait 1", "show");
        Assert.Contains("TEXT _price: $1.99", shown);
        Assert.Contains("TEXT _price: $4.99", shown);
        Assert.Contains("TEXT _price: $9.99", shown);
        Play.Run("click _iapButtons0");
        Assert.All(StoreButtons(), b => Assert.False(b.interactable));
        shown = Play.Run("wait 1", "show");
        Assert.All(StoreButtons(), b => Assert.True(b.interactable));
        Assert.Contains("TEXT _numCoinsText: 0", shown);
        Assert.Contains("POPUP StorePopup", shown);
        Assert.True(Received(events, "\"Popup_Type\":\"Store\"", "\"Triggered_By\":\"Buy Coins\""));

        Play.Run("call StorePopup.OnClickExit", "click BuyEnergy", "wait 1", "call StorePopup.OnClickExit");
        Assert.True(Received(events, "\"Popup_Type\":\"Store\"", "\"Triggered_By\":\"Energy Button\""));
        Play.Run("call GameScene.OnClickPlay", "wait 1", "click _getMoreButton", "wait 1");
        Assert.True(Received(events, "\"Popup_Type\":\"Store\"", "\"Triggered_By\":\"OutOfEnergy\""));
        Play.Run("quit");
    }

    [Fact]
    public void PaidPurchaseCreditsCoinsRemovesAdsAndIsReported()
    {
        var events = Analytics(out var url);
        Play.Start(Prefs(5, DateTime.Now.AddMinutes(5), 0), "--analytics", url);
        CodelessIAPStoreListener.TestPaid = true;
        try
        {
            Play.Run("call BuyCoinsBar.OnBuyButtonPressed", "wait 1", "click _iapButtons1", "wait 1");
        }
        finally
        {
            CodelessIAPStoreListener.TestPaid = false;
        }
        Assert.Equal(400000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
        Assert.All(StoreButtons(), b => Assert.True(b.interactable));
        Assert.True(Received(events, "\"Action_Type\":\"Succsess\"", "\"Item_Type\":\"buy_pack5\"", "\"Triggered_By\":\"Buy Coins\""));
        Assert.True(Received(events, "\"User_Token\":\""));
        Play.Run("quit");
    }

    [Fact]
    public void ChestVideoDoublesCoinsButNotForGoldChests()
    {
        var events = Analytics(out var url);
        Play.Start(Prefs(5, DateTime.Now.AddMinutes(5)), "--analytics", url);
        var scene = UnityEngine.Object.FindObjectOfType<GameScene>();
        var collected = 0;
        scene.OpenPopup<ChestPopup>("Popups/ChestPopup", popup =>
        {
            popup.SetPopup(40, ChestType.Silver);
            popup.onClose.AddListener(() => collected = popup.Coins);
        });
        var shown = Play.Run("wait 1", "show");
        Assert.Contains("TEXT _coinText: 40", shown);
        shown = Play.Run("click _rvButton", "wait 1", "show");
        Assert.DoesNotContain("POPUP ChestPopup", shown);
        Assert.Equal(80, collected);
        Assert.True(Received(events, "\"event\":\"RV_Start\"", "\"Ad_Type\":\"Chest\""));
        Assert.True(Received(events, "\"event\":\"RV_Completed\"", "\"Triggered_By\":\"Chest\""));

        scene.OpenPopup<ChestPopup>("Popups/ChestPopup", popup =>
        {
            popup.SetPopup(40, ChestType.Gold);
            popup.onClose.AddListener(() => collected = popup.Coins);
        });
        Assert.Contains("No active object _rvButton", Play.Run("wait 1", "click _rvButton"));
        Play.Run("click Collect", "wait 1");
        Assert.Equal(40, collected);
        Play.Run("quit");
    }
}
