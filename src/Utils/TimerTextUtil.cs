/*
 * Drives a stopwatch label as a coroutine that rewrites the text once a second until the caller
 * stops it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    public static class TimerTextUtil
    {
        /// <summary>
        /// Every stopwatch reuses this one wait object, so no new one is allocated on each tick.
        /// </summary>
        private static readonly WaitForSeconds _waitForSecond = new(1f);

        public static IEnumerator RunStopwatch(Text text, float startTime)
        {
            while (true)
            {
                // startTime must be on the Time.time clock; the hour-based format is used only
                // once an hour has passed.
                var elapsed = TimeSpan.FromSeconds(Time.time - startTime);
                text.text = elapsed.TotalHours >= 1 ? TimeSpanUtil.GetFormattedTime(elapsed) : TimeSpanUtil.GetMinutesFormattedTime(elapsed);
                yield return _waitForSecond;
            }
        }
    }
}
