/*
 * Keeps the player's energy and its next refill time, stored as JSON in PlayerPrefs under
 * "Energy". Awake loads or creates the record, and a coroutine checks it every second. Once the
 * refill time passes it grants refills, and on each check it pushes the time span and energy to
 * subscribers. Add, remove and fill operations clamp the value, report to analytics and go through
 * Refresh, which notifies subscribers and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

[JsonObject]
public class EnergySettings
{
    [JsonProperty]
    public int Energy;
    [JsonProperty]
    public DateTime Date;

    public EnergySettings(int energy, DateTime date)
    {
        Energy = energy;
        Date = date;
    }
}

public class EnergySystem : MonoBehaviour
{
    public EnergySettings Energy;
    Action<TimeSpan, int> _onEnergyChanged;

    TimeSpan _time;
    DateTime _dateTime;

    void Awake()
    {
        // Load reads Config.Instance, so Config must already be set when this runs.
        Load();
    }

    void Start()
    {
        StartCoroutine(UpdateTimer());
    }

    public void FillEnergy()
    {
        Energy.Energy = Config.Instance.gameSettings.MaxEnergy;
        Refresh();
    }

    public void SubscribeEnergy(Action<TimeSpan, int> energyChanged)
    {
        _onEnergyChanged += energyChanged;

        // Invokes every subscriber, not only the new one, so a late subscriber gets the current
        // state at once.
        if(Energy != null)
            _onEnergyChanged?.Invoke(_time, Energy.Energy);
    }

    public void UnSubscribeEnergy(Action<TimeSpan, int> energyChanged)
    {
        if(_onEnergyChanged != null)
            _onEnergyChanged -= energyChanged;
    }

    public void AddEnergy(int energyToAdd)
    {
        Energy.Energy += energyToAdd;

        // Past the cap, only the part that fits under it is reported as added.
        if(Energy.Energy >= Config.Instance.gameSettings.MaxEnergy)
        {
            var overAddEnergy = (Energy.Energy - Config.Instance.gameSettings.MaxEnergy);
            Energy.Energy = Config.Instance.gameSettings.MaxEnergy;
            AnalyticsManager.SendEnergyUpdate(energyToAdd - overAddEnergy, "Free_Economy");
        }
        else
        {
            AnalyticsManager.SendEnergyUpdate(energyToAdd, "Free_Economy");
        }

        // A negative energyToAdd can take the value below zero; it is raised back to 0 here.
        if(Energy.Energy<0)
        {
            Energy.Energy = 0;
        }
        
        Refresh();
    }

    public void RemoveEnergy(int energyToRemove)
    {
        Energy.Energy -= energyToRemove;
        // Energy never goes below 0, though the full requested amount is still reported.
        if(Energy.Energy <= 0) Energy.Energy = 0;

        // Add analytics
        AnalyticsManager.SendEnergyUpdate(energyToRemove, "Play Game");

        Refresh();
    }

    void Refresh()
    {
        _onEnergyChanged?.Invoke(_time, Energy.Energy);
        Save();
    }

    IEnumerator UpdateTimer()
    {
        while(true)
        {
            if(Energy != null)
            {
                // Negative while waiting; its magnitude is the time left until Date.
                _time = (System.DateTime.Now - Energy.Date);

                if (System.DateTime.Now >= Energy.Date)
                {
                    // The seconds are truncated before an integer division by EnergyPerSeconds,
                    // which must not be zero.
                    TimeSpan ts = (System.DateTime.Now - Energy.Date);
                    // One for the refill due at Date, plus one for each full period since. For
                    // example, 125 s past it at 60 gives 3.
                    int calcEnergy = (int)ts.TotalSeconds / Config.Instance.gameSettings.EnergyPerSeconds;
                    AddEnergy(calcEnergy + 1);
                    AnalyticsManager.SendEnergyUpdate(1, "Free_Economy");
                    // The next refill is counted from now, so leftover seconds past a full period
                    // are dropped.
                    Energy.Date = DateTime.Now.AddSeconds(Config.Instance.gameSettings.EnergyPerSeconds);
                }

                _onEnergyChanged?.Invoke(_time, Energy.Energy);
            }

            yield return new WaitForSeconds(1);
        }
    }

    public void Save()
    {
        if(Energy != null)
        {
            PlayerPrefs.SetString("Energy", JsonConvert.SerializeObject(Energy));
            PlayerPrefs.Save();
        }
    }

    public void Load()
    {
        // Only loads when no record exists yet, so a record set earlier is kept.
        if(Energy == null)
        {
            var energyJson = PlayerPrefs.GetString("Energy");
            Debug.Log("Load " + energyJson);
            // An empty or missing key starts from the start energy, as a first launch does.
            Energy = JsonConvert.DeserializeObject<EnergySettings>(energyJson) ?? new EnergySettings(Config.Instance.gameSettings.StartEnergy, DateTime.Now.AddSeconds(Config.Instance.gameSettings.EnergyPerSeconds));
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        Save();
    }
}
