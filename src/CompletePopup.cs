/*
 * Ends a run by showing the reached depth and the coin price to continue, and picks a header image
 * from tutorial progress and record state. Set must be called after the popup opens to fill these.
 * Continue fires onContinue and closes when the player holds enough coins, and otherwise opens the
 * store. Exit fires onExit and closes.
 */
using System;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class CompletePopup : Popup
{
    [SerializeField] private Button _tutorialButton;
    [SerializeField] private Button _continueButton;

    [SerializeField] private Text _depthText;

    [SerializeField] private Text _energyText;
    /// <summary>
    /// Completed games, from PlayerPrefs GameDone, needed before Continue replaces the tutorial
    /// button; e.g. a value of 3 with GameDone at 2 still shows the tutorial button.
    /// </summary>
    [SerializeField] private int _continueEnableAt;
    [SerializeField] private Image _newRecordContinueImage;
    [SerializeField] private Image _youveReachedImage;
    [SerializeField] private Image _newRecordImage;
    [SerializeField] private ParticleSystem _confettie;
    [SerializeField] private Text _priceToContinue;
    [HideInInspector]
    public Action onExit;
    [HideInInspector]
    public Action onContinue;
    private int _coinsRequired;
    private int _counterContinue;
    
    private void Awake()
    {
        // Hides every header image until Set picks one.
        SetText(false, false, false);
        AnalyticsManager.SendPopupOpenedEvent("Out Of Moves", "Win");
    }

    public void Set(int depth, int coinsRequired, int counterContinue)
    {
        _coinsRequired = coinsRequired;
        _depthText.text = depth.ToString();
        _energyText.text = coinsRequired.ToString();
        _counterContinue = counterContinue;
        // A stored Depth equal to this run's depth is treated as a new record.
        var oldRecord = PlayerPrefs.GetInt("Depth");
        _priceToContinue.text = GameUtils.ParseNumber(coinsRequired);
        
        var finishedTutorial = PlayerPrefs.GetInt("GameDone") >= _continueEnableAt;
        _tutorialButton.gameObject.SetActive(!finishedTutorial);
        _continueButton.gameObject.SetActive(finishedTutorial);
        if (finishedTutorial)
        {

            if (oldRecord == depth)
            {
                SetText(false, true, false);
                _confettie.Play();
            }
            else
            {
                SetText(false, false, true);
            }
        }
        else
        {
            _confettie.Play();
            SetText(true, false, false);
        }
    }
    
    
    
    /// <summary>
    /// Set passes one true flag; the first flag shows _newRecordImage and hides the continue price,
    /// the second shows the new-record continue image, the third the reached image.
    /// </summary>
    private void SetText(bool tutorial, bool newRecord, bool reached)
    {
        _newRecordContinueImage.gameObject.SetActive(newRecord);
        _newRecordImage.gameObject.SetActive(tutorial);
        _youveReachedImage.gameObject.SetActive(reached);
        _priceToContinue.gameObject.SetActive(!tutorial);
    }

    public void OnClickContinue()
    {
        var coins = PlayerPrefs.GetInt("Coins");
        // Coins are only compared here, not taken; without enough coins the store opens and this
        // popup stays open.
        if (_coinsRequired <= coins)
        {
            onContinue?.Invoke();
            Close();
            AnalyticsManager.SendPopupClosedEvent("Buy Moves", "Win", "");
        }
        else
        {
            parentScene.OpenPopup<StorePopup>("Popups/StorePopup",
                (popup) =>
                {
                   popup.Set("Win");
                });
        }
    }

    private void UserOpenedStore(bool result)
    {
        if (result)
        {
            var coins = PlayerPrefs.GetInt("Coins");
            if (_coinsRequired > coins)
            {
                OnClickExit();
            }
        }
        else
        {
            OnClickExit();
        }
    }
    public void OnClickExit()
    {
        AnalyticsManager.SendPopupClosedEvent("Exit Button", "Win", "");
        onExit?.Invoke();

        Close();
    }
}
