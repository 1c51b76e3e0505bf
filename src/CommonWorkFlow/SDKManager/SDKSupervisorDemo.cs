/*
 * Singleton component that survives scene loads. InitSDKDemoInLoadingScreen loads saved progress
 * first, then starts loading a rewarded video. It also wraps video playback so the reward callback
 * depends on a completed view, and it forwards design events to GameAnalytics.
 */
using CommonWorkFlow;
using CommonWorkFlow.SDKManager;
using GameAnalyticsSDK;
using RewardedAds;
using UnityEngine;

/// <summary>
/// The game's face to the platform: saved data, rewarded videos, store review and analytics.
/// </summary>
public class SDKSupervisorDemo : MonoBehaviour, ISupervisorCore
{
    public static SDKSupervisorDemo _ins;
    public DBManager _dBManager;
    public bool ShowReview = true;

    public bool HasVideoADS
    {
        get { return RewardedVideo.IsReady; }
    }

    public bool ADSPlaying
    {
        get { return RewardedVideo.IsShowing; }
    }

    void Awake()
    {
        // _ins is the latest instance to wake; DontDestroyOnLoad keeps this object when scene 1
        // replaces scene 0.
        _ins = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InitSDKDemoInLoadingScreen()
    {
        init();
        DeployPlatform();
        DeployUsefullFunc();
        DeployStatistical();
    }

    public void init()
    {
        _dBManager = new DBManager();
        _dBManager.LoadData();
    }

    public void DeployPlatform()
    {
        RewardedVideo.Load();
    }

    public void DeployUsefullFunc()
    {
    }

    public void DeployStatistical()
    {
    }

    //onWatched runs only when the video was watched to the end
    public void ShowADS(int adType, int adPlace, Callback onWatched)
    {
        RewardedVideo.Show(watched =>
        {
            if (watched && onWatched != null)
            {
                onWatched();
            }
        });
    }

    public string GetReviewUrl()
    {
        // A Google Play details link built from this app's identifier.
        return "market://details?id=" + Application.identifier;
    }

    public bool IsShowReview()
    {
        return ShowReview;
    }

    public bool IsShowBT()
    {
        return GameController._instance.EditorTest;
    }

    public void FBDataPurchase(float price, int count)
    {
        GameAnalytics.NewDesignEvent("Purchase:" + price + ":" + count);
    }

    public static void GADesignEvent(string id, params string[] parts)
    {
        // With no parts the id is sent alone; GADesignEvent("Level", "3", "Win") sends
        // "Level:3:Win".
        GameAnalytics.NewDesignEvent(parts.Length == 0 ? id : id + ":" + string.Join(":", parts));
    }

    public static void GADesignEvent_NoKey(string id)
    {
        GameAnalytics.NewDesignEvent(id);
    }
}
