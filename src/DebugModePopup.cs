/*
 * Debug-menu popup whose button handlers pass straight through to game systems: the assigned scene
 * for resets and extra moves, the shared Config energy and coin systems, and scene objects looked
 * up at click time for bug reports, eggs and notifications. gameScene must be assigned before the
 * reset or move buttons are used.
 */
using Assets.Scripts;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class DebugModePopup : Popup
{
    private int _counter;

    [HideInInspector]
    public GameScene gameScene;

    public void OnClickReset()
    {
        gameScene.ResetScene();
    }

    public void OnClickAddMoves(int amount)
    {
        gameScene.AddMoves(amount);
    }

    public void OnClickFillEnergy()
    {
        Config.Instance.energySystem.FillEnergy();
    }

    public void Add100Coins()
    {
        Config.Instance.coinsSystem.BuyCoins(100000);
    }

    public void Add1Energy()
    {
        Config.Instance.energySystem.AddEnergy(1);
    }

    public void Reduce1000Coins()
    {
        Config.Instance.coinsSystem.SpendCoins(10000);
    }

    public void Reduce1Energy()
    {
        Config.Instance.energySystem.RemoveEnergy(1);
    }

    public void ReportBug()
    {
        FindObjectOfType<UserInputRecorder>().ReportBug();
    }

    public void AddEgg()
    {
        // The controller is looked up on every click, and an egg of a random type is added only
        // when an empty incubator exists; otherwise nothing happens.
        var incubatorController = FindObjectOfType<IncubatorController>();
        var incubator = incubatorController.GetIncubatorEmpty();
        if (incubator != null)
        {
            incubatorController.AddEggToIncubator(GameUtils.RandomEnumValue<EggType>(), incubator);
        }
    }

    public void ClearCache()
    {
        // Deletes every stored preference, including the coin, level and energy records read by
        // other popups, then writes the change out.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void CancelNotifications()
    {
        UTNotifications.Manager.Instance.CancelAllNotifications();
    }
}
