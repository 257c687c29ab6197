/*
 * Displays the energy count, fill bar and refill countdown. It subscribes to the config's energy
 * system, which pushes the time to the next unit and the current count. It also opens the store
 * from the buy button and unsubscribes on destroy.
 */
using System;
using DG.Tweening;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class EnergyUi : MonoBehaviour
{
    [SerializeField] private Image _energyFill;
    [SerializeField] private Text _energyText;
    [SerializeField] private Text _timerText;
    [SerializeField] private BaseScene _baseScene;

    void Start()
    {
        if (Config.Instance != null)
        {
            Config.Instance.energySystem.SubscribeEnergy(OnEnergyChanged);
            _energyFill.fillAmount = 0;
        }
    }

    public void Set(BaseScene baseScene)
    {
        _baseScene = baseScene;
    }

    private void OnEnergyChanged(TimeSpan time, int numberEnergy)
    {
        SetEnergy(time, numberEnergy);
    }

    private void SetEnergy(TimeSpan time, int numberEnergy)
    {
        UpdateTimer(time, numberEnergy);
        _energyText.text = numberEnergy + "/" + Config.Instance.gameSettings.MaxEnergy;
        // With a maximum of 5 and 3 units this shows "3/5" and tweens the fill to 0.6 in 0.2
        // seconds; the float cast keeps the division from truncating to 0.
        _energyFill.DOFillAmount((float) numberEnergy / Config.Instance.gameSettings.MaxEnergy, 0.2f);
    }

    private void UpdateTimer(TimeSpan time, int numberEnergy)
    {
        if (numberEnergy < Config.Instance.gameSettings.MaxEnergy)
        {
            // TimeSpan custom formats need the colon escaped; 4 minutes 7 seconds shows as "More
            // In 04:07".
            _timerText.text = "More In " + time.ToString("mm\\:ss");
        }
        else
        {
            _timerText.text = "Energy Full";
        }
    }

    public void OnBuyButtonPressed()
    {
        // The store stays closed while a tutorial is running.
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            return;
        }

        _baseScene.OpenPopup<StorePopup>("Popups/StorePopup", popup => { popup.Set("Energy Button"); }, true);
    }

    void OnDestroy()
    {
        if (Config.Instance != null && Config.Instance.energySystem != null)
        {
            Config.Instance.energySystem.UnSubscribeEnergy(OnEnergyChanged);
        }
    }
}
