/*
 * Keeps one rewarded video ready on the shared RewardBasedVideoAd instance. Start subscribes the
 * seven event handlers and asks for the first ad, and the close handler asks for the next one.
 * Every handler only overwrites the static OutputMessage, and Update turns changes of that message
 * into log lines. The request, load and show calls go through RewardBasedVideoAd.Instance each
 * time, and the object holds no other state.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Rewarded video through Google Mobile Ads: one video is requested on Start and again after
/// each close, ShowVideoAds plays it when loaded. Each ad event is written to OutputMessage,
/// which Update logs once per change.
/// </summary>
public class AdsGoogle : MonoBehaviour
{
    /// <summary>
    /// Static, so the message is shared by every AdsGoogle instance, and any instance's Update may
    /// log it.
    /// </summary>
    public static string OutputMessage = string.Empty;

    private const string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Starts empty like OutputMessage, so nothing is logged until a handler or ShowVideoAds sets a
    /// message.
    /// </summary>
    private string m_lastLogged = string.Empty;

    public void Start()
    {
        // A second Start call returns here, because subscribing again would run each handler twice
        // per event.
        if (rewardBasedVideo != null)
        {
            return;
        }

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        RequestRewardBasedVideo();
    }

    public void Update()
    {
        // This is a value comparison. If two events arrive in one frame, only the later message is
        // logged, and the same text set twice in a row is logged once.
        if (OutputMessage != m_lastLogged)
        {
            m_lastLogged = OutputMessage;
            Debug.Log("AdsGoogle: " + OutputMessage);
        }
    }

    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // The load result arrives later through OnAdLoaded or OnAdFailedToLoad.
        RewardBasedVideoAd.Instance.LoadAd(request, adUnitId);
    }

    public void ShowVideoAds()
    {
        // When no ad is loaded, the call only sets a message and makes no new request here.
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        else
        {
            OutputMessage = "Reward based video ad is not ready yet";
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        OutputMessage = "HandleRewardBasedVideoLoaded event received";
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // args may be null, so the message then ends with an empty text.
        OutputMessage = "HandleRewardBasedVideoFailedToLoad event received with message: " + (args != null ? args.Message : string.Empty);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        OutputMessage = "HandleRewardBasedVideoOpened event received";
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        OutputMessage = "HandleRewardBasedVideoStarted event received";
    }

    // The shown video is used up: load the next one.
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        OutputMessage = "HandleRewardBasedVideoClosed event received";
        // The next ad is requested as soon as this one closes, so it can be loading before the
        // next ShowVideoAds.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        OutputMessage = args != null
            ? "HandleRewardBasedVideoRewarded event received for " + args.Amount + " " + args.Type
            : "HandleRewardBasedVideoRewarded event received";
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        OutputMessage = "HandleRewardBasedVideoLeftApplication event received";
    }
}
