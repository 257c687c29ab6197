/*
 * Extensions that build TimeSpans from seconds and format them as clock or letter strings, with
 * whole days folded into the hour count.
 */
using System;
using UnityEngine;

public static class TimeSpanUtil
{
    public static TimeSpan AsTimeSpanFromSeconds(this int value)
    {
        return TimeSpan.FromSeconds(value);
    }

    public static TimeSpan AsTimeSpanFromSeconds(this float value)
    {
        // The cast truncates toward zero, so 2.9 becomes 2 seconds and -1.5 becomes -1.
        return ((int)value).AsTimeSpanFromSeconds();
    }
    
    public static string GetFormattedTime(this TimeSpan timespan)
    {
        var hours = timespan.Hours;
        if (timespan.Days > 0)
        {
            hours += timespan.Days * 24;
        }

        // 1 day 2 h 3 m 4 s formats as "26:03:04".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, timespan.Minutes, timespan.Seconds);
    }

    public static string GetLetterFormattedTime(this TimeSpan timespan)
    {
        var hours = timespan.Hours;
        var minutes = timespan.Minutes;
        if (timespan.Days > 0)
        {
            hours += timespan.Days * 24;
        }

        // Picks the largest nonzero unit: 45 s gives "45s", 3 m 5 s gives "03m  05s", and anything
        // with hours drops seconds, so 26 h 3 m gives "26h 03m".
        if (hours <= 0 && minutes <= 0)
        {
            return string.Format("{0:D2}s", timespan.Seconds);
        }
        else if (hours <= 0 && minutes > 0)
        {
            return string.Format("{0:D2}m  {1:D2}s", timespan.Minutes, timespan.Seconds);
        }
        else
        {
            return string.Format("{0:D2}h {1:D2}m", hours, timespan.Minutes);
        }
    }

    public static string GetHourFormattedTime(this TimeSpan timespan)
    {
        var hours = timespan.Hours;
        if (timespan.Days > 0)
        {
            hours += timespan.Days * 24;
        }

        // Only the hour count with a trailing space, such as "5h ".
        return string.Format("{0:D1}h ", hours);
    }

    public static string GetMinutesFormattedTime(this TimeSpan timespan)
    {
        // Hours and days are ignored: 1 h 2 m 3 s gives "02:03".
        return $"{timespan.Minutes.ToString().PadLeft(2, '0')}:{timespan.Seconds.ToString().PadLeft(2, '0')}";
    }
}
