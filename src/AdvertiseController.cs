/*
 * Keeps one AdvertiseController alive across scene loads, sets up the Tapdaq ad SDK and passes its
 * callbacks on as static C# events that other scripts subscribe to. Awake writes the app
 * credentials and calls AdManager.Init. Once the config-loaded callback arrives, it preloads ads
 * for the single placement tag. Public methods take an int ad type code (1 interstitial, 2 video,
 * 3 rewarded) to check, load or show an ad. A nonzero "AdRemoved" PlayerPrefs value stops
 * interstitial, video and banner preloading and banner calls, but rewarded video is still loaded.
 */
using UnityEngine;
using Tapdaq;
using UnityEngine.SceneManagement;

public class AdvertiseController : MonoBehaviour
{

    /// <summary>
    /// Set only by the first Awake; later copies are destroyed, so this keeps pointing at the
    /// surviving object.
    /// </summary>
    public static AdvertiseController Instance = null;

    public delegate void VideoAdClosed();
    public static event VideoAdClosed onVideoAdClosed;

    public delegate void InterstitialAdClosed();
    public static event InterstitialAdClosed onInterstitialAdClosed;

    /// <summary>
    /// Finished carries the SDK's RewardValid value from OnRewardVideoValidated.
    /// </summary>
    public delegate void RewardedAdCompleted(bool Finished);
    public static event RewardedAdCompleted onRewardedAdCompleted;

    /// <summary>
    /// Raised with true when a rewarded ad loads, and with false on a rewarded load error, but only
    /// while the active scene is named "scene".
    /// </summary>
    public delegate void RewardedAdAvailable(bool Available);
    public static event RewardedAdAvailable onRewardedAdAvailable;

    public delegate void VideoAdAvailable();
    public static event VideoAdAvailable onVideoAdAvailable;

    public delegate void InterstitialAdAvailable();
    public static event InterstitialAdAvailable onInterstitialAdAvailable;

    /// <summary>
    /// Static, so it outlives scene loads; the first instance to reach Awake claims it.
    /// </summary>
    private static bool created = false;

    /// <summary>
    /// The one placement tag used by every load, readiness check and show call in this class.
    /// </summary>
    string AdTag = "main_menu";
    // Use this for initialization
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            Instance = this;
        }
        else
        {
            // The duplicate is destroyed, and the return below keeps it from re-applying settings
            // or calling Init a second time.
            Destroy(this.gameObject);
            return;
        }
        // Credentials must be in TDSettings before AdManager.Init runs below.
        TDSettings.getInstance().ios_applicationID = "YOUR_TAPDAQ_IOS_APPLICATION_ID";
        TDSettings.getInstance().ios_clientKey = "YOUR_TAPDAQ_CLIENT_KEY";

        TDSettings.getInstance().android_applicationID = "YOUR_TAPDAQ_ANDROID_APPLICATION_ID";
        TDSettings.getInstance().android_clientKey = "YOUR_TAPDAQ_CLIENT_KEY";

        AdManager.Init();
        print("Start");
    }

    /// <summary>
    /// Handlers are attached here and removed in OnDisable, so a disabled or destroyed controller
    /// no longer receives SDK callbacks.
    /// </summary>
    void OnEnable()
    {
        TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        TDCallbacks.TapdaqConfigFailedToLoad += OnTapdaqConfigFailToLoad;
        TDCallbacks.AdAvailable += OnAdAvailable;
        TDCallbacks.AdError += OnAdError;
        TDCallbacks.AdClosed += OnAdClosed;
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
    }

    void OnDisable()
    {
        TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
        TDCallbacks.TapdaqConfigFailedToLoad -= OnTapdaqConfigFailToLoad;
        TDCallbacks.AdAvailable -= OnAdAvailable;
        TDCallbacks.AdError -= OnAdError;
        TDCallbacks.AdClosed -= OnAdClosed;
        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
    }

    void OnTapdaqConfigLoaded()
    {
        print("Tapdaq Ready to use");
        // A missing "AdRemoved" key counts as 0, so ads load by default.
        if(PlayerPrefs.GetInt("AdRemoved", 0) == 0)
        {
            AdManager.LoadInterstitial(AdTag);
            AdManager.LoadVideo(AdTag);

            AdManager.RequestBanner(TDMBannerSize.TDMBannerMedium);
        }
        // Outside the AdRemoved check, so rewarded video is preloaded even after ads are removed.
        AdManager.LoadRewardedVideo(AdTag);
    }

    void OnTapdaqConfigFailToLoad(TDAdError error)
    {
        print("Tapdaq failed to initialise:\t" + error.message);
    }

    void OnAdAvailable(TDAdEvent e)
    {
        print("Tapdaq Ad Loaded of type :\t" + e.adType);
        // Ad types are matched as exact strings; any other type is only logged.
        if(e.adType == "REWARD_AD")
        {
            // Raising an event that has no subscribers would throw a NullReferenceException, so
            // each raise is guarded.
            if(onRewardedAdAvailable != null)
            {
                onRewardedAdAvailable(true);
            }
        } else if(e.adType == "INTERSTITIAL")
        {
            if (onInterstitialAdAvailable != null)
            {
                onInterstitialAdAvailable();
            }
        } else if(e.adType == "VIDEO")
        {
            if (onVideoAdAvailable != null)
            {
                onVideoAdAvailable();
            }
        }
    }

    void OnAdError(TDAdEvent e)
    {
        print("Tapdaq Ad Error on Load of type :\t" + e.adType);
        // Load errors for other ad types are only logged.
        if(e.adType == "REWARD_AD")
        {
            if (SceneManager.GetActiveScene().name == "scene")
            {
                if (onRewardedAdAvailable != null)
                {
                    onRewardedAdAvailable(false);
                }
            }
        }
    }

    void OnAdClosed(TDAdEvent e)
    {
        print("Tapdaq Ad closed of type :\t" + e.adType);
        // Rewarded ads are not reported here; their outcome arrives through
        // OnRewardVideoValidated.
        if (e.adType == "INTERSTITIAL")
        {
            if (onInterstitialAdClosed != null)
            {
                onInterstitialAdClosed();
            }
        }
        else if (e.adType == "VIDEO")
        {
            if (onVideoAdClosed != null)
            {
                onVideoAdClosed();
            }
        }
    }
    
    void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        print("Tapdaq rewarded video Ad validation :\t" + videoReward.RewardValid);
        if(onRewardedAdCompleted != null)
        {
            onRewardedAdCompleted(videoReward.RewardValid);
        }
    }

    /// <summary>
    /// Passes pause and resume on to the SDK.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        AdManager.OnApplicationPause(pauseStatus);
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Code 0 and any code above 3 return false. For example, IsCached(3) asks whether a rewarded
    /// video is ready for the "main_menu" tag.
    /// </summary>
    public bool IsCached(int adType)
    {
        if (adType == 0)
        {
            return false;
        }
        else if (adType == 1)
        {
            return AdManager.IsInterstitialReady(AdTag);
        }
        else if (adType == 2)
        {
            return AdManager.IsVideoReady(AdTag);
        }
        else if (adType == 3)
        {
            return AdManager.IsRewardedVideoReady(AdTag);
        }
        return false;
    }

    /// <summary>
    /// Unlike the config-loaded handler, this does not check AdRemoved.
    /// </summary>
    public void CacheAd(int adType)
    {
        if (adType == 0)
        {
            return;
        }
        else if (adType == 1)
        {
            AdManager.LoadInterstitial(AdTag);
        }
        else if (adType == 2)
        {
            AdManager.LoadVideo(AdTag);
        }
        else if (adType == 3)
        {
            AdManager.LoadRewardedVideo(AdTag);
        }
    }
    
    /// <summary>
    /// Does not check readiness, so callers can use IsCached first.
    /// </summary>
    public void ShowAd(int adType)
    {
        if (adType == 0)
        {
            return;
        }
        else if (adType == 1)
        {
            AdManager.ShowInterstitial(AdTag);
        }
        else if (adType == 2)
        {
            AdManager.ShowVideo(AdTag);
        }
        else if (adType == 3)
        {
            AdManager.ShowRewardVideo(AdTag, null);
        }
    }
    
    /// <summary>
    /// If no banner is ready, this only requests a medium banner; a later call, made after it
    /// loads, shows it at the top.
    /// </summary>
    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("AdRemoved", 0) == 0)
        {
            if (AdManager.IsBannerReady())
            {
                AdManager.ShowBanner(TDBannerPosition.Top);
            }
            else
            {
                AdManager.RequestBanner(TDMBannerSize.TDMBannerMedium);
            }
        }
    }

    public void HideBanner()
    {
        if (PlayerPrefs.GetInt("AdRemoved", 0) == 0)
        {
            AdManager.HideBanner();
        }
    }

}
