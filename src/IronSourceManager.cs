using System;

/// <summary>
/// The game's rewarded videos through the IronSource SDK, reported to analytics as shown and
/// completed.
/// </summary>
public class IronSourceManager
{
    public static readonly IronSourceManager instance = new IronSourceManager();

    private Action<bool> _onDone;

    public static bool IsRVAvailable => IronSource.Agent.isRewardedVideoAvailable();

    private IronSourceManager()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnClosed;
    }

    public void ShowRV(Action<bool> onDone, string placement = "DefaultRewardedVideo")
    {
        _onDone = onDone;
        IronSource.Agent.showRewardedVideo(placement);
        AnalyticsManager.SendRVShownEvent();
    }

    private void OnRewarded(IronSourcePlacement placement)
    {
        AnalyticsManager.SendRVCompletedEvent();
        Finish(true);
    }

    /// <summary>
    /// A video closed before its reward calls back false; after it, the callback is already spent.
    /// </summary>
    private void OnClosed()
    {
        Finish(false);
    }

    private void Finish(bool rewarded)
    {
        var onDone = _onDone;
        _onDone = null;
        onDone?.Invoke(rewarded);
    }
}
