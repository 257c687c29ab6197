// Stand-in for the IronSource rewarded-video wrapper: a video is always available, plays for one frame
// and completes.
using System;
using UnityEngine;

public class IronSourceManager
{
    public static readonly IronSourceManager instance = new IronSourceManager();

    public static bool IsRVAvailable => true;

    public void ShowRV(Action<bool> onDone, string placement = "DefaultRewardedVideo")
    {
        Debug.Log("IronSource: rewarded video " + placement);
        Action finished = null;
        finished = () =>
        {
            Engine.Updated -= finished;
            Debug.Log("IronSource: rewarded video completed " + placement);
            onDone?.Invoke(true);
        };
        Engine.Updated += finished;
    }
}
