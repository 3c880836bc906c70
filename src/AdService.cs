using System;
using GoogleMobileAds.Api;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class AdService : MonoBehaviour
{
    private static AdService Instance;

    [SerializeField] private string androidBannerID = string.Empty;
    [SerializeField] private string iOSBannerID = string.Empty;

    [SerializeField] private string androidInterstitalID = string.Empty;
    [SerializeField] private string iOSInterstitalID = string.Empty;

    [SerializeField] private string androidVideoID = string.Empty;
    [SerializeField] private string iOSVideoID = string.Empty;

    [SerializeField] private string applovinID = string.Empty;

    [SerializeField] private int scoreThreshold = 10;
    [SerializeField] private int gameThreshold = 3;
    [SerializeField] private int minIntervalForEachAd = 30;
    [SerializeField] private int maxIntervalForEachAd = 60;

    [SerializeField] private float lastBestPercentage = 0.6f;

    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideoAd;

    private Action<bool> isVideoFinished;

    private bool isInterstitialAdEventSet;
    private bool isVideoAdEventSet;

    private bool isRewardEventFired;

    private int lastGameCounter;
    private float lastAdTimeCounter;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public static void Init()
    {
        Instance.InitAppLovinSDK();

        Instance.InitBannerAd();
        Instance.FetchVideoAd();
        Instance.FetchInterstitalAd();

        Instance.InitVideoAdEvents();
        Instance.InitInterstitalAdEvents();
    }

    private void InitBannerAd()
    {
        bannerView = new BannerView(GetBannerID(), AdSize.SmartBanner, AdPosition.Bottom);
        ShowBannerAd();
    }

    private void InitAppLovinSDK()
    {
        AppLovin.SetSdkKey(applovinID);
        AppLovin.InitializeSdk();
    }

    private void FetchVideoAd()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), GetVideoID());

        AppLovin.LoadRewardedInterstitial(null);
    }

    private void FetchInterstitalAd()
    {
        interstitialAd = new InterstitialAd(GetInterstitialID());
        interstitialAd.LoadAd(new AdRequest.Builder().Build());
        // the new ad has no close handler yet
        isInterstitialAdEventSet = false;
        InitInterstitalAdEvents();

        AppLovin.PreloadInterstitial(null);
    }

    private void InitInterstitalAdEvents()
    {
        if (!isInterstitialAdEventSet)
        {
            interstitialAd.OnAdClosed += OnInterstitialAdClosed;
            isInterstitialAdEventSet = true;
        }
    }

    private void OnInterstitialAdClosed(object sender, EventArgs e)
    {
        FetchInterstitalAd();
    }

    private void InitVideoAdEvents()
    {
        if (!isVideoAdEventSet)
        {
            rewardBasedVideoAd.OnAdRewarded += OnAdRewarded;
            rewardBasedVideoAd.OnAdClosed += OnVideoAdClosed;

            AppLovin.SetUnityAdListener(gameObject.name);

            isVideoAdEventSet = true;
        }
    }

    private void onAppLovinEventReceived(string events)
    {
        if (events.Contains("DISPLAYED"))
        {
        }
        else if (events.Contains("HIDDENINTER"))
        {
            FetchInterstitalAd();
        }
        else if (string.Equals(events, "LOADINTERFAILED"))
        {
        }
        else if (events.Contains("REWARDREJECTED"))
        {
            VideoFinished(false);
        }
        else if (events.Contains("USERCLOSEDEARLY "))
        {
            VideoFinished(false);
        }
        else if (events.Contains("REWARDAPPROVEDINFO"))
        {
            VideoFinished(true);
        }
        else if (events.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (events.Contains("HIDDENREWARDED"))
        {
            FetchVideoAd();
        }
    }

    private void OnAdRewarded(object sender, Reward e)
    {
        VideoFinished(true);
    }

    private void OnVideoAdClosed(object sender, EventArgs e)
    {
        // after OnAdRewarded this does nothing; closed before the reward, the video was skipped
        VideoFinished(false);
    }

    private void VideoFinished(bool isFinished)
    {
        if(!isRewardEventFired)
        {
            isRewardEventFired = true;

            if (isVideoFinished != null)
            {
                isVideoFinished(isFinished);
            }
            FetchVideoAd();
        }
    }

    private string GetBannerID()
    {
#if UNITY_IOS
        return iOSBannerID;
#else
        return androidBannerID;
#endif
    }

    private string GetInterstitialID()
    {
#if UNITY_IOS
        return iOSInterstitalID;
#else
        return androidInterstitalID;
#endif
    }

    private string GetVideoID()
    {
#if UNITY_IOS
        return iOSVideoID;
#else
        return androidVideoID;
#endif
    }

    public static void ShowBannerAd()
    {
        AppLovin.ShowAd(-10000f, -50000f);
    }

    public static void ShowInterstitialAd()
    {
        Instance.DoReset();

        if (AppLovin.HasPreloadedInterstitial(null))
        {
            AppLovin.ShowInterstitial();
        }
        else if (Instance.interstitialAd.IsLoaded())
        {
            Instance.interstitialAd.Show();
        }
    }

    public static void ShowVideoAd(Action<bool> isVideoFinished = null)
    {
        Instance.DoReset();

        if (AppLovin.IsIncentInterstitialReady(null))
        {
            Instance.isRewardEventFired = false;

            Instance.isVideoFinished = isVideoFinished;
            AppLovin.ShowRewardedInterstitial();
        }
        else if (Instance.rewardBasedVideoAd.IsLoaded())
        {
            Instance.isRewardEventFired = false;

            Instance.isVideoFinished = isVideoFinished;
            Instance.rewardBasedVideoAd.Show();
        }
    }

    public static void HideBannerAd()
    {
        AppLovin.HideAd();
    }

    public static bool IsToOfferInterstitalAd()
    {
        if (Instance.lastGameCounter >= Instance.gameThreshold &&
            Instance.lastAdTimeCounter >= Instance.minIntervalForEachAd ||
            Instance.lastAdTimeCounter >= Instance.maxIntervalForEachAd)
        {
            return true;
        }

        return false;
    }

    public static bool IsVideoAvailable()
    {
        if (IStore.IsPurchased(".removead"))
        {
            return false;
        }

        return AppLovin.IsIncentInterstitialReady(null) || Instance.rewardBasedVideoAd.IsLoaded();
    }

    // Update is called once per frame
    private void Update()
    {
        // increase counter
        if (GlobalData.isInGamePlay && !GlobalData.isInTutorial && !GlobalData.isInPause)
        {
            lastAdTimeCounter += Time.deltaTime;
        }
    }

    private void DoReset()
    {
        lastAdTimeCounter = 0;
        lastGameCounter = 0;
    }
}
