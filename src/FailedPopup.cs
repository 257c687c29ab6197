/*
 * Level-lost popup that offers three ways out: watch a rewarded video, pay coins to clear lines,
 * or leave the level. Set must be called with the scene and the number of removals already made.
 * Both the displayed price and the coin check use RemoveLineCost times that count plus one. Each
 * outcome is reported through RewardLines, RemoveLines or ExitLevel, which the opener assigns, and
 * the popup then closes itself. While the popup is open, a coroutine keeps the video button in
 * step with video availability.
 */
using System.Collections;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class FailedPopup : Popup
{
    [SerializeField]
    private Button _rewardButton;

    [SerializeField]
    private Button _buyRemoveButton;

    [SerializeField]
    private Button _exitButton;

    [SerializeField]
    private Text _goldText;

    public System.Action RewardLines;

    public System.Action RemoveLines;

    public System.Action ExitLevel;

    private BaseScene _baseScene;

    private int _countRemovedLines;

    private void Start()
    {
        _rewardButton.onClick.AddListener(OnClickWatchRv);
        _buyRemoveButton.onClick.AddListener(BuyRemoveLines);
        _exitButton.onClick.AddListener(OnClickExit);
        AnalyticsManager.SendPopupOpenedEvent("Over Line", "Lose");
        StartCoroutine(CheckRvAvailable());
    }

    public void Set(BaseScene baseScene, int countRemoveLines)
    {
        _countRemovedLines = countRemoveLines;
        _baseScene = baseScene;
        // The price grows in a straight line: with a cost of 50 and 2 earlier removals, the popup
        // shows 50 * 3 = 150.
        _goldText.text = GameUtils.ParseNumber(Config.Instance.gameSettings.RemoveLineCost * (countRemoveLines + 1));
    }


    public void OnClickWatchRv()
    {
        Debug.Log("OnClickWatchRv");
        AnalyticsManager.SetLastRVTrigger("Lose Game");
        IronSourceManager.instance.ShowRV(WatchRewardedVideo, "DefaultRewardedVideo");
    }

    public void WatchRewardedVideo(bool result)
    {
        if (result)
        {
            // Only a finished video grants the reward, and the reward fires after a 0.6 second
            // wait; a failed or skipped video leaves the popup open.
            StartCoroutine(RewardedSuccessCallbackDelay(0.6f));
        }
    }

    IEnumerator RewardedSuccessCallbackDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        RewardLines?.Invoke();
        AnalyticsManager.SendPopupClosedEvent("Watched Rv", "Lose", "");
        Close();
    }


    public void BuyRemoveLines()
    {
        if (Config.Instance == null)
        {
            return;
        }

        // Coins are read straight from the stored prefs. If there are not enough, the store opens
        // on top and this popup stays open.
        if (PlayerPrefs.GetInt("Coins") >= Config.Instance.gameSettings.RemoveLineCost * (_countRemovedLines + 1))
        {
            Config.Instance.coinsSystem.SpendCoins(Config.Instance.gameSettings.RemoveLineCost *
                                                   (_countRemovedLines + 1));
            RemoveLines?.Invoke();
            Close();
            AnalyticsManager.SendPopupClosedEvent("Pay", "Lose", "");
        }
        else
        {
            OpenStore();
        }
    }

    private void OpenStore()
    {
        _baseScene.OpenPopup<StorePopup>("Popups/StorePopup", (popup) => { popup.Set("Lose"); });
    }

    public void OnClickExit()
    {
        Close();
        ExitLevel?.Invoke();
        AnalyticsManager.SendPopupClosedEvent("Exit Button", "Lose", "");
    }

    private IEnumerator CheckRvAvailable(float checkEvery = 0.5f)
    {
        while (true)
        {
            _rewardButton.gameObject.SetActive(IronSourceManager.IsRVAvailable);
            yield return new WaitForSeconds(checkEvery);
        }
    }
}
