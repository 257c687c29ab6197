/*
 * Moves a batch of items along a Bezier segment, one coroutine per item, each driven by a
 * per-frame progress value from 0 to 1. StartAnimationProcesses starts AnimationProcess for each
 * item on the given MonoBehaviour, optionally staggered by StartDelay, then waits until the shared
 * list is empty. Each AnimationProcess rolls its own offset, duration and angles from MotionData.
 * EvaluateValue then calls back every frame, and the callback remaps progress through the curves
 * to set position, rotation and scale. Callbacks fire per item and then once for the whole batch.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuadeVo.AtoB;
using System;
using Sirenix.OdinInspector;

public static class AnimationUtils
{

    const int DEBUG_DRAW_BEZIER_STEPS = 20;

    public static IEnumerator EvaluateValue(float duration, Action<float> onProgress,Action onComplete = null)
    {
        float time = 0;
        float delta = 0;
        // Progress is read before time advances, so the first call gets 0 and the loop itself
        // never reaches 1; a duration of 1 with 0.4 s frames calls 0, 0.4, 0.8, then the final 1
        // below. A duration of 0 or less skips straight to 1.
        while (time < duration)
        {
            delta = time / duration;
            onProgress(delta);
            // Uses scaled frame time, so a time scale of 0 holds every item in place.
            time += Time.deltaTime;
            yield return null;
        }
        onProgress(1f);
        onComplete?.SafeInvoke();
    }


    public static IEnumerator StartAnimationProcesses(AtoBItem[] items,
        BezierSegment segment,
        MotionData motionData,
        MonoBehaviour mono,
        Action<AtoBItem> onReleaseItem,
        bool reverse = false,
        Action onCompleteItem = null,
        Action onCompleteAllItems = null)
    {
        // One entry per item. Each finished or skipped item removes one entry and the values are
        // never read, so the count is the number of items still running.
        List<bool> coroutinesHolder = new List<bool>();
        for (int i = 0; i < items.Length; i++)
        {
            coroutinesHolder.Add(false);
        }

        foreach (var item in items)
        {
            mono.StartCoroutine(AnimationProcess(item, segment, motionData, mono, coroutinesHolder,onReleaseItem,onCompleteItem, reverse));
            if (motionData.StartDelay > 0)
            {
                // The wait also follows the last item, which delays the completion check by
                // StartDelay.
                yield return new WaitForSeconds(motionData.StartDelay);
            }
        }

        while (coroutinesHolder.Count > 0)
        {
            yield return null;
        }
        onCompleteAllItems?.SafeInvoke();
        yield return null;
    }

    public static IEnumerator AnimationProcess(
        AtoBItem item,
        BezierSegment segment,
        MotionData motionData,
        MonoBehaviour mono,
        List<bool> coroutinesHolder,
        Action<AtoBItem> onReleaseItem,
        Action onComplete = null,
        bool reverse = false)
    {
        if(item == null)
        {
            // A null item still removes its entry, or the batch would never complete.
            coroutinesHolder.RemoveAt(0);
            yield break;
        }
        item.gameObject.SetActive(true);
        float rightOffset = motionData.RandomizedRightOffset();
        float randomizedDuration = motionData.RandomizedDuration();
        Vector3 angleStart = Vector3.forward * motionData.RandomizedStartAngle();
        // The destination is relative to the start angle, both about Z, and lerping Euler vectors
        // lets values over 360 spin several full turns.
        Vector3 angleDestination = angleStart + Vector3.forward * motionData.RandomizedDestinationAngle();
        Vector3 scaleStart = Vector3.one * motionData.ScaleStart;
        Vector3 scaleEnd = Vector3.one * motionData.ScaleEnd;
        item.transform.rotation = Quaternion.identity;

        yield return mono.StartCoroutine(EvaluateValue(randomizedDuration, progress =>
        {
            if(reverse)
            {
                // Reversed runs flip the input before the curves, so the final call lands on the
                // segment's start.
                progress = 1-progress;
            }
            float rotationProgress = motionData.CurveRotationRemap.Evaluate(progress);
            float xOffsetProgress = motionData.CurveXOffset.Evaluate(progress);
            // This single remapped value drives both scale and position on the segment.
            float bezierProgress = motionData.CurveProgressRemap.Evaluate(progress);
            item.RotationOffset.localEulerAngles = Vector3.Lerp(angleStart, angleDestination, rotationProgress);
            item.BodyHolder.localPosition = Vector3.right * (rightOffset * xOffsetProgress);
            item.BodyHolder.localScale = Vector3.Lerp(scaleStart, scaleEnd, bezierProgress);
            item.BodyHolder.transform.forward = Vector3.left;
            item.transform.position = segment.EvaluatePosition(bezierProgress);
            if(Application.isEditor)
            {
                DebugDrawBezier(segment, DEBUG_DRAW_BEZIER_STEPS);
            }
        }));
        coroutinesHolder.RemoveAt(0);
        onReleaseItem?.SafeInvoke(item);
        onComplete?.SafeInvoke();
    }

    private static void DebugDrawBezier(
        BezierSegment segment, 
        int steps)
    {
        // These lines last one frame, so the curve is redrawn on every progress callback.
        Debug.DrawLine(segment.PointA.Point, segment.PointA.Tangent,Color.green);
        Debug.DrawLine(segment.PointB.Point, segment.PointB.Tangent, Color.green);
        Vector3 prev = segment.PointA.Point;
        // Samples steps + 1 points, 21 at the default, from t = 0 to 1.
        for (int i = 0; i <= steps; i++)
        {
            var next = segment.EvaluatePosition(i / (float)steps);
            Debug.DrawLine(prev, next, Color.blue);
            prev = next;
        }
    }

    /// <summary>
    /// As extension methods these can be called on a null delegate, which then does nothing.
    /// </summary>
    public static void SafeInvoke(this Action action)
    {
        action?.Invoke();
    }

    public static void SafeInvoke<T>(this Action<T> action, T parameter)
    {
        action?.Invoke(parameter);
    }
}
