/*
 * Keeps a UI element pinned to a world Transform and hides it while it is off screen. Follow
 * stores the target and offset, then InitializeCanvas caches the CanvasGroup and transform, falls
 * back to Camera.main, runs a forced visibility pass and places the element once. Each Update
 * repositions the element and reruns culling, which changes alpha and raises IsInScreen only when
 * the onscreen state flips. StopFollow, or a destroyed target or camera, makes the next Update
 * disable the component.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class CanvasFollowWorldObject : MonoBehaviour
{
    /// <summary>
    /// Holds the result of the last culling pass, so alpha and IsInScreen change only on a real
    /// transition.
    /// </summary>
    private bool _lastOnScreenState;

    private Transform _transform;
    private Camera _camera;
    
    protected CanvasGroup CanvasGroup { get; private set; }
    protected Transform TargetTransform { get; private set; }
    public Vector3 ScreenBoundsOffset { get; set; }

    public event Action<bool> IsInScreen;
    public event Action<CanvasFollowWorldObject> Destroyed;
    
    public bool LastOnScreenState => _lastOnScreenState;

    protected void OnDestroy()
    {
        InternalOnDestroy();
        AnimationUtils.SafeInvoke(Destroyed, this);
        // Cleared after raising, so no subscriber stays referenced by the destroyed component.
        Destroyed = null;
    }

    protected void Update()
    {
        if (TargetTransform == null || _camera == null)
        {
            enabled = false;
            return;
        }

        FollowTarget();
        HandleUiCulling();
    }

    protected virtual void InitializeCanvas()
    {
        CanvasGroup = GetComponent<CanvasGroup>();
        _transform = transform;
        // A camera passed to SetCamera before Follow is kept.
        if (_camera == null)
        {
            _camera = Camera.main;
        }

        HandleUiCulling(true);
        enabled = true;

        FollowTarget();
    }

    public void SetCamera(Camera camera)
    {
        _camera = camera;
    }

    protected virtual Vector3 GetFollowPosition()
    {
        var worldPosition = TargetTransform.position;
        // The target is projected with Camera.main, shifted by ScreenBoundsOffset in screen units
        // (pixels in x and y, depth in z), then turned back into world space with the assigned
        // camera.
        return _camera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(worldPosition) + ScreenBoundsOffset);
    }

    protected virtual void SetVisibility(bool isVisible)
    {
        if (CanvasGroup == null)
        {
            return;
        }

        CanvasGroup.alpha = isVisible ? 1 : 0;
    }

    protected virtual void InternalOnDestroy()
    {
        
    }

    public void StopFollow()
    {
        TargetTransform = null;
    }

    public void Follow(Transform transform, Vector3 screenBoundsOffset = default)
    {
        ScreenBoundsOffset = screenBoundsOffset;
        TargetTransform = transform;
        InitializeCanvas();
    }

    /// <summary>
    ///     Updates the position of the UI element to match the followed target.
    /// </summary>
    private void FollowTarget()
    {
        _transform.position = GetFollowPosition();
    }

    private void HandleUiCulling(bool isFirstTime = false)
    {
        var isOnScreen = UiUtil.IsScreenPointOnScreen(_transform.position);
        if (isOnScreen == _lastOnScreenState && !isFirstTime)
        {
            return;
        }
        
        SetVisibility(isOnScreen);
        AnimationUtils.SafeInvoke(IsInScreen, isOnScreen);
        // Stored after the event fires, so IsInScreen handlers that read LastOnScreenState still
        // see the previous state.
        _lastOnScreenState = isOnScreen;
    }
}
