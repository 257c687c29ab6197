/*
 * Out-of-energy popup plus the record that limits energy videos. The popup subscribes to energy
 * and coin changes in Start and unsubscribes in OnDestroy. Each energy update recomputes the
 * shortfall against the amount passed to Set, and the popup closes once the player has enough. A
 * rewarded video grants one energy and counts toward a cap of three per window. The count is saved
 * as JSON in prefs, with the window ending 24 hours after the first video. A polling loop ties the
 * video button to video availability and the cap.
 */
using System;
using System.Collections;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Saved count of energy videos watched, plus the time at which that count expires; the whole
/// object is serialized under the EnergyRv pref key.
/// </summary>
[JsonObject]
public class EnergyRvData
{
    [JsonProperty]
    public int WatchedRv = 0;

    [JsonProperty]
    public DateTime Date = new DateTime();
}

public class OutOfEnergyPopup : Popup
{
    public System.Action<bool> Exit;

    [SerializeField]
    private Button _rvButton;

    [SerializeField]
    private Button _payButton;

    [SerializeField]
    private Button _getMoreButton;

    /// <summary>
    /// Inclusive energy range within which CheckRewardVideoButton may turn on the video button; the
    /// defaults are 1 to 4.
    /// </summary>
    [SerializeField]
    private int _minEnergyForRv = 1;

    [SerializeField]
    private int _maxEnergyForRv = 4;

    [SerializeField]
    private int _enableRvUntilXContinue;

    [SerializeField]
    private EnergyUi _ui;

    [SerializeField]
    private Text _coinsText;

    [SerializeField]
    private Text _energyText;

    private int _requiredEnergy;

    private int _coinsToPay;

    private int _coins;

    private int _leftEnergy;

    private int _counterContinue;

    private EnergyRvData _rvData;
    private bool _rvBlocked;

    protected override void Start()
    {
        _rvButton.onClick.AddListener(OnClickWatchRv);
        _getMoreButton.onClick.AddListener(OnClickGetMore);
        _coins = PlayerPrefs.GetInt("Coins");
        Config.Instance.energySystem.SubscribeEnergy(OnEnergyChanged);
        Config.Instance.coinsSystem.Subscribe(OnCoinsChanged);
        AnalyticsManager.SendPopupOpenedEvent("Play Button", "Out of Energy");
        Load();
        StartCoroutine(CheckRvAvailable());
    }

    public void Load()
    {
        if (_rvData == null)
        {
            string data = PlayerPrefs.GetString("EnergyRv");
            if (!string.IsNullOrEmpty(data))
            {
                _rvData = JsonConvert.DeserializeObject<EnergyRvData>(data);
                // Date holds the expiry time, not the watch time. Once the current time reaches
                // it, the cap lifts and the next video starts a fresh record.
                if (DateTime.Now >= _rvData.Date)
                {
                    PlayerPrefs.SetString("EnergyRv", null);
                    _rvBlocked = false;
                    _rvData = null;
                }
            }
        }
    }

    private void OnCoinsChanged(int coins)
    {
        _coins = coins;
    }

    private void OnEnergyChanged(TimeSpan time, int numberEnergy)
    {
        Debug.Log("OutOfEnergyPopup OnEnergyChanged " + numberEnergy);
        // The shortfall never goes negative: needing 5 with 3 held gives 2, while 6 held gives 0.
        _leftEnergy = CalculateEnergyRequired(numberEnergy);
        _coinsText.text = _coinsToPay.ToString("n0");
        _energyText.text = numberEnergy.ToString();
        CheckRewardVideoButton();
        // Energy gained from any source, including refills, videos or purchases, can meet the
        // requirement, and that closes the popup automatically.
        if (numberEnergy >= _requiredEnergy)
        {
            OnClickExit();
        }
    }

    private void CheckCoinsToContinue()
    {
        if (_coins >= _coinsToPay)
        {
            _payButton.gameObject.SetActive(true);
            _getMoreButton.gameObject.SetActive(false);
        }
        else
        {
            _payButton.gameObject.SetActive(false);
            _getMoreButton.gameObject.SetActive(true);
        }
    }

    private int CalculateEnergyRequired(int energy)
    {
        int num =  0;
        if (_requiredEnergy > energy)
        {
            num = _requiredEnergy - energy;
        }

        return num;
    }

    private void OnClickWatchRv()
    {
        AnalyticsManager.SetLastRVTrigger("Out Of Energy");
        IronSourceManager.instance.ShowRV(WatchRewardedVideo, "DefaultRewardedVideo");
    }

    private void WatchRewardedVideo(bool result)
    {
        if (result)
        {
            Config.Instance.energySystem.AddEnergy(1);
            if (_rvData == null)
            {
                EnergyRvData data = new EnergyRvData();
                data.WatchedRv++;
                // First video of a window: the count becomes 1 and the window ends 24 hours from
                // now. Later videos only raise the count and keep that end time.
                data.Date = DateTime.Now.AddHours(24);
                _rvData = data;
                PlayerPrefs.SetString("EnergyRv", JsonConvert.SerializeObject(data));
            }
            else
            {
                _rvData.WatchedRv++;
                PlayerPrefs.SetString("EnergyRv", JsonConvert.SerializeObject(_rvData));
            }
            // The third video within the window blocks further videos until the stored date
            // passes.
            _rvBlocked = _rvData.WatchedRv >= 3;
            AnalyticsManager.SendEnergyUpdate(1, "RV");
        }
    }

    /// <summary>
    /// Set calls Load again in case it runs before Start has loaded the record. A stored count of
    /// three or more hides the video button at once.
    /// </summary>
    public void Set(BaseScene baseScene, int energyRequired, int counterContinue)
    {
        _ui.Set(baseScene);
        _requiredEnergy = energyRequired;
        _counterContinue = counterContinue;
        CheckRewardVideoButton();
        if (_rvData == null)
        {
            Load();
        }
        if (_rvData != null)
        {
            if (_rvData.WatchedRv >= 3)
            {
                _rvButton.gameObject.SetActive(false);
                _rvBlocked = true;
            }
            else
            {
                _rvButton.gameObject.SetActive(true);
            }
        }
    }

    private void CheckRewardVideoButton()
    {
        // Config.Instance uses Unity's object truth test, so a destroyed or missing config skips
        // the check. This method can only turn the button on, never off.
        if (_counterContinue <= _enableRvUntilXContinue
            && !_rvBlocked
            && Config.Instance
            && Config.Instance.energySystem.Energy.Energy >= _minEnergyForRv
            && Config.Instance.energySystem.Energy.Energy <= _maxEnergyForRv
           )
        {
            _rvButton.gameObject.SetActive(true);
        }
    }

    public void OnClickPayForEnergy()
    {
        Config.Instance.coinsSystem.SpendCoins(_coinsToPay);
        Config.Instance.energySystem.AddEnergy(_leftEnergy);
        Close();
    }

    public void OnClickGetMore()
    {
        parentScene.OpenPopup<StorePopup>("Popups/StorePopup", (popup) => { popup.Set("OutOfEnergy"); });
    }

    public void OnClickExit()
    {
        Close();
    }

    private void OnDestroy()
    {
        Config.Instance.energySystem.UnSubscribeEnergy(OnEnergyChanged);
        Config.Instance.coinsSystem.Unsubscribe(OnCoinsChanged);
    }

    private IEnumerator CheckRvAvailable(float checkEvery = 0.5f)
    {
        while (true)
        {
            _rvButton.gameObject.SetActive(IronSourceManager.IsRVAvailable && !_rvBlocked);
            yield return new WaitForSeconds(checkEvery);
        }
    }
}
