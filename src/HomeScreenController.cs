/*
 * Runs the home screen of a word game. Start seeds default PlayerPrefs, writes fixed labels into
 * every panel, unpacks the bundled daily levels once, builds the pack list and schedules later
 * steps with Invoke. Most public methods are UI button handlers: they play click sound 0, show or
 * hide one of the panel transforms, and often report through AnalyticEvent. Coins, lives, settings
 * and daily progress live in PlayerPrefs and ConstVariables, which other scripts also read and
 * write. The claim coroutines spawn coin prefabs over reward slots and treat each slot image's
 * colour as its claimed state. The daily-calendar unlock is a chain of iTween tweens whose
 * callbacks are named by string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeScreenController : MonoBehaviour
{
    /// <summary>
    /// Signature of onBackClicked, which ShowCalendarAfterGameScene raises when returning from a
    /// daily calendar level.
    /// </summary>
    public delegate void BackClicked();

    /// <summary>
    /// Signature of onSetStarToAnimate; this class declares that event but never raises it.
    /// </summary>
    public delegate void SetStarToAnimate();

    /// <summary>
    /// Set to the newest controller in Awake, so other scripts reach the current home screen
    /// without a scene search.
    /// </summary>
    public static HomeScreenController Instance = null;
    /// <summary>
    /// Panel roots assigned in the inspector. ApplyLanguageTexts and the button handlers find
    /// children under them by fixed paths, so renaming or moving a child in the scene makes Find
    /// return null and the following GetComponent call throw.
    /// </summary>
    public Transform PanelPack;
    public Transform PanelBuyLife;
    public Transform PanelEarnCoins;
    public Transform PanelDailyReward;
    public Transform PanelStore;
    public Transform PanelBoosters;
    public Transform PanelRateUs;
    public Transform PanelYourRating;
    public Transform PanelWatchVideo;
    public Transform PanelNoMoreLevels;
    public Transform PanelRewardedCoins;
    public Transform PanelShareAndGetFreeCoin;
    public Transform PanelSettings;
    public Transform PanelWelcome;
    public Transform PanelDownload;
    public Transform PanelDownloading;
    public Transform PanelCredits;
    /// <summary>
    /// Coin prefab spawned by the claim coroutines. It must carry both a RectTransform and a
    /// FallCoin component, because both are fetched right after Instantiate.
    /// </summary>
    [SerializeField] private GameObject PF_Coin;

    [SerializeField] private GameObject DailyCalendarButton;
    /// <summary>
    /// Panel that must have Title/Text and Dialog/Text children and a DailyLevelPanelController,
    /// which ButtonDailyCalendar starts animating.
    /// </summary>
    [SerializeField] private GameObject DailyLevelPanel;
    private Text Title;
    public int R;
    [SerializeField] private Toggle ToggleMusic;
    [SerializeField] private Toggle ToggleSound;
    /// <summary>
    /// Records which object opened the download prompt. ButtonPlayOnDailyCalendar sets it to this
    /// screen, and ButtonDownloadPackYes reads it to pick a pack or the daily levels.
    /// </summary>
    public static GameObject SelectedObject;
    /// <summary>
    /// Zip archive of the daily levels, shipped as a TextAsset. UnzipDaily writes its bytes to disk
    /// and extracts them.
    /// </summary>
    [SerializeField] private TextAsset Daily;

    /// <summary>
    /// Filled star sprite, used for every star at or below the chosen rating. StarOff is used for
    /// the stars above it.
    /// </summary>
    [SerializeField] private Sprite StartOn;
    [SerializeField] private Sprite StarOff;
    /// <summary>
    /// Chosen rating, 0 to 5, set by ButtonApplyRatting and read by ButtonYourRateSubmit. A value
    /// of 0 means no star is chosen yet.
    /// </summary>
    private int StarRating;

    private char[] Letters = {'W', 'o', 'r', 'd', ' ', 'C', 'o', 'o', 'k', 'i', 'e', 's'};
    /// <summary>
    /// Raised without arguments by ShowCalendarAfterGameScene, and only when at least one handler
    /// is attached.
    /// </summary>
    public static event BackClicked onBackClicked;
    public static event SetStarToAnimate onSetStarToAnimate;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDestroy ties the static ad event to this object's
    /// lifetime. Without the removal, a destroyed home screen would stay attached after a scene
    /// reload.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        AdvertiseController.onRewardedAdCompleted += ShowEarnCoinPopup;
    }

    private void OnDestroy()
    {
        AdvertiseController.onRewardedAdCompleted -= ShowEarnCoinPopup;
    }

    /// <summary>
    /// The steps run in order. Preference defaults are written before anything reads them,
    /// UnzipDaily runs before the 3-second cleanup that deletes level folders, and the Invoke
    /// delays set the order of the later calls: 0.1 s, 0.5 s, 1 s, then 3 s.
    /// </summary>
    private void Start()
    {
        var hs = GetComponent<Animation>();
        // A speed of 2 plays the falling intro clip at double speed.
        hs["HomeScreenFalling"].speed = 2;
        hs.Play("HomeScreenFalling");

        GameObject.Find("Canvas").transform.Find("BuildNumber")
            .GetComponent<Text>().text = "____";

        // Each default is written only when its key is missing, so choices the player has already
        // saved survive a restart. Music starts off (0) and sound starts on (1). Sound is seeded
        // only together with Music, when Music has no key yet.
        if (!PlayerPrefs.HasKey("LikeNotification")) PlayerPrefs.SetInt("LikeNotification", 1);
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 0);
            PlayerPrefs.SetInt("Sound", 1);
        }

        if (!PlayerPrefs.HasKey("BossCrownChestCounter"))
        {
            PlayerPrefs.SetInt("BossCrownChestCounter", 0);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("GeniusStarCounter"))
        {
            PlayerPrefs.SetInt("GeniusStarCounter", 0);
            PlayerPrefs.Save();
        }

        PlayerPrefs.Save();

        // Frees assets no longer referenced after the previous scene, before the screen fills its
        // panels.
        Resources.UnloadUnusedAssets();
        ApplyLanguageTexts();

        UnzipDaily();


        // ButtonPlayOnDailyCalendar sets this flag before loading the game scene. If the home
        // scene loads while it is still set, the calendar tab is reopened half a second later and
        // the star animation flag is raised.
        if (ConstVariables.IsDailyCalenderLevel)
        {
            ConstVariables.ShowStarAnimation = true;
            Invoke("ShowCalendarAfterGameScene", 0.5f);
        }

        // The 3-second delay runs the folder cleanup after the rest of Start and the first frames
        // are done.
        Invoke("DeleteUsedLevelsForDailyCalendar", 3f);
        PackScreenGenerator.instance.GeneratePacks();
        CheckPackJSONUpdate();

        // Needs both the saved IntroPackCleared key and the runtime flag. The pack list is locked
        // at 0, the Play tab opens at 0.1 s, the daily pop-up appears at 1 s, and the calendar is
        // marked unlocked in the saved keys.
        if (PlayerPrefs.HasKey("IntroPackCleared") && ConstVariables.IsIntroPackFinished)
        {
            PackScreenGenerator.instance.LockPacks(0);
            Invoke(nameof(ButtonPlay), 0.1f);
            Invoke(nameof(ShowDailyPopAfterIntroPack), 1f);
            PPKeys.SaveInt("DailyCalenderUnlocked", 1);
        }

        UpdateChest();
    }

    private void ShowDailyPopAfterIntroPack()
    {
        PackScreenGenerator.instance.ShowDailyPop();
    }

    private void UnlockPackesAfterIntroPack()
    {
        PackScreenGenerator.instance.UnlockPackesAfterIntroPack();
    }

    /// <summary>
    /// Skipped entirely when the device has no network. Any difference between the stored and the
    /// remote version string starts an update, including a lower remote value. Both sides default
    /// to "1.0", so if neither is set nothing downloads.
    /// </summary>
    private void CheckPackJSONUpdate()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (PlayerPrefs.GetString("PackJSONVersionNumber", "1.0") !=
                RemoteSettings.GetString("PackJSONVersionNumber", "1.0"))
            {
                PackScreenGenerator.instance.UpdateJSONFromFireBase();
            }
        }
    }

    /// <summary>
    /// Shows progress toward each chest, for example "1/2" for the genius chest and "12/50" for the
    /// boss chest. The targets 2 and 50 are fixed here.
    /// </summary>
    private void UpdateChest()
    {
        transform.Find("GeniusChest/Progress/Text").GetComponent<Text>().text =
            string.Format("{0}/{1}", PlayerPrefs.GetInt("GeniusStarCounter"), 2);
        transform.Find("BossChest/Progress/Text").GetComponent<Text>().text = string.Format("{0}/{1}",
            PlayerPrefs.GetInt("BossCrownChestCounter"), 50);
    }

    /// <summary>
    /// Runs once per install; the DailyCalendarOn key marks it as done. The TextAsset bytes go to a
    /// temporary zip in persistentDataPath, are extracted next to it, and the zip is deleted. If
    /// any step throws, the key is never written, so the next Start tries again.
    /// </summary>
    private void UnzipDaily()
    {
        if (PlayerPrefs.HasKey("DailyCalendarOn") == false)
        {
            var ZipPath = Application.persistentDataPath + "/Daily.zip";
            File.WriteAllBytes(ZipPath, Daily.bytes);
            ZipUtil.Unzip(ZipPath, Application.persistentDataPath);
            File.Delete(ZipPath);
            PlayerPrefs.SetInt("DailyCalendarOn", 1);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Deletes the Daily/1 through Daily/(n-1) folders, where n comes from
    /// LevelNumberCounterForBackground. For example, with n = 4 it deletes folders 1, 2 and 3. If n
    /// is 1 or less, nothing is deleted. Folders that no longer exist are skipped, so running it
    /// again is harmless.
    /// </summary>
    private void DeleteUsedLevelsForDailyCalendar()
    {
        for (int i = 1, DailyCalanderLevelNumber = DailyLevelManager.instance.LevelNumberCounterForBackground();
            i < DailyCalanderLevelNumber;
            i++)
        {
            var FileName = string.Format("{0}/Daily/{1}", Application.persistentDataPath, i);
            if (Directory.Exists(FileName)) Directory.Delete(FileName, true);
        }
    }

    /// <summary>
    /// Puts fixed English text into labels on the home screen and every panel. It also hides both
    /// chest objects. The children it names must exist, or Start stops at the first missing one.
    /// </summary>
    private void ApplyLanguageTexts()
    {
        //Default State
        transform.Find("GeniusChest").gameObject.SetActive(false);
        transform.Find("BossChest").gameObject.SetActive(false);
        transform.Find("TermsCondition").GetComponent<Text>().text = "Privacy Policy";
        if (PlayerPrefs.HasKey("LastPlayedPack"))
            transform.Find("ButtonPlay/LastPlayed").GetComponent<Text>().text =
                string.Format("Last Played: {0}", PlayerPrefs.GetString("LastPlayedPack"));
        transform.Find("GeniusChest/Title").GetComponent<Text>().text = "GENIUS\nCHEST";
        transform.Find("BossChest/Title").GetComponent<Text>().text = "BOSS\nCHEST";
        transform.Find("CreditButton/Text").GetComponent<Text>().text = "CREDITS";
        transform.Find("ButtonShare/Text").GetComponent<Text>().text = "SHARE";

        //Panel Stroe
        PanelStore.Find("Panel/Title").GetComponent<Text>().text = "MORE COINS";
        PanelStore.Find("Panel/ButtonBuyCoin3/Discount").GetComponent<Text>().text = "11% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin4/Discount").GetComponent<Text>().text = "22% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin5/Discount").GetComponent<Text>().text = "30% FREE";
        PanelStore.Find("Panel/ButtonBuyCoin4/Badge/Text").GetComponent<Text>().text = "BEST SELLER!";
        PanelStore.Find("Panel/ButtonBuyCoin5/Badge/Text").GetComponent<Text>().text = "BEST VALUE!";
        PanelStore.Find("Panel/ButtonNoAds/Text").GetComponent<Text>().text = "Remove Ads";
        PanelStore.Find("Panel/ButtonRestorePurchase/Text").GetComponent<Text>().text = "Restore Purchase";
        PanelStore.Find("Panel/ButtonNoAds/Price").GetComponent<Text>().text = "$1.99";
        // Buttons ButtonBuyCoin1 to ButtonBuyCoinN are filled from IAPReturnCoins, where N is that
        // array's length. IAPValues needs at least as many entries, and the store needs as many
        // buttons.
        for (var i = 0; i < ConstVariables.IAPReturnCoins.Length; i++)
        {
            var t = PanelStore.Find("Panel/ButtonBuyCoin" + (i + 1));
            t.Find("Text/NumberOfCoins").GetComponent<Text>().text = ConstVariables.IAPReturnCoins[i].ToString();
            t.Find("Text/Text").GetComponent<Text>().text = "COINS";
            t.Find("Price").GetComponent<Text>().text = ConstVariables.IAPValues[i];
        }

        //Panel Boosters 
        PanelBoosters.Find("Title").GetComponent<Text>().text = "Boosters";

        //Panel Pack
        PanelPack.Find("PanelDailyPop/Panel/Description").GetComponent<Text>().text =
            "You have unlocked Daily Puzzle";
        PanelPack.Find("PanelDailyPop/Panel/Image/Text").GetComponent<Text>().text = "DAILY";
        DailyLevelPanel.transform.Find("Title/Text").GetComponent<Text>().text = "Daily Challenge";
        DailyLevelPanel.transform.Find("Dialog/Text").GetComponent<Text>().text = "Day 1 Completed.";
        // Panel Daily Reward
        PanelDailyReward.Find("Panel/Title").GetComponent<Text>().text = "DAILY REWARDS";
        PanelDailyReward.Find("Panel/Text1").GetComponent<Text>().text = "Don't forget to\nclaim your rewards\nfor 7 days!";
        PanelDailyReward.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM";
        // Slots User1 to User7 take their labels from LanguageTexts entries 0 to 6, in the same
        // order.
        for (var i = 1; i <= 7; i++)
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Base/Text").GetComponent<Text>().text =
                LanguageTexts.PanelDailyReward_Panel_BaseContainer_User_Base_Text[i - 1];

        //Panel Welcome
        PanelWelcome.Find("Panel/Title").GetComponent<Text>().text = "WELCOME";
        PanelWelcome.Find("Panel/Text1").GetComponent<Text>().text = "Welcome to the game.\nYou get bonus coins.";
        PanelWelcome.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM COINS";
        PanelWelcome.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        //Panel RewardedCoins
        PanelRewardedCoins.Find("Panel/Title").GetComponent<Text>().text = "CONGRATS!";
        PanelRewardedCoins.Find("Panel/Text1").GetComponent<Text>().text =
            "Send the game to yours\nand for every friend who starts\nplaying get free:";
        PanelRewardedCoins.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "CLAIM";

        //Panel Packs
        PanelPack.Find("Info").GetComponent<Text>().text = "Emojis provided by EmojiOne";
        PanelPack.Find("MorePack/Text").GetComponent<Text>().text = "More Packs Coming Soon";
        PanelPack.Find("TitleImage/Text").GetComponent<Text>().text = "Choose a Pack";
        PanelPack.Find("Banner/Text").GetComponent<Text>().text = "Finish INTRO Pack and Day1 to unlock packs";

        //Panel Rate US
        PanelRateUs.Find("Panel/Title").GetComponent<Text>().text = "RATE US";
        PanelRateUs.Find("Panel/Description").GetComponent<Text>().text =
            "Please support our game by rating us. It will help us work on future updates.";
        PanelRateUs.Find("Panel/ButtonSubmit/Text").GetComponent<Text>().text = "Rate Now";
        PanelRateUs.Find("Panel/YourRating").GetComponent<Text>().text = "Your Rating";

        //Panel Your Rate
        PanelYourRating.Find("Panel/Title").GetComponent<Text>().text = "HAVING FUN?";
        PanelYourRating.Find("Panel/Description").GetComponent<Text>().text =
            "Your rating helps us making the best game possible!";
        PanelYourRating.Find("Panel/ButtonSubmit/Text").GetComponent<Text>().text = "Submit";

        //Panel ShareAndGetFreeCoin
        PanelShareAndGetFreeCoin.Find("Panel/Title").GetComponent<Text>().text = "SPREAD THE WORD!";
        PanelShareAndGetFreeCoin.Find("Panel/Text1").GetComponent<Text>().text =
            "Each time you refer the game,\nyou are rewarded when your friend\ninstalls it! Start sharing, the reward\nincreases with each referral!";
        PanelShareAndGetFreeCoin.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        //Panel Video Advertise
        PanelWatchVideo.Find("Panel/Text").GetComponent<Text>().text = "Free Coins!";
        PanelWatchVideo.Find("Panel/Back/WatchAdvertise").GetComponent<Text>().text =
            "Watch video to get free coins";
        PanelWatchVideo.Find("Panel/Back/ButtonVideo/Text").GetComponent<Text>().text = "FREE COIN";
        PanelWatchVideo.Find("Panel/ButtonSend/Text").GetComponent<Text>().text = "SEND THE GAME";

        //Panel Settings
        PanelSettings.Find("Panel/Title").GetComponent<Text>().text = "SETTINGS";
        PanelSettings.Find("Panel/ToggleMusic/Label").GetComponent<Text>().text = "MUSIC";
        PanelSettings.Find("Panel/ToggleSound/Label").GetComponent<Text>().text = "SOUND";

        //Panel Downloading
        PanelDownloading.Find("Panel/Title").GetComponent<Text>().text = "Downloading...";

        //Panel Earn Coins
        PanelEarnCoins.Find("Panel/ButtonCollect/Text").GetComponent<Text>().text = "Collect";
        PanelEarnCoins.Find("Panel/TextTitle").GetComponent<Text>().text = "CONGRATULATIONS!";

        //Panel NoMoreLevels
        PanelNoMoreLevels.Find("Panel/Text").GetComponent<Text>().text =
            "No More Levels\nleft, Please\ncheck for update";

        //Panel Life
        PanelBuyLife.Find("Panel/Title").GetComponent<Text>().text = "LIFES";
        PanelBuyLife.Find("Panel/NextLifeIn").GetComponent<Text>().text = "NEXT LIFE IN";
    }

    /// <summary>
    /// Hides the child at TextPath and shows its sibling named TextPath plus "_Image". Both
    /// children must exist under T.
    /// </summary>
    private void ShowImageOfText(Transform T, string TextPath)
    {
        T.Find(TextPath)
            .gameObject
            .SetActive(false);
        T.Find(TextPath + "_Image")
            .gameObject
            .SetActive(true);
    }

    /// <summary>
    /// Each call advances the saved day by one before drawing, so opening the panel twice moves two
    /// days ahead. Slots before today turn green, today's slot turns blue, and later slots turn
    /// white. For example, a stored 2 becomes 3: slots 1 and 2 are green, 3 is blue, 4 to 7 are
    /// white, and slot 8 is white with the "Day 7+" label.
    /// </summary>
    public void ShowDailyReward()
    {
        var TodayNumber = PlayerPrefs.HasKey("TodayNumber") ? PlayerPrefs.GetInt("TodayNumber") : 0;
        TodayNumber++;
        for (var i = 1; i <= 7; i++)
        {
            // The claim coroutine depends on these colours. Green has g = 226/255 ≈ 0.89, white
            // has g = 1, and blue has g = 124/255 ≈ 0.49. Only the blue slot falls below the 0.5
            // threshold and counts as unclaimed.
            if (i < TodayNumber)
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>()
                    .color = new Color(80 / 255f, 226 / 255f, 68 / 255f);
            else if (i == TodayNumber)
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>()
                    .color = new Color(70 / 255f, 124 / 255f, 226 / 255f);
            else
                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>()
                    .color = Color.white;
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Number").GetComponent<Text>().text =
                ConstVariables.FreeDailyRewardCoins[i - 1] + string.Empty;
            PanelDailyReward.Find("Panel/BaseContainer/User" + i + "/Number").GetComponent<Text>()
                .color = new Color(ConstVariables.ColorCodeForCoinsPopup_R / 255f,
                ConstVariables.ColorCodeForCoinsPopup_G / 255f, ConstVariables.ColorCodeForCoinsPopup_B / 255f);
        }

        // After day 7, slot 8 turns blue and shows the real day number with the day-7 reward. For
        // example, day 9 shows "Day 9" while slots 1 to 7 are all green.
        if (TodayNumber > 7)
        {
            PanelDailyReward.Find("Panel/BaseContainer/User8").GetComponent<Image>()
                .color = new Color(70 / 255f, 124 / 255f, 226 / 255f);
            PanelDailyReward.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text =
                "Day " + TodayNumber + "     " + ConstVariables.FreeDailyRewardCoins[6];
        }
        else
        {
            PanelDailyReward.Find("Panel/BaseContainer/User8").GetComponent<Image>()
                .color = Color.white;

            PanelDailyReward.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text =
                "Day 7+    " + ConstVariables.FreeDailyRewardCoins[6];
        }


        PlayerPrefs.SetInt("TodayNumber", TodayNumber);
        PlayerPrefs.Save();
        PanelDailyReward.gameObject.SetActive(true);
    }

    public void ButtonClaimDailyReward()
    {
        StartCoroutine(ClaimCoinAnimationDailyReward());
    }

    /// <summary>
    /// Scans slots 1 to 8 and claims each slot whose colour has g below 0.5, which is the blue
    /// "today" slot set by ShowDailyReward. After a slot's coins spawn, it is painted green, so
    /// running the coroutine again finds nothing to claim. At the end the panel plays its exit clip
    /// and is hidden one second later.
    /// </summary>
    private IEnumerator ClaimCoinAnimationDailyReward()
    {
        for (var i = 1; i <= 8; i++)
            if (PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color.g <
                0.5f)
            {
                var Point = PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<RectTransform>()
                    .anchoredPosition;
                // The reward is split across five coins with integer division, so any remainder is
                // lost. For example, 52 becomes five coins of 10, 50 in total. Slot 8 reuses the
                // day-7 amount.
                var NumberOfCoins = i < 8
                    ? ConstVariables.FreeDailyRewardCoins[i - 1] / 5
                    : ConstVariables.FreeDailyRewardCoins[6] / 5;
                for (var j = 0; j < 5; j++)
                {
                    var go = Instantiate(PF_Coin);
                    var rt = go.GetComponent<RectTransform>();
                    rt.SetParent(PanelDailyReward);
                    // Each coin starts at 0.3 scale, with no rotation, at the slot's anchored
                    // position within the panel.
                    rt.localScale = Vector2.one * 0.3f;
                    rt.rotation = Quaternion.identity;
                    var fallCoin = go.GetComponent<FallCoin>();

                    rt.anchoredPosition = Point;
                    fallCoin.NumberOfCoins = NumberOfCoins;
                    // Starts the coin's animation by method name. FallCoin must keep a method with
                    // exactly this name, or the call fails at run time.
                    fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                    // The 0.2-second pause staggers the five coins. The later 0.5-second pause
                    // separates one slot from the next.
                    yield return new WaitForSeconds(0.2f);
                }

                PanelDailyReward.Find("Panel/BaseContainer/User" + i).GetComponent<Image>()
                    .color = new Color(80 / 255f, 226 / 255f, 68 / 255f);
                yield return new WaitForSeconds(0.5f);
            }

        PanelDailyReward.GetComponent<Animation>().Play("HomePopGoOut");
        yield return new WaitForSeconds(1f);
        PanelDailyReward.gameObject.SetActive(false);
    }

    public void ButtonClaim()
    {
        StartCoroutine(ClaimCoinAnimation());
    }

    /// <summary>
    /// Works like the daily claim, but on the rewarded-coins panel. It claims slots 1 to 7 whose
    /// colour has g below 0.5, using FreeCoinsByNumberOfUsers, and then slot 8. Finally it replaces
    /// the collect button with the send and close buttons.
    /// </summary>
    private IEnumerator ClaimCoinAnimation()
    {
        for (var i = 1; i <= 7; i++)
            if (PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<Image>().color.g <
                0.5f)
            {
                var Point = PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<RectTransform>()
                    .anchoredPosition;
                var NumberOfCoins = ConstVariables.FreeCoinsByNumberOfUsers[i - 1] / 5;
                for (var j = 0; j < 5; j++) //Will Come up with 5 coins
                {
                    var go = Instantiate(PF_Coin);
                    var rt = go.GetComponent<RectTransform>();
                    rt.SetParent(PanelRewardedCoins);
                    rt.localScale = Vector2.one * 0.3f;
                    rt.rotation = Quaternion.identity;
                    var fallCoin = go.GetComponent<FallCoin>();

                    rt.anchoredPosition = Point;
                    fallCoin.NumberOfCoins = NumberOfCoins;
                    fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                    yield return new WaitForSeconds(0.2f);
                }

                PanelRewardedCoins.Find("Panel/BaseContainer/User" + i).GetComponent<Image>()
                    .color = new Color(80 / 255f, 226 / 255f, 68 / 255f);
                yield return new WaitForSeconds(0.5f);
            }

        if (PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>().color.g < 0.5f)
        {
            var Point = PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<RectTransform>()
                .anchoredPosition;
            // Slot 8's amount is read from its Coins label. int.Parse throws if that text is not a
            // plain integer, and this stops the coroutine before the buttons are swapped.
            var NumberOfCoins =
                int.Parse(PanelRewardedCoins.Find("Panel/BaseContainer/User8/Coins").GetComponent<Text>().text) /
                5;
            for (var j = 0; j < 5; j++) //Will Come up with 5 coins
            {
                var go = Instantiate(PF_Coin);
                var rt = go.GetComponent<RectTransform>();
                rt.SetParent(PanelRewardedCoins);
                rt.localScale = Vector2.one * 0.3f;
                rt.rotation = Quaternion.identity;
                var fallCoin = go.GetComponent<FallCoin>();

                rt.anchoredPosition = Point;
                fallCoin.NumberOfCoins = NumberOfCoins;
                fallCoin.SendMessage("StartCoroutineAnimateCoinForClaim");
                yield return new WaitForSeconds(0.2f);
            }

            PanelRewardedCoins.Find("Panel/BaseContainer/User8").GetComponent<Image>()
                .color = new Color(80 / 255f, 226 / 255f, 68 / 255f);
        }

        PanelRewardedCoins.Find("Panel/ButtonCollect").gameObject.SetActive(false);
        PanelRewardedCoins.Find("Panel/ButtonSend").gameObject.SetActive(true);
        PanelRewardedCoins.Find("Panel/ButtonClose").gameObject.SetActive(true);
    }

    private void CheckRefferedUser()
    {
    }

    /// <summary>
    /// Opens the privacy policy page in the system browser.
    /// </summary>
    public void TermsCondition()
    {
        Application.OpenURL("https://privacy.example/privacy-policy/");
    }

    /// <summary>
    /// Hides the prompt and logs the choice before leaving the app for the store page.
    /// </summary>
    public void ButtonRateUsYes()
    {
        SoundController.Instance.PlaySound(0);
        PanelRateUs.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:RateUs:Yes");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.telrabex.wordboss");
    }

    public void ButtonRateUsNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelRateUs.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:RateUs:No");
    }

    public void ButtonWatchVideoNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelWatchVideo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Searches the pack list, including inactive children, for a PackButton whose DisplayName
    /// equals the saved LastPlayedPack, and plays the first match. If no button matches, nothing
    /// happens. Without a saved pack it falls back to ButtonPlay.
    /// </summary>
    public void ButtonInstantPlay()
    {
        print(PlayerPrefs.HasKey("LastPlayedPack"));
        if (PlayerPrefs.HasKey("LastPlayedPack"))
        {
            var t = PanelPack.Find("Scroll View/Viewport/Content").GetComponentsInChildren<PackButton>(true);
            var playedPackName = PlayerPrefs.GetString("LastPlayedPack");
            foreach (var item in t)
                if (item.DisplayName == playedPackName)
                {
                    item.ButtonPlay();
                    break;
                }
        }
        else
        {
            ButtonPlay();
        }
    }

    /// <summary>
    /// Switches TabController to tab 4. ButtonDailyCalendar and ShowDailyCalendar use tab 5.
    /// </summary>
    public void ButtonPlay()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<TabController>().OnTabClicked(4);
    }

    /// <summary>
    /// With no lives left, only the click sound plays. If the folder for the current daily level is
    /// missing, the download prompt opens. Otherwise the daily flags are set and the game scene
    /// loads.
    /// </summary>
    public void ButtonPlayOnDailyCalendar()
    {
        SoundController.Instance.PlaySound(0);
        if (ConstVariables.Lifes > 0)
        {
            var CurrentLevel = DailyLevelManager.instance.LevelNumberCounterForBackground();
            var FileName = string.Format("{0}/Daily/{1}", Application.persistentDataPath, CurrentLevel);
            if (Directory.Exists(FileName) == false)
            {
                PanelDownload.Find("Panel/Title").GetComponent<Text>().text = "Download";
                PanelDownload.Find("Panel/Detail").GetComponent<Text>().text =
                    "Downloaded pics will be cleared once you clear a Level";
                PanelDownload.Find("Panel/Description").GetComponent<Text>().text =
                    "Download next levels to play Daily Calendar";
                // This object has no PackButton, so ButtonDownloadPackYes takes the daily-calendar
                // branch for this prompt.
                SelectedObject = gameObject;
                PanelDownload.gameObject.SetActive(true);
            }
            else
            {
                ConstVariables.IsDailyCalenderLevel = true;
                ConstVariables.DailyCalendarCurrentLevel = DailyLevelManager.instance.currentDay.lastCompletedLevel +
                                                           1; //levelCompleted has level as index 0 ,so +1
                SceneManager.LoadScene("scene");
            }
        }
    }

    /// <summary>
    /// Hides the progress panel and vibrates. It neither retries nor starts a level.
    /// </summary>
    public void DownloadFailed()
    {
        PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
    }

    /// <summary>
    /// Hides the progress panel and vibrates. The player then presses play again to use the
    /// downloaded levels.
    /// </summary>
    public void DownloadFinished()
    {
        PanelDownloading.gameObject.SetActive(false);
        Handheld.Vibrate();
    }

    public void ButtonBackFromPack()
    {
        SoundController.Instance.PlaySound(0);
        PanelPack.gameObject.SetActive(false);
        AdvertiseController.Instance.HideBanner();
    }


    /// <summary>
    /// ButtonApplyRatting(0) clears every star and disables submit, so each rating prompt starts
    /// empty.
    /// </summary>
    public void ButtonRate()
    {
        SoundController.Instance.PlaySound(0);
        ButtonApplyRatting(0);
        PanelYourRating.gameObject.SetActive(true);
        AnalyticEvent("Home:Button:RateUs");
    }

    /// <summary>
    /// The reward count is rounded down to an even number and then halved. For example, a stored 7
    /// becomes 6, then 3 shares, and slots 1 to 3 turn green. Slot 8 shows "7+" until the count
    /// passes 7, then shows the count itself, for example "9+", next to the slot-7 reward.
    /// </summary>
    public void ButtonShare()
    {
        var MyGetReward = PlayerPrefs.HasKey("MyGetReward") ? PlayerPrefs.GetInt("MyGetReward") : 0;
        if (MyGetReward % 2 == 1)
            MyGetReward--;
        var NumberOfSharing = MyGetReward / 2;
        for (var i = 0; i < 7; i++)
        {
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1)).GetComponent<Image>()
                .color = i < NumberOfSharing
                    ? new Color(80 / 255f, 226 / 255f, 68 / 255f)
                    : Color.white;
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>()
                .text = ConstVariables.FreeCoinsByNumberOfUsers[i] + string.Empty;
            PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User" + (i + 1) + "/Number").GetComponent<Text>()
                .color = new Color(ConstVariables.ColorCodeForCoinsPopup_R / 255f,
                ConstVariables.ColorCodeForCoinsPopup_G / 255f, ConstVariables.ColorCodeForCoinsPopup_B / 255f);
        }

        PanelShareAndGetFreeCoin.Find("Panel/BaseContainer/User8/Text").GetComponent<Text>().text =
            (NumberOfSharing > 7 ? NumberOfSharing + string.Empty : "7") + "+" + "  <color=#008000ff>X</color>  " +
            ConstVariables.FreeCoinsByNumberOfUsers[6];
        PanelShareAndGetFreeCoin.gameObject.SetActive(true);
    }

    public void ButtonStore()
    {
        SoundController.Instance.PlaySound(0);
        PanelStore.gameObject.SetActive(true);
        AnalyticEvent("Button:Store");
    }


    public void ButtonCredits()
    {
        SoundController.Instance.PlaySound(0);
        PanelCredits.gameObject.SetActive(true);
    }

    public void ButtonCreditsClose()
    {
        SoundController.Instance.PlaySound(0);
        PanelCredits.gameObject.SetActive(false);
    }

    /// <summary>
    /// Passes this object to IAPController.BuyNonConsumable together with the product index.
    /// </summary>
    public void BuyCoins(int ID)
    {
        SoundController.Instance.PlaySound(0);
        IAPController.Instance.BuyNonConsumable(ID, gameObject);
    }

    /// <summary>
    /// Maps IDs 0 to 6 to method names and sends the name to the object named IAPController.
    /// Nothing is sent when no such object exists.
    /// </summary>
    private void CallIAP(int ID)
    {
        if (GameObject.Find("IAPController") != null)
        {
            var FunctionName = string.Empty;
            switch (ID)
            {
                case 0:
                    FunctionName = "BuyCoinPack1";
                    break;
                case 1:
                    FunctionName = "BuyCoinPack2";
                    break;
                case 2:
                    FunctionName = "BuyCoinPack3";
                    break;
                case 3:
                    FunctionName = "BuyCoinPack4";
                    break;
                case 4:
                    FunctionName = "BuyCoinPack5";
                    break;
                case 5:
                    FunctionName = "BuyRemoveAd";
                    break;
                case 6:
                    FunctionName = "BuyHiThere";
                    break;
            }

            GameObject.Find("IAPController").SendMessage(FunctionName, gameObject);
        }
    }

    private void CoinPack1Purchased()
    {
    }

    private void CoinPack2Purchased()
    {
    }
    private void CoinPack3Purchased()
    {
    }
    private void CoinPack4Purchased()
    {
    }

    private void CoinPack5Purchased()
    {
    }
    private void RemoveAdPurchased()
    {
        // Ads are gone for good, so the store stops offering their removal.
        PanelStore.Find("Panel/ButtonNoAds").gameObject.SetActive(false);
    }

    private void HiTherePurchased()
    {
    }

    public void ButtonCloseShareAndGet()
    {
        SoundController.Instance.PlaySound(0);
        PanelShareAndGetFreeCoin.gameObject.SetActive(false);
    }

    public void ButtonCloseRewardedCoins()
    {
        SoundController.Instance.PlaySound(0);
        PanelRewardedCoins.gameObject.SetActive(false);
    }



    public void ButtonCloseStore()
    {
        PanelStore.gameObject.SetActive(false);
    }

    /// <summary>
    /// Requests ad 3 from AdvertiseController. Completion comes back through onRewardedAdCompleted,
    /// which Awake wired to ShowEarnCoinPopup.
    /// </summary>
    public void ButtonGetFreeCoinFromVideo()
    {
        SoundController.Instance.PlaySound(0);
        AnalyticEvent("Button:WatchVideo");
        AdvertiseController.Instance.ShowAd(3);
    }

    /// <summary>
    /// The text always reports 15 coins, matching the amount ButtonCollectCoins adds, whatever the
    /// value of Finished.
    /// </summary>
    public void ShowEarnCoinPopup(bool Finished)
    {
        PanelEarnCoins.Find("Panel/TextDesc").GetComponent<Text>().text =
            string.Format("Number of coins earned - {0}", 15);
        PanelEarnCoins.gameObject.SetActive(true);
    }

    /// <summary>
    /// GetInt returns 0 when no Coins key exists, so the first collection stores 15.
    /// </summary>
    public void ButtonCollectCoins()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 15);
        PlayerPrefs.Save();
        PanelEarnCoins.gameObject.SetActive(false);
    }

    public void ButtonNoMoreLevelsOK()
    {
        SoundController.Instance.PlaySound(0);
        PanelNoMoreLevels.gameObject.SetActive(false);
    }

    public void ButtonRewardCoinsOK()
    {
        SoundController.Instance.PlaySound(0);
        PanelRewardedCoins.gameObject.SetActive(false);
        PanelWelcome.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the toggles from saved prefs before the panel appears, so it shows the current state.
    /// </summary>
    public void ButtonSettings()
    {
        SoundController.Instance.PlaySound(0);
        ToggleMusic.isOn = PlayerPrefs.GetInt("Music") == 1;
        ToggleSound.isOn = PlayerPrefs.GetInt("Sound") == 1;
        PanelSettings.gameObject.SetActive(true);
    }

    public void ButtonSound(Toggle change)
    {
        PlayerPrefs.SetInt("Sound", change.isOn ? 1 : 0);
        PlayerPrefs.Save();
        SoundController.Instance.PlaySound(0);
    }

    /// <summary>
    /// Sets background music volume to 0.1 when on and 0 when off. This needs an object named
    /// BackgroundMusic with an AudioSource. The choice is saved before the click sound plays.
    /// </summary>
    public void ButtonMusic(Toggle change)
    {
        PlayerPrefs.SetInt("Music", change.isOn ? 1 : 0);
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = change.isOn ? 0.1f : 0f;
        PlayerPrefs.Save();
        SoundController.Instance.PlaySound(0);
    }

    public void ButtonCloseSettings()
    {
        SoundController.Instance.PlaySound(0);
        PanelSettings.gameObject.SetActive(false);
    }

    public void RestorePurchase()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<IAPController>().RestorePurchases();
    }

    /// <summary>
    /// One life costs 50 coins. With too few coins, nothing is spent, the shortfall is logged, and
    /// the store opens.
    /// </summary>
    public void BuyOneLifeWithCoins()
    {
        SoundController.Instance.PlaySound(0);
        if (PlayerPrefs.GetInt("Coins") >= 50)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 50);
            PlayerPrefs.Save();
            ConstVariables.AddLife(1);
        }
        else
        {
            AnalyticEvent("NotEnoughCoins:Home:BuyOneLife");
            PanelStore.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Three lives cost 120 coins, 40 each. The shortfall path is the same as for a single life.
    /// </summary>
    public void BuyThreeLifeWithCoins()
    {
        SoundController.Instance.PlaySound(0);
        if (PlayerPrefs.GetInt("Coins") >= 120)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 120);
            PlayerPrefs.Save();
            ConstVariables.AddLife(3);
        }
        else
        {
            AnalyticEvent("NotEnoughCoins:Home:BuyThreeLife");
            PanelStore.gameObject.SetActive(true);
        }
    }

    public void ButtonCoin()
    {
        AnalyticEvent("OpenScreen:Home:StoreScreen");
        PanelStore.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the progress label to "0%" and swaps the prompt for the progress panel before
    /// starting the download. SelectedObject must be set first, or GetComponent on null throws.
    /// </summary>
    public void ButtonDownloadPackYes()
    {
        SoundController.Instance.PlaySound(0);
        PanelDownloading.Find("Panel/Progress").GetComponent<Text>().text = "0%";
        PanelDownloading.gameObject.SetActive(true);
        PanelDownload.gameObject.SetActive(false);
        // SelectedObject opened the prompt: a pack button, or this screen for the daily levels.
        // It hears DownloadFinished or DownloadFailed.
        var Pack = SelectedObject.GetComponent<PackButton>();
        FirebaseController.instance.SetObjectToCallBack(SelectedObject);
        // A pack button supplies its PackName and the pack download mode. Any other object means
        // the daily levels.
        FirebaseController.instance.SetPackName(Pack != null ? Pack.PackName : "DailyLevels");
        FirebaseController.instance.DownloadLockedPack(Pack != null ? "DownloadPack" : "DownloadDailyCalendar");
    }

    public void ButtonDownloadPackNo()
    {
        SoundController.Instance.PlaySound(0);
        PanelDownload.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills stars 1 through StarIndex and empties the rest. For example, 3 fills stars 1 to 3 and
    /// leaves 4 and 5 empty. Submit stays disabled at 0.
    /// </summary>
    public void ButtonApplyRatting(int StarIndex)
    {
        for (var i = 1; i <= 5; i++)
            PanelYourRating.Find("Panel/StartContainer/Star" + i).GetComponent<Image>().sprite =
                StarIndex >= i ? StartOn : StarOff;
        StarRating = StarIndex;
        PanelYourRating.Find("Panel/ButtonSubmit").GetComponent<Button>().interactable = StarIndex > 0;
    }

    /// <summary>
    /// Copies the chosen stars to the Rate Us panel. A rating below 3 opens an email draft to
    /// support, and 3 or more opens the Rate Us panel. The rating prompt closes and the star count
    /// is logged either way.
    /// </summary>
    public void ButtonYourRateSubmit()
    {
        SoundController.Instance.PlaySound(0);
        for (var i = 1; i <= 5; i++)
            PanelRateUs.Find("Panel/StartContainer/Star" + i).GetComponent<Image>().sprite =
                StarRating >= i ? StartOn : StarOff;
        if (StarRating < 3)
        {
            var email = "support@wordgame.example";
            // EscapeURL encodes spaces as '+'. Mail clients read mailto subjects as
            // percent-encoded, so '+' is replaced with %20.
            string subject = WWW.EscapeURL("Please tell us what is wrong. #wordboss").Replace("+", "%20");
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=");
        }
        else
        {
            PanelRateUs.gameObject.SetActive(true);
        }

        PanelYourRating.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:YourRate:" + StarRating);
    }

    public void ButtonYourRateClose()
    {
        SoundController.Instance.PlaySound(0);
        PanelYourRating.gameObject.SetActive(false);
        AnalyticEvent("Home:Button:YourRate:No");
    }

    /// <summary>
    /// Opens tab 5, hides the daily pop-up on the pack panel, and starts the daily panel's unlock
    /// animation.
    /// </summary>
    public void ButtonDailyCalendar()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<TabController>().OnTabClicked(5);
        PanelPack.Find("PanelDailyPop").gameObject.SetActive(false);
        DailyLevelPanel.GetComponent<DailyLevelPanelController>().StartUnlockAnimation();
    }

    /// <summary>
    /// Fades the panel's CanvasGroup from transparent to opaque over 0.1 s and makes it block
    /// raycasts at once. Because currentTime is capped at time, perc reaches exactly 1 and the loop
    /// ends. At about 60 frames per second this takes roughly 6 or 7 frames.
    /// </summary>
    private IEnumerator Show(GameObject panel)
    {
        float currentTime = 0;
        float perc = 0;
        CanvasGroup myPanel = panel.GetComponent<CanvasGroup>();
        bool isShowing = true;
        myPanel.blocksRaycasts = true;
        var time = 0.1f;
        if (time != 0)
        {
            while (perc != 1F)
            {
                if (!isShowing)
                    break; //Break if false.
                currentTime += Time.deltaTime;
                if (currentTime > time)
                    currentTime = time;
                perc = currentTime / time;
                myPanel.alpha = Mathf.Lerp(0, 1, perc);
                yield return null;
            }
        }
        else
        {
            myPanel.alpha = 1;
        }
    }

    /// <summary>
    /// The Location string becomes the last part of the analytics event, for example
    /// "SendTheGame:Home:" followed by the button's location.
    /// </summary>
    public void INPUT_Share(string Location)
    {
        SoundController.Instance.PlaySound(0);

        BranchController.instance.ShareWordBossGame();

        AnalyticEvent("SendTheGame:Home:" + Location);
    }

    /// <summary>
    /// Sends the same string to three analytics controllers in a fixed order. Each controller's
    /// instance must exist, or the call throws before the later ones run.
    /// </summary>
    public void AnalyticEvent(string EventString)
    {
        GameAnalyticsController.instance.AnalyticEvent(EventString);
        AmplitudeController.instance.AnalyticEvent(EventString);
        DevToDevController.instance.AnalyticEvent(EventString);
    }

    #region DailyCalender

    /// <summary>
    /// Notifies any onBackClicked listeners, then opens the calendar tab 0.5 s later. Combined with
    /// the delay in Start, the tab opens about one second after the scene starts.
    /// </summary>
    private void ShowCalendarAfterGameScene()
    {
        //backwards command from gamescreen with star animation true
        if (onBackClicked != null)
            onBackClicked();
        Invoke("ShowDailyCalendar", 0.5f);
    }

    private void ShowDailyCalendar()
    {
        SoundController.Instance.PlaySound(0);
        FindObjectOfType<TabController>().OnTabClicked(5);
    }

    /// <summary>
    /// Delays the day-1 tick by half a second.
    /// </summary>
    public void ShowFirstDailyFinish()
    {
        Invoke("ShowDay1Tick", 0.5f);
    }

    /// <summary>
    /// The tick starts at zero scale, is activated, and grows to full size over one second while
    /// the unlock animation begins. IntroDone is then saved.
    /// </summary>
    private void ShowDay1Tick()
    {
        PanelPack.Find("Banner/Correct2").localScale = Vector3.zero;
        PanelPack.Find("Banner/Correct2").gameObject.SetActive(true);
        iTween.ScaleTo(PanelPack.Find("Banner/Correct2").gameObject, Vector3.one, 1f);
        StartUnlockAnimation();
        PPKeys.SaveInt("IntroDone", 1);
    }

    /// <summary>
    /// Two tweens start after the same one-second delay and each runs for half a second. One runs
    /// the scale callback from 1 to 1, so the lock keeps its size, and calls EndScale when done.
    /// The other turns the lock's top from 0 to 30 degrees. Both callbacks are found by name on
    /// this object.
    /// </summary>
    private void StartUnlockAnimation()
    {
        iTween.ValueTo(PanelPack.Find("Lock").gameObject,
            iTween.Hash("from", 1, "to", 1, "time", 0.5f, "delay", 1f, "easetype",
                iTween.EaseType.easeInOutBack, "onupdatetarget", gameObject, "onupdate", "UpdateScale",
                "oncompletetarget", gameObject, "oncomplete", "EndScale"));
        iTween.ValueTo(PanelPack.Find("Lock/LockTop").gameObject,
            iTween.Hash("from", 0, "to", 30, "time", 0.5f, "delay", 1f, "easetype", iTween.EaseType.linear,
                "onupdatetarget", gameObject, "onupdate", "UpdateRotation"));
    }

    /// <summary>
    /// Tween callback that applies the value as the lock's x and y scale and keeps z at 1.
    /// </summary>
    private void UpdateScale(float Value)
    {
        PanelPack.Find("Lock").localScale = new Vector3(Value, Value, 1.0f);
    }

    /// <summary>
    /// Tween callback that sets the lock top's z rotation in degrees, from 0 up to 30.
    /// </summary>
    private void UpdateRotation(float Value)
    {
        PanelPack.Find("Lock/LockTop").eulerAngles = new Vector3(0, 0, Value);
    }

    /// <summary>
    /// Hides the banner. The lock then slides from its current position to (0, -400) over one
    /// second after a 0.3-second delay, and ZoomTitle runs at the end. At the same time the blur
    /// shrinks to nothing over one second.
    /// </summary>
    private void EndScale()
    {
        PanelPack.Find("Banner").gameObject.SetActive(false);
        iTween.ValueTo(PanelPack.Find("Lock").gameObject,
            iTween.Hash("from", PanelPack.Find("Lock").GetComponent<RectTransform>().anchoredPosition, "to",
                new Vector2(0, -400), "time", 1f, "delay", 0.3f, "easetype", iTween.EaseType.easeInBack,
                "onupdatetarget", gameObject, "onupdate", "UpdatePosition", "oncompletetarget", gameObject,
                "oncomplete", "ZoomTitle"));
        iTween.ScaleTo(PanelPack.Find("Blur").gameObject, Vector3.zero, 1f);
    }

    /// <summary>
    /// Tween callback that moves the lock to each interpolated anchored position.
    /// </summary>
    private void UpdatePosition(Vector2 Value)
    {
        PanelPack.Find("Lock").GetComponent<RectTransform>().anchoredPosition = Value;
    }

    /// <summary>
    /// Last step of the unlock chain. It passes control to PackScreenGenerator to zoom the title.
    /// </summary>
    private void ZoomTitle()
    {
        PackScreenGenerator.instance.ZoomTitle();
    }

    #endregion
}
