/*
 * Drives one incubator slot: a holder that may be locked by level, whose egg hatches over time,
 * can be sped up with coins and is then opened through callbacks. SetSticker sets the egg and its
 * Hatch record and starts a once-per-second coroutine that subtracts elapsed real time, shows the
 * remaining time and coin price, and completes the hatch when time runs out. Hatch state is saved
 * as JSON under Incubator_ plus Id with the current time, so time spent away is subtracted on the
 * next restore. Opening the egg goes through the Hatch callback.
 */
using System;
using System.Collections;
using Game.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemIncubator : MonoBehaviour
{
    public int Id;
    [SerializeField] private Button _payButton;
    [SerializeField] private Text _payText;
    /// <summary>
    /// This and _minMinutes are replaced from Config in Start when Config exists.
    /// </summary>
    [SerializeField,Header("Minimum Coins To Unlock")] private int _minCoins = 5;
    [SerializeField] private int _minMinutes = 2;
    /// <summary>
    /// Number of steps in the pay countdown animation.
    /// </summary>
    [SerializeField] private int _speedDivPay = 12;
    [SerializeField] private Button _readyButton;
    [SerializeField] private Text _timeText;
    [SerializeField] private Image _eggImage;
    [SerializeField] private Image _lockImage;
    [SerializeField] private GameObject _itemBg;
    [SerializeField] private GameObject _itemBgReady;
    [SerializeField] private GameObject _shadowEgg;
    [SerializeField] private Animator _itemAnimator;
    [SerializeField] private Sprite _lock;
    public Sticker Sticker;
    private BaseScene _baseScene;
    public bool CompletedHatch = false;
    public bool IsLock = false;
    public int LevelUnlock;
    /// <summary>
    /// Remaining seconds, completion flag and last-update time of the current egg; null when the
    /// slot is empty.
    /// </summary>
    [SerializeField] private Hatch _hatch;
    /// <summary>
    /// Set by the controller to open the egg; the second argument runs after the hatch popup
    /// closes.
    /// </summary>
    public Action<ItemIncubator, UnityAction> Hatch;
    public Action<ItemIncubator> Ready;
    /// <summary>
    /// Makes OnClickPay complete at once instead of running the countdown; set by SpeedUp and
    /// cleared by SetSticker.
    /// </summary>
    public bool _isSpeededUp = false;
    public Action<int> OnSpeedUpChanged;
    private Image _bg;
    /// <summary>
    /// A free egg hatches on pay without spending coins and shows FREE instead of a price.
    /// </summary>
    public bool IsFree;
    /// <summary>
    /// Blocks repeat pay taps while the countdown runs.
    /// </summary>
    private bool _isCountingDown;

    private void Awake()
    {
        CheckLock();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (Config.Instance != null)
        {
            _minCoins = Config.Instance.gameSettings.IncubatorMinCoins;
            _minMinutes = Config.Instance.gameSettings.IncubatorMinMinutes;
        }

        _bg = GetComponent<Image>();
    }

    /// <summary>
    /// A locked slot listens for level changes, and it unlocks at once if a saved Incubator_Unlock_
    /// flag is 1.
    /// </summary>
    private void CheckLock()
    {
        if (IsLock)
        {
            Debug.Log("CheckLock  "  + Id);
            if (Config.Instance)
            {
                Config.Instance.levelSystem.Subscribe(LevelChanged);
            }   
            Debug.Log("CheckLock  2" + Id);
            var isUnlock = PlayerPrefs.GetInt("Incubator_Unlock_" + Id);
            if (isUnlock == 1)
            {
                Debug.Log("CheckLock  Unlocked" + Id);
                IsLock = false;
                _lockImage.gameObject.SetActive(false);
            }
        }
        else
        {
            _lockImage.gameObject.SetActive(false);
        }
    }

    private void LevelChanged(int level, int xp, int levelXp)
    {
        // Unlocks only on reaching exactly LevelUnlock, and persists that so CheckLock unlocks on
        // later runs.
        if (IsLock && level == LevelUnlock)
        {
            Debug.Log("LevelChanged "  + level + "  " + LevelUnlock + " Id = " +Id);
            PlayerPrefs.SetInt("Incubator_Unlock_"+ Id, 1);
            _lockImage.gameObject.SetActive(false);
            IsLock = false;
            DisableItem();
            DisableAll();
        }
    }

    public void DisableAll()
    {
        _eggImage.gameObject.SetActive(false);
        _shadowEgg.gameObject.SetActive(false);
        CompletedHatch = false;
        DisableItem();
        IsFree = false;
        EggReady(false);
    }

    private void EggReady(bool state)
    {
        _itemBg.SetActive(!state);
        _itemBgReady.SetActive(state);
    }
    private void DisableItem()
    {
        _payButton.gameObject.SetActive(false);
        _readyButton.gameObject.SetActive(false);
        EggReady(false);
        _shadowEgg.gameObject.SetActive(false);
        _timeText.text = "";
    }

    
    private void Lock()
    {
        DisableItem();
        _lockImage.gameObject.SetActive(true);
        _eggImage.gameObject.SetActive(false);
    }
    

    /// <summary>
    /// value is negative elapsed time; Seconds is clamped at 0 and saved whenever it lands on a
    /// multiple of 3.
    /// </summary>
    private void ReduceHatchSecond(int value)
    {
        _hatch.Seconds += value;
        if (_hatch.Seconds < 0)
        {
            _hatch.Seconds = 0;
        }
        if (_hatch.Seconds % 3 == 0)
        {
            Save();
        }
    }

    private void UpdateTime(string time)
    {
        _timeText.text = time;
    }
    
    public void SetSticker(Sticker sticker, Hatch hatch)
    {
        // Repeating the current sticker does nothing, so its countdown coroutine is not started
        // twice.
        if (this.Sticker != null && this.Sticker == sticker)
        {
            return;
        }
        this.Sticker = sticker;
        _hatch = hatch;
        _isSpeededUp = false;
        // A locked slot stores the sticker and hatch but shows only the lock.
        if (IsLock)
        {
            Debug.Log("SetSticker Lock   " +  Id);
            Lock();
            return;
        }
        if (sticker != null)
        {
            if (_hatch.IsCompleted)
            {
                CompletedHatch = true;
                UnlockLockItem(true);
                _itemAnimator.Play("Ready");
            }
            else
            {
                UnlockLockItem(false);
                StartCoroutine(UpdateItem());
                _itemAnimator.Play("Hatching");
            }
            _eggImage.gameObject.SetActive(true);
            _eggImage.sprite = this.Sticker.EggSprite;
            return;
        }
       
        DisableAll();
    }

   

    /// <summary>
    /// The loop ends once HatchCompleted sets IsCompleted or the hatch is cleared.
    /// </summary>
    IEnumerator UpdateItem()
    {
        if (_hatch.IsCompleted)
        {
            yield break;
        }

        if (this.Sticker == null)
        {
            yield break;
        }

        Debug.Log("Hatch Date = " + _hatch.Date + "  " + DateTime.Now);
        while (_hatch != null && !_hatch.IsCompleted)
        {
            // Date is the last update time, so tick is minus the elapsed seconds; e.g. 3 seconds
            // after the last update Seconds drops by 3, and a tick of 0 still takes one second
            // off. After a reload this subtracts all time passed since the last save.
            var tick = (int)(_hatch.Date - DateTime.Now).TotalSeconds;
            ReduceHatchSecond(tick == 0 ? -1 : tick);
            _hatch.Date = DateTime.Now;
            UpdateTime(TimeSpan.FromSeconds(_hatch.Seconds).ToString());
            _eggImage.sprite = this.Sticker.EggSprite;
            var coins = CalculateCoinsToUnlock();
            // The price truncates to 0 before time runs out, e.g. cost 40 on a 600 second egg
            // reaches 0 below 15 seconds left, so hatching finishes early.
            if (coins == 0 || _hatch.Seconds <= 0)
            {
                HatchCompleted();
            }
            else
            {
                if (!IsFree)
                {
                    _payText.text = GameUtils.ParseNumber(coins);
                    OnSpeedUpChanged?.Invoke(coins);
                }
                else
                {
                    _payText.text = "FREE";
                    _timeText.text = "";
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Shows the ready button, notifies Ready and saves the completed flag, so a reload restores
    /// the slot as ready.
    /// </summary>
    private void HatchCompleted()
    {
        UnlockLockItem(true);
        _hatch.IsCompleted = true;
        EggReady(true);
        Ready?.Invoke(this);
        _itemAnimator.SetTrigger("IsReady");
        Save();
    }

    private void UnlockLockItem(bool unlock)
    {
        _payButton.gameObject.SetActive(!unlock);
        _readyButton.gameObject.SetActive(unlock);
        EggReady(unlock);
    }


    /// <summary>
    /// The price scales with the share of time left, cost times left over total. For a 600 second
    /// egg with 300 seconds left and SpeedUpCost 40, ratio is 2 and the price 20; with 0 seconds
    /// left the float ratio is infinite and the price 0. An empty slot prices at 100000.
    /// </summary>
    public int CalculateCoinsToUnlock()
    {
        if (Sticker == null || _hatch == null)
        {
            return 100000;
        }
        var totalMinutes = this.Sticker.Seconds / 60f;
        var minutesLeft = this._hatch.Seconds / 60f;
        var ratio = totalMinutes / minutesLeft;
        return (int)(this.Sticker.SpeedUpCost / ratio);
    }

    public bool IsEmpty()
    {
        if (Sticker == null && !IsLock)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stamps the current time before writing, and UpdateItem later measures elapsed time from it;
    /// nothing is written during the tutorial or when the slot has no hatch.
    /// </summary>
    public void Save()
    {
        if (_hatch != null)
        {
            if (TutorialManager.Instance == null || !TutorialManager.Instance.IsTutorialOn)
            {
                _hatch.Date = DateTime.Now;
                PlayerPrefs.SetString("Incubator_" + Id, JsonConvert.SerializeObject(_hatch));
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// With enough coins or a free egg it finishes the hatch and spends coins; otherwise the Hatch
    /// callback opens the store through OnOpenEgg. A normal tap first animates the timer down, and
    /// a tap while it runs does nothing; SpeedUp finishes at once.
    /// </summary>
    public void OnClickPay()
    {
        if (_isCountingDown)
        {
            return;
        }
        // The price is taken before the countdown, since the countdown drains Seconds and a later
        // recalculation would give 0.
        var coinsCalculate = CalculateCoinsToUnlock();
        if (CheckCoins() || IsFree)
        {
            if (_isSpeededUp)
            {
                AnalyticsManager.SendSpeedUp(GameUtils.GetNameByRarity(Sticker.Rarity), coinsCalculate, true);
                _hatch.IsCompleted = true;
                OnCountDownCompleted(coinsCalculate);
            }
            else
            {
                AnalyticsManager.SendSpeedUp(GameUtils.GetNameByRarity(Sticker.Rarity), coinsCalculate, false);
                _isCountingDown = true;
                StartCoroutine(CountDownTime(() =>
                {
                    _isCountingDown = false;
                    _hatch.IsCompleted = true;
                    OnCountDownCompleted(coinsCalculate);
                }));
            }
        }
        else
        {
            // Without enough coins the controller's OnOpenEgg sees an unfinished egg and opens the
            // store.
            Hatch?.Invoke(this, null);
        }
    }

    /// <summary>
    /// Free eggs skip the coin spend; the free flag is cleared afterwards.
    /// </summary>
    private void OnCountDownCompleted(int coinsCalculate)
    {
        if (!this.IsFree)
        {
            Config.Instance.coinsSystem.SpendCoins(coinsCalculate);
        }
        HatchCompleted();
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("Cash");
        }
        this.IsFree = false;
    }

    private IEnumerator CountDownTime(Action onComplete)
    {
        if (_hatch == null)
        {
            onComplete?.Invoke();
            yield break;
        }
        // Seconds fall in _speedDivPay equal steps 0.02 s apart, e.g. 600 seconds over 12 steps of
        // 50; below 12 seconds the step is 1 second.
        var reduceSeconds = Mathf.Max(1, _hatch.Seconds / _speedDivPay);
        while (_hatch != null && _hatch.Seconds > 0)
        {
            UpdateTime(TimeSpan.FromSeconds(_hatch.Seconds).ToString());
            yield return new WaitForSeconds(0.02f);
            if (_hatch != null)
            {
                _hatch.Seconds -= reduceSeconds;
            }
        }
        onComplete?.Invoke();
    }

    private bool CheckCoins()
    {
        var coins = PlayerPrefs.GetInt("Coins");
        var coinsCalculate = CalculateCoinsToUnlock();
        if (coins >= coinsCalculate)
        {
            return true;
        }

        return false;
    }

    public bool GetIncubatorCompleted()
    {
        if (_hatch == null)
        {
            return false;
        }
        return _hatch.IsCompleted;
    }

    public void OnClickReady()
    { 
        Hatch?.Invoke(this, null);
    }
    
    /// <summary>
    /// onSticked runs right after a paid speed up and is not handed to the hatch popup.
    /// </summary>
    public void SpeedUp(UnityAction onSticked = null)
    {
        _isSpeededUp = true;
        Debug.Log("SpeedUp");
        // Checked before OnClickPay spends the coins and clears the free flag.
        var paid = CheckCoins() || IsFree;
        OnClickPay();
        if (paid && onSticked != null)
        {
            onSticked();
        }
    }

    /// <summary>
    /// onSticked goes through Hatch to OnOpenEgg, which runs it when the hatch popup closes.
    /// </summary>
    public void ReadyEgg(UnityAction onSticked = null)
    {
        Debug.Log("ReadyEgg");
        Hatch?.Invoke(this, onSticked);
    }

    public int GetTimeLeft()
    {
        if (_hatch != null)
        {
            return _hatch.Seconds;
        }
        else
        {
            Debug.Log("GetTimeLeft  Hatch Is Null");
            return 30000000;
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// Saves when the app goes to the background as well as on quit, so the saved time stamp stays
    /// current.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }
}
