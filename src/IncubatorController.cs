/*
 * Manages a row of egg incubators and the panel that holds them. On start it restores each
 * incubator from its saved JSON and routes each incubator's hatch callback to OnOpenEgg.
 * AddEggToIncubator picks a sticker by rarity, places it in the first empty incubator and
 * schedules a notification for rarer eggs. OnOpenEgg either opens the store for an unfinished egg
 * or shows the hatch popup, clears the slot and adds the sticker to the collection when the popup
 * closes. Tutorial state gates egg opening, changes sticker choice and blocks the panel toggle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IncubatorController : MonoBehaviour
{
    [SerializeField] private List<ItemIncubator> _items;
    [SerializeField] private Animator _animator;
    /// <summary>
    /// True while the panel is docked open; CloseWithDelay clears it before waiting, so an Open
    /// during the delay cancels the slide.
    /// </summary>
    bool _isOpen;
    [SerializeField] private Transform _bottomPosition;
    [SerializeField] private Transform _topPosition;
    [SerializeField] private Transform _dockPosition;
    [SerializeField] private List<Sticker> _stickers;
    [SerializeField] private List<Sticker> _tutorialStickers;
    [SerializeField] private Image _tutorialImage;
    [SerializeField] private Button _arrowButton;
    [SerializeField] private CollectionUi _collections;
    [SerializeField] private GameObject _dockBg;

    public BaseScene baseScene;

    // Start is called before the first frame update
    void Start()
    {
        _isOpen = false;
        FillIncubator();
    }

    /// <summary>
    /// Keyboard shortcuts: A and B slide the panel, and C adds a common egg in debug mode when a
    /// slot is free.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            GoToTop();
        }
        if (Input.GetKeyUp(KeyCode.B))
        {
            GoToBottom();
        }
        if (GameConfiguration.DebugMode && Input.GetKeyUp(KeyCode.C) && GetIncubatorEmpty() != null)
        {
            AddEggToIncubator(EggType.Common ,GetIncubatorEmpty());
        }
    }

    private void FillIncubator()
    {
        foreach (var item in _items)
        {
            // Routes the item's Hatch callback here, so ready taps, failed payments and ReadyEgg
            // all reach OnOpenEgg.
            item.Hatch = OnOpenEgg;
            var incubatorData = PlayerPrefs.GetString("Incubator_" + item.Id);
            // The saved hatch keeps its own remaining seconds, completion flag and time stamp; the
            // sticker is found again by IdSticker in _stickers, and a null hatch leaves the slot
            // empty.
            var hatch = JsonConvert.DeserializeObject<Hatch>(incubatorData);
            if (hatch != null)
            {
                item.SetSticker(_stickers.Find(s => s.Id == hatch.IdSticker), hatch);
            }
            else
            {
                item.SetSticker(null, null);
            }
        }
    }

    /// <summary>
    /// The egg goes into the first empty incubator, which need not be itemToAdd; itemToAdd is used
    /// for logging and, during the tutorial with a sticker of rarity 2 or less, for the IsFree
    /// flag. Returns false when no sticker is found or no slot is empty.
    /// </summary>
    public bool AddEggToIncubator(EggType type ,ItemIncubator itemToAdd)
    {
           
        Debug.Log("AddEggToIncubator To " + itemToAdd.Id);
        var sticker = GetRandomSticker((int) type);
        var itemIncubator = GetIncubatorEmpty();
        if (sticker != null && itemIncubator != null)
        {
            Debug.Log("AddEggToIncubator To 2" + itemToAdd.Id);
            // The hatch starts with the sticker's full duration and the current time, from which
            // UpdateItem measures elapsed time.
            var hatch = new Hatch(sticker.Seconds, sticker.Id, itemIncubator.Id, false, DateTime.Now);
            itemIncubator.SetSticker(sticker, hatch);
            itemIncubator.Save();
            if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn && sticker.Rarity <= 2)
            {
                itemToAdd.IsFree = true;
            }
            // Only Epic and Legendary eggs get a notification, timed to the hatch duration and
            // keyed by incubator Id so OnOpenEgg can cancel it.
            if(type == EggType.Epic)
                UTNotifications.Manager.Instance.ScheduleNotification(hatch.Seconds,"I\'m ready","You have a new egg ready to hatch 🥚 Tap to play" , hatch.IdIncubator);
            else if(type == EggType.Legendary)
                UTNotifications.Manager.Instance.ScheduleNotification(hatch.Seconds,"🥚I\'m ready, let me out!","Legendary dino won\'t hatch itself" , hatch.IdIncubator);
                
            Debug.Log("Send Notification");
            return true;
        }
        if (sticker == null)
        {
            Debug.Log("AddEggToIncubator To " + itemToAdd.Id +"  Sticker nulll");
        }
        else
        {
            Debug.Log("AddEggToIncubator To " + itemToAdd.Id +"  getEmptyIncubator nulll");
        }
        return false;
    }

    /// <summary>
    /// sticked comes from ReadyEgg and runs when the hatch popup closes; whether it is set also
    /// decides the last flag of the hatch analytics event.
    /// </summary>
    public void OnOpenEgg(ItemIncubator item, UnityAction sticked = null)
    {
        // During the tutorial an egg opens only on the EggReady step, which this call then
        // advances.
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            if (TutorialManager.Instance.CurrentStep.Step != StepType.EggReady)
            {
                return;
            }
            TutorialManager.Instance.NextStep();
        }
        if (Config.Instance == null && item.Sticker == null) return;
        if (GameScene.State == GameState.Busy)
        {
            return;
        }
        // An unfinished egg opens the store instead of hatching.
        if (!item.GetIncubatorCompleted())
        {
            OpenStore();
            return;
        }
        UTNotifications.Manager.Instance.CancelNotification(item.Id);
        item.DisableAll();
        baseScene.OpenPopup<OpenEggPopup>("Popups/OpenEggPopup", (popup) =>
        {
            
            if (sticked == null)
            {
                AnalyticsManager.SendEggHatch(GameUtils.GetNameByRarity(item.Sticker.Rarity)
                    ,item.Sticker.Id,
                    false);
            }
            else
            {
                AnalyticsManager.SendEggHatch(GameUtils.GetNameByRarity(item.Sticker.Rarity)
                    ,item.Sticker.Id,
                    true);
            }
            
            popup.Set(item.Sticker);
            // The sticker is kept before the slot is cleared, because the close handler still
            // needs it for the collection.
            var sticker = item.Sticker;
            item.SetSticker(null, null);
            // Save writes nothing once the hatch is null, so the stored entry is overwritten on
            // the next line to keep the slot from being restored on reload.
            item.Save();
            PlayerPrefs.SetString("Incubator_" + item.Id, null);
            popup.onClose.AddListener(() =>
            {
                sticked?.Invoke();
                _collections.OnCollect(sticker);
            });
        });
    }

    private void OpenStore()
    {
        Debug.Log("OpenStore");
        baseScene.OpenPopup<StorePopup>("Popups/StorePopup", (popup) =>
        {
            
            popup.Set("Egg Holder");
        });
    }

    IEnumerator ShowTutorialFinger(float delay)
    {
        yield return new WaitForSeconds(delay);
        _tutorialImage.enabled = true;
        _tutorialImage.GetComponent<DOTweenAnimation>().DOPlay();
    }

    /// <summary>
    /// Tutorial eggs come from _tutorialStickers by exact rarity, and First throws if none matches.
    /// Outside the tutorial, while RarityEgg is unset, the egg is the rarity 4 tutorial sticker
    /// whatever rarity was asked, and RarityEgg is then set. Later eggs are random among _stickers
    /// of that rarity, rerolled up to 100 times while the pick already sits in an incubator; after
    /// that a duplicate is accepted.
    /// </summary>
    private Sticker GetRandomSticker(int rarity)
    {
        Sticker sticker = null;
        Debug.Log("GetRandomStick Rarity = " +  rarity + " Tutorial is on? " + (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn));
        var rarityEgg = PlayerPrefs.GetInt("RarityEgg") == 1;
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            Debug.Log("GetRandomStick Tutorial " + rarity);
            sticker = _tutorialStickers.First(s => s.Rarity == rarity);
            // A Tutorial pref of 1 ends the tutorial with this egg.
            if (PlayerPrefs.GetInt("Tutorial") == 1)
            {
                TutorialManager.Instance.IsTutorialOn = false;
            }
        }
        else if(!rarityEgg)
        {
            sticker = _tutorialStickers.First(s => s.Rarity == 4);
            PlayerPrefs.SetInt("RarityEgg", 1);
        }
        else
        {
            var stickers = _stickers.FindAll(s => s.Rarity == rarity);
            if (stickers.Count == 0)
            {
                return null;
            }
            sticker = stickers[UnityEngine.Random.Range(0, stickers.Count)];
            var count = 100;
            Debug.Log("GetRandomStick " + sticker.Id);
            while (_items.FirstOrDefault(i => i.Sticker == sticker) != null && count-- > 0)
            {
                sticker = stickers[UnityEngine.Random.Range(0, stickers.Count)];
                Debug.Log("GetRandomStick " + sticker.Id);
            }
        }
        return sticker;
    }

    /// <summary>
    /// Returns the first incubator whose egg is finished, otherwise the filled one with the lowest
    /// coin price. It starts from _items[0] even when that slot is empty; an empty slot prices at
    /// 100000, so any cheaper filled slot replaces it, and with no filled slots _items[0] is
    /// returned. The list must not be empty.
    /// </summary>
    public ItemIncubator GetIncubatorForSpeedUp()
    {
        var itemToSpeedUp = _items[0];
        foreach (var item in _items)
        {
            if (item.Sticker == null) continue;
            if (item.GetIncubatorCompleted())
            {
                
                Debug.Log("GetIncubatorForSpeedUp "+item.Id + "  " +item.GetTimeLeft() );
                return item;
            }

            if (item.CalculateCoinsToUnlock() < itemToSpeedUp.CalculateCoinsToUnlock())
            {
                itemToSpeedUp = item;
            }
        }
        
        Debug.Log("GetIncubatorForSpeedUp "+itemToSpeedUp.Id +  " Coins Left = " +itemToSpeedUp.CalculateCoinsToUnlock());
        return itemToSpeedUp;
    }

    public ItemIncubator GetIncubatorEmpty()
    {
        return _items.FirstOrDefault(i => i.IsEmpty());
    }

    public void GoToTop()
    {
        transform.DOMoveY(_topPosition.position.y, 0.6f);
        _dockBg.SetActive(true);
    }

    public void GoToBottom()
    {
       transform.DOMoveY(_bottomPosition.position.y, 0.6f);
       _dockBg.SetActive(false);
    }


    public void OnClickOpenClose()
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            return;
        }
        if (_isOpen)
        {
            Close();
        }
        else
        {
            Open();
        }
    }
    
    public void Open()
    {
        _arrowButton.transform.rotation = new Quaternion(0,0,180,0);
        _isOpen = true;
        transform.DOMoveY(_dockPosition.position.y, 0.5f);
    }

    public void Close(float delay = 0)
    {
        StartCoroutine(CloseWithDelay(delay));
    }
    
    /// <summary>
    /// Slides to the top position only if the panel is still closed after the delay and was raised
    /// by GoToTop, which is what activates _dockBg.
    /// </summary>
    IEnumerator CloseWithDelay(float delay)
    {
        _isOpen = false;
        yield return new WaitForSeconds(delay);
        if (!_isOpen && _dockBg.activeSelf)
        {
            transform.DOMoveY(_topPosition.position.y, 0.5f);
        }
        _arrowButton.transform.rotation = new Quaternion(0,0,0,0);

    }
}
