/*
 * Sets up a first launch. Awake detects the unset "Init" flag and writes a fresh energy record.
 * Start then marks the game initialized, applies sound, sets a start level if none is saved,
 * resets energy and coins, and opens a popup.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

public class GameInit : MonoBehaviour
{
    /// <summary>
    /// Can be ticked in the inspector to rerun the first-launch setup.
    /// </summary>
    [SerializeField] bool _resetInitial;
    [SerializeField] Settings _settings;
    [SerializeField] Game.Core.BaseScene _baseScene;

    [SerializeField] int _startLevel = 1;
    [SerializeField] bool _enableSound = true;

    void Awake()
    {
        if (PlayerPrefs.GetInt("Init") == 0)
        {
            _resetInitial = true;
            PlayerPrefs.SetString("Energy", JsonConvert.SerializeObject(new EnergySettings(_settings.StartEnergy, DateTime.Now.AddSeconds(_settings.EnergyPerSeconds))));
        }
    }

    void Start()
    {
        if (_resetInitial)
        {
            PlayerPrefs.SetInt("Init", 1);

            if(Game.Core.SoundManager.Instance)
            {
                Game.Core.SoundManager.Instance.SetSoundEnabled(_enableSound);
            }

            // Only level
            if(PlayerPrefs.GetInt("Level") == 0)
            {
                PlayerPrefs.SetInt("Level", _startLevel);
            }

            // Reset systems
            Config.Instance.energySystem.Energy = new EnergySettings(_settings.StartEnergy, DateTime.Now.AddSeconds(_settings.EnergyPerSeconds));
            // BuyCoins adds to the saved balance rather than replacing it.
            Config.Instance.coinsSystem.BuyCoins(Config.Instance.gameSettings.StartGameCoins);

            _baseScene.OpenPopup<PPPopup>("Popups/PPPopup", null, true);
            // Schedules a reminder 86400 seconds, one day, ahead.
            UTNotifications.Manager.Instance.ScheduleNotification(86400, "Tap to play", "Your dino is waiting for new friends ❤", 1111, null, null, -1, null);
        }
    }
}
