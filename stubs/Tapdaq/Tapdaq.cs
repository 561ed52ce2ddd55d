// Stand-in for the Tapdaq ad SDK (Tapdaq namespace): no network. Init raises TapdaqConfigLoaded on the
// next frame; a Load call makes that ad ready and raises AdAvailable; showing a ready ad raises AdClosed
// (and RewardVideoValidated with a valid reward for a rewarded video). Callbacks come from the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    /// <summary>
    /// Readiness lives only in memory. Each Load marks one ad type and tag ready, each successful
    /// Show uses that mark up, so one Load covers one Show, and every callback waits for the frame
    /// loop through Post.
    /// </summary>
    public enum TDMBannerSize { TDMBannerStandard, TDMBannerLarge, TDMBannerMedium, TDMBannerFull, TDMBannerLeaderboard, TDMBannerSmartPortrait, TDMBannerSmartLandscape }

    public enum TDBannerPosition { Top, Bottom }

    public class TDSettings
    {
        static TDSettings instance;
        public string ios_applicationID = "";
        public string ios_clientKey = "";
        public string android_applicationID = "";
        public string android_clientKey = "";

        public static TDSettings getInstance()
        {
            if (instance == null) instance = new TDSettings();
            return instance;
        }
    }

    public class TDAdError
    {
        public string message;
    }

    public class TDAdEvent
    {
        public string adType;
        public string message;
        public string tag;
        public TDAdEvent(string adType, string message, string tag) { this.adType = adType; this.message = message; this.tag = tag; }
    }

    public class TDVideoReward
    {
        public string Tag;
        public string RewardName;
        public int RewardAmount;
        public bool RewardValid;
    }

    public static class TDCallbacks
    {
        public static event Action TapdaqConfigLoaded;
        public static event Action<TDAdError> TapdaqConfigFailedToLoad;
        public static event Action<TDAdEvent> AdAvailable;
        public static event Action<TDAdEvent> AdError;
        public static event Action<TDAdEvent> AdClosed;
        public static event Action<TDVideoReward> RewardVideoValidated;

        internal static void RaiseConfigLoaded() { if (TapdaqConfigLoaded != null) TapdaqConfigLoaded(); }
        internal static void RaiseAdAvailable(TDAdEvent e) { if (AdAvailable != null) AdAvailable(e); }
        internal static void RaiseAdClosed(TDAdEvent e) { if (AdClosed != null) AdClosed(e); }
        internal static void RaiseRewardVideoValidated(TDVideoReward r) { if (RewardVideoValidated != null) RewardVideoValidated(r); }
    }

    public static class AdManager
    {
        static readonly HashSet<string> ready = new HashSet<string>();
        static bool bannerReady, bannerShown;

        public static void Init()
        {
            Post(TDCallbacks.RaiseConfigLoaded);
        }

        public static void LoadInterstitial(string tag) { Load("INTERSTITIAL", tag); }
        public static void LoadVideo(string tag) { Load("VIDEO", tag); }
        public static void LoadRewardedVideo(string tag) { Load("REWARD_AD", tag); }

        public static bool IsInterstitialReady(string tag) { return ready.Contains("INTERSTITIAL/" + tag); }
        public static bool IsVideoReady(string tag) { return ready.Contains("VIDEO/" + tag); }
        public static bool IsRewardedVideoReady(string tag) { return ready.Contains("REWARD_AD/" + tag); }

        public static void ShowInterstitial(string tag) { Show("INTERSTITIAL", tag); }
        public static void ShowVideo(string tag) { Show("VIDEO", tag); }

        /// <summary>
        /// The hashed user id is not used. The reward reported is fixed: one unit named reward,
        /// marked valid.
        /// </summary>
        public static void ShowRewardVideo(string tag, string hashedUserId)
        {
            if (Show("REWARD_AD", tag))
                Post(() => TDCallbacks.RaiseRewardVideoValidated(new TDVideoReward { Tag = tag, RewardName = "reward", RewardAmount = 1, RewardValid = true }));
        }

        /// <summary>
        /// The size is ignored. The banner is always reported as available under the tag default,
        /// and nothing is drawn by ShowBanner.
        /// </summary>
        public static void RequestBanner(TDMBannerSize size)
        {
            bannerReady = true;
            Post(() => TDCallbacks.RaiseAdAvailable(new TDAdEvent("BANNER", null, "default")));
        }

        public static bool IsBannerReady() { return bannerReady; }

        public static void ShowBanner(TDBannerPosition position)
        {
            if (bannerReady) bannerShown = true;
            Debug.Log("Tapdaq banner shown: " + bannerShown + " at " + position);
        }

        public static void HideBanner()
        {
            bannerShown = false;
            Debug.Log("Tapdaq banner hidden");
        }

        public static void OnApplicationPause(bool isPaused) { }

        static void Load(string adType, string tag)
        {
            ready.Add(adType + "/" + tag);
            Post(() => TDCallbacks.RaiseAdAvailable(new TDAdEvent(adType, null, tag)));
        }

        static bool Show(string adType, string tag)
        {
            if (!ready.Remove(adType + "/" + tag))
            {
                Debug.Log("Tapdaq " + adType + " not ready for tag " + tag);
                return false;
            }
            Debug.Log("Tapdaq showing " + adType + " for tag " + tag);
            Post(() => TDCallbacks.RaiseAdClosed(new TDAdEvent(adType, null, tag)));
            return true;
        }

        // Callbacks reach the game from the frame loop, as the SDK's native bridge sends them, not
        // from inside the call that caused them.
        static void Post(Action callback)
        {
            EngineLoop.Schedule(Time.time, callback);
        }
    }
}
