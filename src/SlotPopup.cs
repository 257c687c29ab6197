/*
 * Popup shown when no incubator slot is free. It lets the player drop the new egg, speed up an
 * incubating egg for coins, or hatch a finished one to clear room. Set picks the incubator to act
 * on, shows the item preview, and subscribes to that incubator's speed-up cost and Ready events,
 * so the buttons and price update live. OnDestroy and Exit remove those handlers. Results go back
 * to the opener through Drop and ClearedPlace.
 */
using System;
using System.Collections.Generic;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class SlotPopup : Popup
{
    [SerializeField]
    private Button _hatchButton;

    [SerializeField]
    private Button _dropButton;

    [SerializeField]
    private Button _speedUpButton;

    [SerializeField]
    private Text _coinsToSpeedUp;

    [SerializeField]
    private Image _previewItem;

    [SerializeField]
    private Dictionary<EggType, Sprite> _itemsSprites;

    private ItemIncubator _incubator;

    public System.Action Drop;

    public System.Action ClearedPlace;


    private void Start()
    {
        AnalyticsManager.SendPopupOpenedEvent("No Slot", "Slot");
    }

    public void Set(IncubatorController incubator, EggType typeCollect)
    {
        _incubator = incubator.GetIncubatorForSpeedUp();
        CheckItem(_incubator);
        _incubator.OnSpeedUpChanged += OnCoinsChange;
        // If there is no sprite for the egg type, the preview image stays unchanged.
        if (_itemsSprites.ContainsKey(typeCollect))
        {
            _previewItem.sprite = _itemsSprites[typeCollect];
        }
    }

    private void CheckItem(ItemIncubator itemIncubator)
    {
        // A finished incubator shows the hatch and drop buttons. Otherwise the popup shows
        // speed-up and drop with the current price, and waits for Ready to check again.
        if (itemIncubator.GetIncubatorCompleted())
        {
            SetButtons(false, true);
            return;
        }

        SetButtons(true, true);
        var speedCoins = itemIncubator.CalculateCoinsToUnlock();
        _coinsToSpeedUp.text = GameUtils.ParseNumber(speedCoins);
        itemIncubator.Ready += OnItemChange;
    }

    private void OnCoinsChange(int coins)
    {
        _coinsToSpeedUp.text = GameUtils.ParseNumber(coins);
    }

    private void OnItemChange(ItemIncubator item)
    {
        CheckItem(item);
    }

    private void SetButtons(bool speedUp, bool drop)
    {
        _hatchButton.gameObject.SetActive(!speedUp);
        _speedUpButton.gameObject.SetActive(speedUp);
        _dropButton.gameObject.SetActive(drop);
    }

    private void OnDestroy()
    {
        if (_incubator != null)
        {
            _incubator.Ready -= OnItemChange;
            _incubator.OnSpeedUpChanged -= OnCoinsChange;
        }
    }

    public void OnClickSpeedUp()
    {
        if (_incubator != null)
        {
            // OnClickHatch is passed as the speed-up callback, so a finished speed-up goes
            // straight on to hatching.
            _incubator.SpeedUp(OnClickHatch);
        }
        else
        {
            Exit();
        }
    }

    private void Exit()
    {
        if (_incubator != null && _incubator.OnSpeedUpChanged != null)
        {
            _incubator.OnSpeedUpChanged -= OnCoinsChange;
        }

        Close();
    }

    public void OnClickDrop()
    {
        Drop?.Invoke();
        Exit();
        AnalyticsManager.SendPopupClosedEvent("No Slot", "Slot", "Drop");
    }

    public void OnClickHatch()
    {
        if (_incubator != null)
        {
            _incubator.OnSpeedUpChanged -= OnCoinsChange;
            // Clearing the place, closing and the analytics event all wait for ReadyEgg's callback
            // rather than running on the click itself.
            _incubator.ReadyEgg(() =>
            {
                Debug.Log("OnClickHatch");
                ClearedPlace?.Invoke();
                Exit();
                AnalyticsManager.SendPopupClosedEvent("No Slot", "Slot", "Hatch");
            });
        }
        else
        {
            ClearedPlace?.Invoke();
            Exit();
        }
    }
}
