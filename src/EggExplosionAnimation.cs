/*
 * Hides the preview image, waits a delay that GameUtils.GetTimeEffect returns for the animator,
 * then flings every part away from the center, grows the preview image in with an overshoot and,
 * two seconds later, deactivates the center object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EggExplosionAnimation : MonoBehaviour
{

    [SerializeField] private List<Rigidbody2D> _parts = null;
    [SerializeField] private Transform _center = null;
    [SerializeField] private Animator _animator;
    [SerializeField] private Image _previewImage;

    [SerializeField] private float _speed = 1;
    [SerializeField] private float _forceUp = 150;

    [SerializeField] private float _angularVelocity = 600;

    
    
    
    #region Event

    private void Start()
    {
        var timeEffect = GameUtils.GetTimeEffect(_animator);
        // Starting at zero lets the DOScale in Play grow the image from nothing.
        _previewImage.transform.localScale = Vector3.zero;
        StartCoroutine(Play(timeEffect));
    }

    #endregion


    #region Private Section

    private IEnumerator Play(float delay)
    {
        yield return  new WaitForSeconds(delay);
        Explose();
        _previewImage.transform.DOScale(1, 0.7f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(2); //Wait Animation
        _center.gameObject.SetActive(false);
    }

    #endregion    
    

    #region public Section

    public void Explose()
    {
        foreach (var part in _parts)
        {
            // Normalizing leaves only the outward direction, so _speed alone sets the push; a part
            // exactly at the center gets a zero vector and only rises.
            var direction = (part.transform.position - _center.position).normalized;
            // Clearing constraints lets parts that were held in place move and rotate.
            part.constraints = RigidbodyConstraints2D.None;
            part.AddForce(direction * _speed);
            part.AddForce(Vector3.up * _forceUp);
            // Gives each part a random spin, e.g. between -600 and 600 with the default.
            part.angularVelocity = Random.Range(-_angularVelocity, _angularVelocity);
        }
    }

    #endregion
   
}
