/*
 * Shows or hides one sticker slot by fading a colored image and a white overlay with DOTween.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class CollectionItem : MonoBehaviour
{
    public int Id;
    [SerializeField] Image _image, _whiteImage;
    float _speedFade = 0.6f;
    public Sticker sticker;
    public int Count;
    public bool IsSticked;
    [SerializeField] ParticleSystem _dinoReveal;
    [SerializeField] Vector3 _scaleReveal;

    private void Awake()
    {
        // The saved count is keyed by sticker.Id, not by this component's Id field; a missing key
        // reads as 0 and hides the slot.
        Count = PlayerPrefs.GetInt("Dragon_" + sticker.Id);

        if(Count >= 1)
        {
            Show(0, 0, false);
            IsSticked = true;
        }
        else
        {
            Hide(0);
        }
    }

    public void ShowFadeWhitePreview(float time)
    {
        if (IsSticked) return;

        // The white overlay fades in over the given time, then snaps back out after 0.3 seconds.
        _whiteImage.DOFade(1, time).OnComplete(() =>
        {
            _whiteImage.DOFade(0, 0).SetDelay(0.3f);
        });
    }

    public void Show(float timeWhiteImage, float timeImage, bool showParticle = false)
    {
        _whiteImage.DOFade(1, timeWhiteImage).OnComplete(() =>
        {
            _image.DOFade(1, timeImage);
        });
    }

    public void Hide(float time)
    {
        _image.DOFade(0, time);
        _whiteImage.DOFade(0, time);
    }
}
