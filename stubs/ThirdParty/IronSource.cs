// Stand-in for the ironSource ads SDK (not on this machine): a rewarded video is always available;
// showing one logs it and raises opened/started/ended/rewarded/closed to the subscribers.
using System;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource s_Agent = new IronSource();

    public static IronSource Agent
    {
        get { return s_Agent; }
    }

    /// <summary>
    /// Only logs the key; ironSource's init starts the SDK with it.
    /// </summary>
    public void init(string appKey)
    {
        Debug.Log("ironSource: init " + appKey);
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public void showRewardedVideo()
    {
        Debug.Log("ironSource: rewarded video shown");
        IronSourceEvents.RaiseRewardedVideo(new IronSourcePlacement());
    }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    /// <summary>
    /// Never raised in this stub, nor is onRewardedVideoAdShowFailedEvent, though the SDK raises
    /// both.
    /// </summary>
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseRewardedVideo(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

/// <summary>
/// Carries no placement name or reward here, unlike ironSource's getRewardName and getRewardAmount.
/// </summary>
public class IronSourcePlacement
{
}

public class IronSourceError
{
}
