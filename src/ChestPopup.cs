/*
 * Shows a chest reward popup with its coin amount and chest sprite, and offers a rewarded video
 * that doubles the reward. SetPopup fills the view and can block the video button. A polling
 * coroutine started in Start keeps the button's visibility in line with video availability and
 * that block. A successful video doubles Coins and collects, and Collect closes the popup and
 * reports whether the video was watched.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Core;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class ChestPopup : Popup
{
    [SerializeField] private Text _coinText;
    [SerializeField] private Button _rvButton;
    [SerializeField] private Image _item;
    /// <summary>
    /// Maps chest type to sprite; SetPopup indexes it directly, so a type with no entry throws
    /// KeyNotFoundException.
    /// </summary>
    [OdinSerialize] private Dictionary<ChestType,Sprite> _chests;

    /// <summary>
    /// Reward amount set by SetPopup; MultiplyReward doubles it, e.g. 150 becomes 300.
    /// </summary>
    public int Coins;

    private bool _watchedRv;
    /// <summary>
    /// Set for high chest types so the polling loop keeps the video button hidden.
    /// </summary>
    private bool _rvBlocked;
    protected override void Start()
    {
        _rvButton.onClick.AddListener(OnClickWatchRv);
        AnalyticsManager.SendPopupOpenedEvent("Collected Chest", "Chest");
        StartCoroutine(CheckRvAvailable());
        
        
    }


    IEnumerator CheckRvAvailable(float checkEvery = .5f)
    {
        while (true)
        {
            _rvButton.gameObject.SetActive(IronSourceManager.IsRVAvailable && !_rvBlocked);
            yield return new WaitForSeconds(checkEvery);
        }
    }

    public void SetPopup(int coinReward, ChestType type)
    {
        Coins = coinReward;
        _item.sprite = _chests[type];
        _coinText.text = GameUtils.ParseNumber(coinReward);
        // Chest types from Gold upward never offer the video doubling.
        if (type >= ChestType.Gold)
        {
            _rvButton.gameObject.SetActive(false);
            _rvBlocked = true;
        }
    }

    public void Collect()
    {
        Close();
        if (_watchedRv)
        {
            AnalyticsManager.SendPopupClosedEvent("Collect Chest", "Chest", "Watched Rv");
        }
        else
        {
            AnalyticsManager.SendPopupClosedEvent("Collect Chest", "Chest", "Collect");
        }
    }

    public void OnClickWatchRv()
    {
        AnalyticsManager.SetLastRVTrigger("Chest");
        IronSourceManager.instance.ShowRV(WatchRewardedVideo);
    }

    private void WatchRewardedVideo(bool result)
    {
        // A failed or skipped video leaves Coins unchanged and the popup open.
        if (result)
        { 
            _watchedRv = true;
            MultiplyReward();
             Collect(); 
        }
    }

    IEnumerator CountCoins(int coinsPrev, int coins)
    {
        int delta = coins - coinsPrev;
        var increase = delta / 35;
        for (var i = increase; i < delta; i+=increase)
        {
            _coinText.text = (coinsPrev + i).ToString();
            yield return new WaitForSeconds(0.018f);
        }
    }

    public void MultiplyReward()
    {
        Coins *= 2;
    }
}
