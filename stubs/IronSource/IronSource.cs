// Stand-in for the IronSource ads SDK's agent: a rewarded video is always available; a shown video
// is rewarded, then closed, on the next frame.
using System;
using UnityEngine;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public void showRewardedVideo(string placementName)
    {
        Debug.Log("IronSource: rewarded video " + placementName);
        Action watched = null;
        watched = () =>
        {
            Engine.Updated -= watched;
            IronSourceEvents.Rewarded(new IronSourcePlacement());
            IronSourceEvents.Closed();
        };
        Engine.Updated += watched;
    }
}
