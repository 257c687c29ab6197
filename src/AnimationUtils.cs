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

    /// <summary>
    /// Runs one frame per step and passes time/duration, so values stay below 1 while looping. The
    /// exact 1 comes after the loop, and is the only call if duration is 0.
    /// </summary>
    public static IEnumerator EvalueteValue(float duration, Action<float> onProgress,Action onComplete = null)
    {
        float time = 0;
        float delta = 0;
        while (time < duration)
        {
            delta = time / duration;
            onProgress(delta);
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
        List<bool> coroutinsHolder = new List<bool>();
        for (int i = 0; i < items.Length; i++)
        {
            coroutinsHolder.Add(false);
        }

        foreach (var item in items)
        {
            mono.StartCoroutine(AnimationProcess(item, segment, motionData, mono, coroutinsHolder,onReleaseItem,onCompleteItem, reverse));
            // Applies after every item, including the last, before waiting for completion.
            if (motionData.StartDelay > 0)
            {
                yield return new WaitForSeconds(motionData.StartDelay);
            }
        }

        // With no items the list starts empty, so completion is reported right away.
        while (coroutinsHolder.Count > 0)
        {
            yield return null;
        }
        onCompleteAllItems?.SafeInvoke();
        yield return null;
    }

    public static IEnumerator AnimationProcess(
        AtoBItem item,
        BezierSegment biser,
        MotionData motionData,
        MonoBehaviour mono,
        List<bool> coroutinsHolder,
        Action<AtoBItem> onReleaseItem,
        Action onComplete = null,
        bool reverse = false)
    {
        if(item == null)
        {
            coroutinsHolder.RemoveAt(0);
            yield break;
        }
        item.gameObject.SetActive(true);
        float triggetX = motionData.RandomizedRightOffset();
        float randomized_Duration = motionData.RandomizedDuration();
        Vector3 angleStart = Vector3.forward * motionData.RandomizedStartAngle();
        Vector3 angleDestination = angleStart + Vector3.forward * motionData.RandomizedDestinationAngle();
        Vector3 scaleStart = Vector3.one * motionData.ScaleStart;
        Vector3 scaleEnd = Vector3.one * motionData.ScaleEnd;
        item.transform.rotation = Quaternion.identity;

        // Waits for this item's whole tween before releasing it.
        yield return mono.StartCoroutine(EvalueteValue(randomized_Duration, progress =>
        {
            if(reverse)
            {
                // Flipping before the curves are read runs the path from B to A and the scale from
                // end to start.
                progress = 1-progress;
            }
            float rotationProgress = motionData.CurveRotationRemap.Evaluate(progress);
            float xOffsetProgress = motionData.CurveXOffset.Evaluate(progress);
            // One remapped value drives both position along the curve and scale, so they stay in
            // step.
            float bezieProgress = motionData.CurveProgressRemap.Evaluate(progress);
            item.RotationOffset.localEulerAngles = Vector3.Lerp(angleStart, angleDestination, rotationProgress);
            item.BodyHolder.localPosition = Vector3.right * (triggetX * xOffsetProgress);
            item.BodyHolder.localScale = Vector3.Lerp(scaleStart, scaleEnd, bezieProgress);
            // Sets the world facing on every frame, whatever the parent rotation is.
            item.BodyHolder.transform.forward = Vector3.left;
            item.transform.position = biser.EvaluatePosition(bezieProgress);
            if(Application.isEditor)
            {
                // Debug lines last one frame, so they are redrawn on every step.
                DebugDrawBiser(biser, DEBUG_DRAW_BEZIER_STEPS);
            }
        }));
        coroutinsHolder.RemoveAt(0);
        onReleaseItem?.SafeInvoke(item);
        onComplete?.SafeInvoke();
    }

    private static void DebugDrawBiser(
        BezierSegment biser, 
        int steps)
    {
        Debug.DrawLine(biser.PointA.Point, biser.PointA.Tangent,Color.green);
        Debug.DrawLine(biser.PointB.Point, biser.PointB.Tangent, Color.green);
        Vector3 prev = biser.PointA.Point;
        for (int i = 0; i <= steps; i++)
        {
            var next = biser.EvaluatePosition(i / (float)steps);
            Debug.DrawLine(prev, next, Color.blue);
            prev = next;
        }
    }

    public static void SafeInvoke(this Action action)
    {
        action?.Invoke();
    }

    public static void SafeInvoke<T>(this Action<T> action, T parameter)
    {
        action?.Invoke(parameter);
    }
}
