/*
 * Runs a timed cooldown. TryActivate starts the timer and raises Activated. Recharge counts the
 * remaining time down from Update, FixedUpdate or ManualRechargeTick, depending on the chosen
 * recharge type, and raises Ready when it reaches zero. SetCooldownRatio rescales the duration
 * relative to the value captured in Awake.
 */
using UnityEngine;

public class Cooldown : MonoBehaviour, IActivateable
{
    #region Public Enums

    public enum RechargeType
    {
        Manual,
        Update,
        FixedUpdate
    }

    #endregion

    #region Public Variables

    public float CooldownTime
    {
        get
        {
            return _cooldownTime;
        }
        set
        {
            // Does not rescale the remaining time or the base that Awake stored for
            // SetCooldownRatio.
            _cooldownTime = value;
        }
    }
    public float CurrentCooldown
    {
        get
        {
            return _currentCooldown;
        }
        set
        {
            _currentCooldown = Mathf.Clamp(value, 0, _cooldownTime);
        }
    }

    public float Readiness
    {
        get
        {
            // Fraction elapsed, from 0 to 1. A duration of 2 with 0.5 remaining gives 0.75.
            return (_cooldownTime - _currentCooldown) / _cooldownTime;
        }
    }

    public bool IsReady
    {
        get
        {
            return _currentCooldown <= 0;
        }
    }

    public event System.Action Activated;
    public event System.Action Ready;

    #endregion

    #region Serialized Private Fields
    
    [SerializeField]
    private float _cooldownTime = 1.0f;
    
    [SerializeField]
    private RechargeType _rechargeType = RechargeType.Update;

    #endregion

    #region Private Variables

    private float _currentCooldown;

    private float _originalCooldown;
    
    [SerializeField]
    private bool _needToWaitForFirstCooldown;

    #endregion

    #region Functions

    public bool TryActivate()
    {
        // A non-positive duration always succeeds and never raises Activated.
        if (_cooldownTime <= 0)
        {
            return true;
        }

        if (_currentCooldown > 0)
        {
            return false;
        }

        _currentCooldown = _cooldownTime;

        AnimationUtils.SafeInvoke(Activated);

        return true;
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // Ratios always scale this base, so they do not compound.
        _originalCooldown = _cooldownTime;

        if (_needToWaitForFirstCooldown)
            _currentCooldown = _cooldownTime;
    }

    public void ManualRechargeTick()
    {
        if (_rechargeType != RechargeType.Manual)
        {
            Debug.LogWarning(gameObject.name + " flagged as auto recharged skill, but Manual Recharge called.");
            return;
        }
        Recharge();
    }

    private void Recharge()
    {
        if (_currentCooldown <= 0)
        {
            return;
        }

        // Called from FixedUpdate, Unity's Time.deltaTime gives the fixed timestep. From
        // ManualRechargeTick it is the current frame's delta.
        _currentCooldown = Mathf.Clamp(_currentCooldown - Time.deltaTime, 0, _cooldownTime);

        if (_currentCooldown <= 0)
        {
            // Raised only on the tick that reaches zero, not again while the timer stays ready.
            AnimationUtils.SafeInvoke(Ready);
        }
    }

    public void Reset()
    {
        _currentCooldown = 0.0f;
        // Raises Ready even if the cooldown was already ready.
        AnimationUtils.SafeInvoke(Ready);
    }

    public void SetCooldownRatio(float ratio)
    {
        // Rescales remaining time from the current cooldown, for example base 2, remaining 1,
        // ratio 0.5 gives cooldown 1 and remaining 0.5, and the same ratio again keeps both. A zero
        // cooldown has nothing remaining.
        _currentCooldown = _cooldownTime > 0 ? _currentCooldown / _cooldownTime * ratio * _originalCooldown : 0;
        _cooldownTime = _originalCooldown * ratio;
    }

    private void Update()
    {
        if (_rechargeType != RechargeType.Update)
            return;

        Recharge();
    }

    private void FixedUpdate()
    {
        if (_rechargeType != RechargeType.FixedUpdate)
            return;

        Recharge();
    }

    private void OnDestroy()
    {
        // Clears all subscribers so the destroyed component keeps no references to them.
        Ready = null;
        Activated = null;
    }

    #endregion
}
