// The service controllers that the SelectGame scene makes: ads, billing, analytics, cloud downloads,
// push and sharing, called directly in a play session in this process.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests
{
    /// <summary>Records the messages a controller sends back to the object handed to it.</summary>
    class Inbox : MonoBehaviour
    {
        /// <summary>
        /// Filled in arrival order, so tests compare it with an exact sequence of messages.
        /// </summary>
        public readonly List<string> Got = new List<string>();
        void CoinPack2Purchased() => Got.Add("CoinPack2Purchased");
        void RemoveAdPurchased() => Got.Add("RemoveAdPurchased");
        void DownloadFinished() => Got.Add("DownloadFinished");
        void DownloadFailed() => Got.Add("DownloadFailed");
        /// <summary>
        /// Stores the JSON text itself rather than a method name, so a test can compare the
        /// downloaded content.
        /// </summary>
        void UpdateDownloadedJSON(string json) => Got.Add(json);
    }

    /// <summary>
    /// A receiver that the code under test finds by name is made by passing that name, as with
    /// PackScreenGenerator below.
    /// </summary>
    static Inbox NewInbox(string name = "Inbox") => new GameObject(name).AddComponent<Inbox>();

    /// <summary>
    /// Read afresh each time; restarting the session begins new output, so checks after a Restart
    /// see only the new session's lines.
    /// </summary>
    static string Log => PlaySession.Output.ToString();

    /// <summary>A fresh session on the same data folder, with these PlayerPrefs saved first.</summary>
    static string Restart(string data, string key, int value)
    {
        // Saving before Start writes the key into the data folder, so the new session reads it at
        // startup; the short wait lets start-up loading log before the caller checks.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        PlaySession.Start(dataDir: data);
        PlaySession.Run("wait 0.1");
        return data;
    }

    [Fact]
    public void AdsLoadAtStartShowWhenReadyAndStayOffOnceRemoved()
    {
        // One data folder is kept so that Restart can reuse it with AdRemoved set.
        string data = Player.NewDataDir();
        PlaySession.Start(dataDir: data);
        PlaySession.Run("wait 0.1");
        foreach (var type in new[] { "INTERSTITIAL", "VIDEO", "REWARD_AD" })
            Assert.Contains("Tapdaq Ad Loaded of type :\t" + type, Log);
        var seen = new List<string>();
        AdvertiseController.onInterstitialAdClosed += () => seen.Add("interstitial closed");
        AdvertiseController.onRewardedAdCompleted += valid => seen.Add("rewarded " + valid);
        var ads = GameObject.Find("AdvertiseController").GetComponent<AdvertiseController>();
        // Type 1 gives the interstitial close event and type 3 the rewarded one, in the order seen
        // below.
        ads.ShowAd(1);
        ads.ShowAd(3);
        PlaySession.Run("wait 0.1");
        ads.ShowAd(1); // shown already: nothing is ready until it is cached again
        PlaySession.Run("wait 0.1");
        // Only two events arrive, because the second ShowAd(1) finds no interstitial cached yet.
        Assert.Equal(new[] { "interstitial closed", "rewarded True" }, seen);
        Assert.False(ads.IsCached(1));

        // With AdRemoved saved as 1, only the rewarded ad loads, and the banner calls log nothing.
        Restart(data, "AdRemoved", 1);
        Assert.Contains("Tapdaq Ad Loaded of type :\tREWARD_AD", Log);
        Assert.DoesNotContain("INTERSTITIAL", Log);
        Assert.DoesNotContain("BANNER", Log);
        AdvertiseController.Instance.ShowBanner();
        AdvertiseController.Instance.HideBanner();
        PlaySession.Run("wait 0.1");
        Assert.DoesNotContain("banner", Log);
    }

    [Fact]
    public void UnpaidPurchaseFailsAndOnlyACompletedOneCreditsCoinsOrRemovesAds()
    {
        PlaySession.Start();
        var inbox = NewInbox();
        // Index 1 is the CoinPack2 product, as the failure message shows; the store leaves it
        // unpaid, so no coins are added and no message arrives.
        IAPController.Instance.BuyNonConsumable(1, inbox.gameObject);
        PlaySession.Run("wait 0.1");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'CoinPack2', PurchaseFailureReason: UserCancelled", Log);
        // 300 is the coin count of a fresh data folder.
        Assert.Equal(300, PlayerPrefs.GetInt("Coins"));
        Assert.Empty(inbox.Got);

        // The test's own call completes the purchases the store left open.
        foreach (var id in new[] { "CoinPack2", "RemovingAds" })
            IAPController.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.NonConsumable), true)));
        // The inbox was handed only to BuyNonConsumable, yet it gets both messages, so the
        // controller keeps it for later completions; CoinPack2 adds the coins at index 1 of
        // SDKIDs.IAPReturnCoins and RemovingAds sets AdRemoved.
        Assert.Equal(300 + SDKIDs.IAPReturnCoins[1], PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdRemoved"));
        Assert.Equal(new[] { "CoinPack2Purchased", "RemoveAdPurchased" }, inbox.Got);

        // The session runs as Android, so restoring is refused and only logged.
        IAPController.Instance.RestorePurchases();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log);
    }

    [Fact]
    public void AnalyticsEventsReachEachServiceWithTheHelpersParameters()
    {
        PlaySession.Start();
        // The helpers add Game and, for Bonza, Level and Time from their arguments, and send the
        // same event to both DevToDev and Amplitude.
        BonzaAnalyticsHelper.AnalyticsEvent("BonzaLevelCompmleted", 3, 42);
        WordSearchAnalyticsHelper.AnalyticsEvent("WordSearchLevelLoaded");
        AmplitudeController.instance.AnalyticEvent("Opened");
        GameAnalyticsController.instance.AnalyticEvent("Opened");
        Assert.Contains("DevToDev event: BonzaLevelCompmleted Game=Bonza, Level=3, Time=42", Log);
        Assert.Contains("Amplitude event: BonzaLevelCompmleted Game=Bonza, Level=3, Time=42", Log);
        // The trailing newline shows that the WordSearch event carries no parameter besides Game.
        Assert.Contains("DevToDev event: WordSearchLevelLoaded Game=WordSearch\n", Log);
        // A direct Amplitude call sends the name with no parameters.
        Assert.Contains("Amplitude event: Opened\n", Log);
        Assert.Contains("GameAnalytics design event: Opened", Log);
    }

    /// <summary>
    /// Writes one entry holding the text into a new zip; the using declarations dispose the writer
    /// before the archive, so the text is flushed into the entry first.
    /// </summary>
    internal static void Zip(string zip, string entry, string text)
    {
        using var archive = ZipFile.Open(zip, ZipArchiveMode.Create);
        using var writer = new StreamWriter(archive.CreateEntry(entry).Open());
        writer.Write(text);
    }

    [Fact]
    public void PacksDownloadFromTheStorageFolder()
    {
        string storage = Player.NewDataDir();
        // The storage folder reaches the controller through this variable; the finally clears it
        // so that later tests don't inherit it.
        Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", storage);
        try
        {
            // Only Animals.zip exists, so the Plants download below fails.
            Zip(Path.Combine(storage, "Animals.zip"), "Animals/Maps/1.txt", "level one");
            Directory.CreateDirectory(Path.Combine(storage, "PackData"));
            File.WriteAllText(Path.Combine(storage, "PackData/PackJSON.txt"), "{\"Packs\":[]}");
            PlaySession.Start();
            var firebase = FirebaseController.instance;
            // The dependency check ends on another thread, in real time rather than game time.
            var storageField = typeof(FirebaseController).GetField("storage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Waits up to 5 seconds of real time for the private storage field to be set.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => storageField.GetValue(firebase) != null, 5000));
            var inbox = NewInbox();
            // Download results come back to this object as DownloadFinished or DownloadFailed.
            firebase.SetObjectToCallBack(inbox.gameObject);
            foreach (var (pack, job) in new[] { ("Animals", "DownloadPack"), ("Plants", "DownloadPack") })
            {
                firebase.SetPackName(pack);
                firebase.DownloadLockedPack(job);
                // 1.2 seconds of game time lets each download finish before the next pack name is
                // set.
                PlaySession.Run("wait 1.2");
            }
            var generator = NewInbox("PackScreenGenerator");
            firebase.DownloadPackJSON(false);
            PlaySession.Run("wait 0.1");

            Assert.Equal(new[] { "DownloadFinished", "DownloadFailed" }, inbox.Got);
            // The zip is unpacked under SDKIDs.PackStoragePath with its inner path kept, and only
            // a finished pack sets its PackDownloaded key.
            Assert.Equal("level one", File.ReadAllText(SDKIDs.PackStoragePath + "Animals/Maps/1.txt"));
            Assert.Equal(1, PlayerPrefs.GetInt("PackDownloadedAnimals"));
            Assert.False(PlayerPrefs.HasKey("PackDownloadedPlants"));
            Assert.Equal(new[] { "{\"Packs\":[]}" }, generator.Got);
        }
        finally { Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", null); }
    }

    [Fact]
    public void DownloadsFailWhileStorageIsNotReady()
    {
        PlaySession.Start();
        var firebase = FirebaseController.instance;
        var storageField = typeof(FirebaseController).GetField("storage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(System.Threading.SpinWait.SpinUntil(() => storageField.GetValue(firebase) != null, 5000));
        storageField.SetValue(firebase, null); // as before the dependency check ends, or when it fails
        var inbox = NewInbox();
        firebase.SetObjectToCallBack(inbox.gameObject);
        firebase.SetPackName("Animals");
        // With storage cleared, both the pack job and the calendar job report DownloadFailed,
        // while the JSON download sends no message and only logs its failure.
        firebase.DownloadLockedPack("DownloadPack");
        firebase.DownloadLockedPack("DownloadDailyCalendar");
        firebase.DownloadPackJSON(false);
        PlaySession.Run("wait 0.1");
        Assert.Equal(new[] { "DownloadFailed", "DownloadFailed" }, inbox.Got);
        Assert.Contains("Download JSON Failed", Log);
        // The failures are handled without an error line in the log.
        Assert.DoesNotContain("ERROR", Log);
    }

    [Fact]
    public void PushStartsAndTagsOnlyWhenNotificationsAreLiked()
    {
        string data = Player.NewDataDir();
        PlaySession.Start(dataDir: data);
        // With no LikeNotification saved, OneSignal is not started and the tag call logs nothing.
        OneSignalController.instance.SetDeleteTag("LastPack;Animals");
        Assert.DoesNotContain("OneSignal", Log);

        // A saved LikeNotification of 2 counts as liked, so the new session starts OneSignal.
        Restart(data, "LikeNotification", 2);
        OneSignalController.instance.SetDeleteTag("LastPack;Animals");
        Assert.Contains("OneSignal initialised: YOUR_ONESIGNAL_APP_ID", Log);
        // The argument is split at the semicolon into key and value, and the old tag is deleted
        // before the new one is sent.
        Assert.Contains("OneSignal tag deleted: LastPack\nOneSignal tag sent: LastPack=Animals", Log);
    }

    [Fact]
    public void SharingMakesTheLinkFromTheLinkProperties()
    {
        PlaySession.Start();
        // The logged link is built from the feature, channel, stage, tags and desktop URL
        // properties and is followed by the channel it is shared on.
        BranchController.instance.ShareWordBossGame();
        Assert.Contains("Branch.shareLink: branch://link/standin-device-0001?feature=invite&channel=Twitter&stage=2&tags=tag1,tag2&$desktop_url=http://example.com Twitter", Log);
    }
}
