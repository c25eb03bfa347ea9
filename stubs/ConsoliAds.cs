// Plain stand-in for the ConsoliAds ad SDK (not the real one). An interstitial is only written to
// the log and counted; a rewarded video counts as watched to its end. It never removes ads.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public static int interstitialsShown;

    public static event Action onRewardedVideoAdShownEvent;
    public static event Action onRewardedVideoAdCompletedEvent;

    public void ShowInterstitial(int index)
    {
        interstitialsShown++;
        Debug.Log("ConsoliAds: interstitial " + index + " would show");
    }

    public void ShowRewardedVideo(int index)
    {
        onRewardedVideoAdShownEvent?.Invoke();
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}
