/*
 * Holds tunable motion settings and rolls one random value per call from each base value and its
 * randomize factor. Duration, radius and destination angle subtract a Random.Range draw, so they
 * stay at or below their base. The start angle adds its draw to the fixed offset.
 */
using System;
using UnityEngine;

[Serializable]
public class MotionData 
{
    /// <summary>
    /// Range attributes only bound the inspector sliders, not values assigned from code.
    /// </summary>
    [Header("DURATION")]
    [Range(0f, 20f)]
    public float Duration = 3f;
    [Range(0f, 1f)]
    public float RandomizeDuration = 0f;
    [Range(0f, 1f)]
    public float StartDelay = 0f;

    [Header("MOVE")]
    [Range(0f,10f)]
    public float MaxMotionRadius = 1f;
    [Range(0f, 1f)]
    public float RandomizeMotionRadius = 1f;

    [Header("SCALE")]
    [Range(0f, 10f)]
    public float ScaleStart = 3f;
    [Range(0f, 3f)]
    public float ScaleEnd = 1f;

    [Header("ROTATION")]
    [Range(0f, 360f)]
    public float StartAngleOffset = 0f;
    [Range(0f, 360f)]
    public float StartRandomAngle = 360f;


    [Range(0f, 1440f)]
    public float RotationTargetAngle = 0f;
    [Range(0f, 1f)]
    public float RandomizeRotationTarget = 0f;



    public float RandomizedRightOffset()
    {
        // The radius shrinks by up to MaxMotionRadius * RandomizeMotionRadius, so the defaults of
        // 1 and 1 give a value from 0 to 1.
        return MaxMotionRadius - UnityEngine.Random.Range(0f, MaxMotionRadius * RandomizeMotionRadius);
    }
    public float RandomizedDuration()
    {
        // Duration 3 with RandomizeDuration 0.5 yields 1.5 to 3, while the default factor of 0
        // gives exactly 3.
        return Duration - UnityEngine.Random.Range(0, Duration * RandomizeDuration);
    }
    public float RandomizedStartAngle()
    {
        return UnityEngine.Random.Range(0, StartRandomAngle) + StartAngleOffset;
    }
    public float RandomizedDestinationAngle()
    {
        return RotationTargetAngle - UnityEngine.Random.Range(0, RotationTargetAngle * RandomizeRotationTarget);
    }

    [Header("CURVES")]
    public AnimationCurve CurveXOffset = AnimationCurve.Linear(0, 0, 1, 0);
    public AnimationCurve CurveProgressRemap = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve CurveFallowDirection = AnimationCurve.Linear(0, 1, 1, 1);
    public AnimationCurve CurveRotationRemap = AnimationCurve.Linear(0, 0, 1, 1);
}
