// Stand-in for the IronSource ads SDK's rewarded-video events, raised by the IronSource stand-in.
using System;

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    internal static void Rewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    internal static void Closed()
    {
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}
