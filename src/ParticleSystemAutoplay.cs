/*
 * Plays the ParticleSystem on the same GameObject each time this component is enabled, and does
 * nothing when there is none; the lookup is cached.
 */
using UnityEngine;

public class ParticleSystemAutoplay : MonoBehaviour
{
    private ParticleSystem _particleSystem;
    private bool _isInitialized;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        _particleSystem = GetComponent<ParticleSystem>();
        _isInitialized = true;
    }

    private void OnEnable()
    {
        if (!_isInitialized)
        {
            Init();
        }
        
        if (_particleSystem == null)
        {
            return;
        }
        
        _particleSystem.Play();
    }
}
