/*
 * Egg-opening reveal popup. Set takes the hatched sticker and turns on the explosion object for
 * its rarity. It then starts a coroutine that waits for the effect animator's length, scales in
 * the collect button, lights one star per rarity point, and finally shows the name, button and
 * shine. Awake hides all of this first, so nothing shows before Set runs. A stored per-sticker
 * count decides between the duplicate text and the new-dino text. Pressing collect grants the
 * sticker's XP once, with a longer delay during the tutorial, and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using DG.Tweening;
using Game.Core;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


public class OpenEggPopup : Popup
{
    [SerializeField]
    private List<Image> _stars;

    [SerializeField]
    private Image _previewImage;

    [SerializeField]
    private Text _textRarity;

    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private Button _collectButton;

    [SerializeField]
    private Animator _effectAnimator;

    [SerializeField]
    private GameObject _particalesShine;

    [SerializeField]
    private Text _duplicate;

    [SerializeField]
    private Text _textRarityDuplicate;

    [SerializeField]
    private GameObject _textNewDino;

    [SerializeField]
    private EggExplosionAnimation eggExplosionAnimation;

    [TitleAttribute("Eggs Animation by Rarity 1 Common 2 UnCommon...")]
    [SerializeField]
    private Dictionary<int, GameObject> _eggsExplose;

    private Sticker _sticker;

    private bool _isSticked;

    private void Awake()
    {
        _textRarity.text = "";
        _nameText.text = "";
        _duplicate.text = "";
        _collectButton.gameObject.SetActive(false);
        _particalesShine.SetActive(false);
        _textRarityDuplicate.gameObject.SetActive(false);
        _textRarity.gameObject.SetActive(false);
        _collectButton.transform.localScale = Vector3.zero;
    }

    private void Start()
    {
        // The scene state tells whether the egg was opened from the lobby or during play, and that
        // becomes the reported source.
        if (GameScene.State == GameState.Start)
        {
            AnalyticsManager.SendPopupOpenedEvent("Lobby", "Open Egg");
        }
        else
        {
            AnalyticsManager.SendPopupOpenedEvent("In Game", "Open Egg");
        }
    }


    public void OnClickStick()
    {
        // Stops a second tap from granting the XP twice before the popup has finished closing.
        if (_isSticked)
        {
            return;
        }

        _isSticked = true;
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            Config.Instance.levelSystem.AddXpWithDelay(_sticker.Xp, 1.2f);
        }
        else
        {
            Config.Instance.levelSystem.AddXpWithDelay(_sticker.Xp, 0.2f);
        }

        Close();
        AnalyticsManager.SendPopupClosedEvent("Sticked", "Open Egg", "");
    }

    private IEnumerator ShowSticker(float delay)
    {
        Debug.Log("ShowSticker " + delay);
        _previewImage.sprite = _sticker.StickerSprite;
        yield return new WaitForSeconds(delay);
        _collectButton.transform.DOScale(1, 0.6f);
        // Stars appear with no delay between them. For rarity 3, the first three stars are
        // enabled, capped at the list size, before the callback runs.
        StartCoroutine(SetStars(_sticker.Rarity, 0, () =>
        {
            _nameText.text = _sticker.Name;
            _collectButton.gameObject.SetActive(true);
            _particalesShine.SetActive(true);
        }));
    }

    public void Set(Sticker sticker)
    {
        _sticker = sticker;
        StartCoroutine(ShowSticker(GameUtils.GetTimeEffect(_effectAnimator)));
        _eggsExplose[sticker.Rarity].SetActive(true);
        // A value of 1 or more, stored under the sticker's id, marks the sticker as already owned,
        // and the count is shown.
        var duplicate = PlayerPrefs.GetInt($"Dragon_{sticker.Id}");

        if (duplicate >= 1)
        {
            _duplicate.text = "Duplicate: " + duplicate;
            _textRarityDuplicate.text = GameUtils.GetNameByRarity(_sticker.Rarity);
            _textNewDino.SetActive(false);
            _textRarityDuplicate.gameObject.SetActive(true);
            _textRarity.gameObject.SetActive(false);
        }
        else
        {
            _duplicate.text = "";
            _textRarityDuplicate.gameObject.SetActive(false);
            _textRarity.gameObject.SetActive(true);
            _textNewDino.SetActive(true);
            _textRarity.text = GameUtils.GetNameByRarity(_sticker.Rarity) + " DINO!";
        }
    }

    private IEnumerator SetStars(int stars, float delay, System.Action onComplete = null)
    {
        for (var i = 0; i < stars && i < _stars.Count; i++)
        {
            _stars[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(delay);
        }

        onComplete?.Invoke();
    }
}
