/*
 * Drives the word game's home screen end to end and checks what it prints and what it saves in
 * PlayerPrefs. Most tests hand a newline-separated command script to Player.Run, which starts a
 * fresh player process on a temporary data folder, then read run.Output and the compacted
 * run.Prefs. The tests that need live objects, such as TabController, AudioSource or the
 * notification list, use PlaySession instead and run the same commands in this process. DataWith
 * seeds each folder's prefs. Download tests set FIREBASE_STORAGE_DIR, and one also sets
 * UNITY_REMOTE_SETTINGS, to local folders that the player reads from.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PackWordHomeTests
{
    /// <summary>
    /// Script prefix that clicks the first game button and waits a second, so the commands after it
    /// run on the home scene; the first test's "&gt; scene\nhome" confirms where it lands.
    /// </summary>
    const string Enter = "click Canvas/Games/1/GameButton1(Clone)\nwait 1\n";
    /// <summary>
    /// Each path prefix ends in a slash so a child name can be appended directly, and TrimEnd('/')
    /// gives the panel's own path where that is needed.
    /// </summary>
    const string Home = "Canvas/Screens/Content/Home/";
    const string Packs = "Canvas/Screens/Content/PanelPack/Scroll View/Viewport/Content/";
    const string Daily = "Canvas/Screens/Content/DailyLevelPanel/";

    /// <summary>
    /// Creates a fresh data folder whose PlayerPrefs.json already holds PackButtonsAnimated = 1.
    /// The prefs argument is spliced in after that first entry, so it must be empty or start with a
    /// comma: ", \"Coins\": {\"int\": 100}" gives {"PackButtonsAnimated": {"int": 1}, "Coins":
    /// {"int": 100}}.
    /// </summary>
    static string DataWith(string prefs)
    {
        string dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"PackButtonsAnimated\": {\"int\": 1}" + prefs + "}");
        return dir;
    }

    /// <summary>
    /// Strips CR, LF and every space, so an assertion like "Coins":{"int":250} matches however the
    /// player indents the file. Spaces inside string values are stripped too.
    /// </summary>
    static string Prefs(PlayerRun run) => run.Prefs.Replace("\r", "").Replace("\n", "").Replace(" ", "");

    [Fact]
    public void OpeningHomeFillsTextsSeedsPrefsUnzipsTheDailyLevelsAndMakesThePacks()
    {
        var run = Player.Run(Enter + "scene\nshow " + Home + "TermsCondition\nshow Canvas/Screens/Content/PanelStore/Panel/ButtonBuyCoin2\nshow " + Packs + "INTRO/Progress\nshow " + Packs + "ANIMALS");
        string output = run.Output.Replace("\r", "");
        Assert.Contains("> scene\nhome", output);
        Assert.Contains("TermsCondition \"Privacy Policy\"", output);
        // Indentation is two spaces per tree level: the buy-coin button's NumberOfCoins holds a
        // Text child, and Price sits beside NumberOfCoins.
        Assert.Contains("NumberOfCoins \"250\"\n    Text \"COINS\"\n  Price \"$1.99\"", output);
        Assert.Contains("Progress \"1/3\"", output);
        // A pack that is not yet downloaded lists an empty Progress and a ButtonLock child; the
        // download test clicks that lock.
        Assert.Contains("ANIMALS\n  IconBox\n  Icon <ANIMALS>\n  Title \"ANIMALS\"\n  Progress \"\"\n  ButtonLock", output);
        // An unseeded first launch writes Music 0 and Sound 1.
        Assert.Contains("\"Music\":{\"int\":0},\"Sound\":{\"int\":1}", Prefs(run));
        // The shipped Daily.zip is unpacked into Daily/<n>/map.txt and the zip is removed
        // afterwards.
        Assert.True(File.Exists(Path.Combine(run.DataDir, "Daily", "1", "map.txt")));
        Assert.False(File.Exists(Path.Combine(run.DataDir, "Daily.zip")));
    }

    [Fact]
    public void TabsScrollToTheirScreensAndPlayOpensThePacks()
    {
        string data = DataWith(", \"DailyCalenderUnlocked\": {\"int\": 1}");
        PlaySession.Start("home", data);
        // The page under the screen centre.
        string Centre() => Program.Find("Canvas/Screens/Content").transform.Cast<RectTransform>()
            .Single(page => RectTransformUtility.RectangleContainsScreenPoint(page, new Vector2(540, 960), null)).name;
        // Tabs 1 to 5 map to the pages in this order. The Centre helper uses Single, so the test
        // fails if the scroll leaves two pages, or none, under the centre point.
        foreach (var (tab, page) in new[] { (1, "PanelStore"), (2, "PanelBoosters"), (3, "Home"), (4, "PanelPack"), (5, "DailyLevelPanel") })
        {
            PlaySession.Run("click Canvas/Tabs/Tab" + tab + "\nwait 0.5");
            Assert.Equal(page, Centre());
        }
        PlaySession.Run("click Canvas/Tabs/Tab1\nwait 0.5\ndown 540 960\nup\nwait 1"); // an empty spot of the store page
        // A tap on a blank area of the store page writes no PNG into the data folder.
        Assert.Empty(Directory.GetFiles(data, "*.png"));
        PlaySession.Run("click Canvas/Tabs/Tab3\nwait 0.5\nclick " + Home + "ButtonPlay\nwait 0.5");
        Assert.Equal("PanelPack", Centre());
        // SelectedTabIndex uses the same numbering as the Tab object names, so PanelPack is 4.
        Assert.Equal(4, UnityEngine.Object.FindObjectOfType<TabController>().SelectedTabIndex);
    }

    [Fact]
    public void PlayingAPackNeedsALifeAndLevelsLeftAndContinueResumesTheLastPack()
    {
        // The seed gives no lives, with DateOfExit set to now so none refill, FOOD at level 4 and
        // INTRO at level 2. Clicking INTRO opens the buy-life panel showing 0. FOOD reports no
        // more levels. Buying one life lets ButtonInstantPlay resume INTRO, the LastPlayedPack, at
        // its second level, whose first word shows the sun picture.
        var run = Player.Run(Enter + "click " + Packs + "INTRO\nshow Canvas/PanelBuyLife/Panel/Lifes\nclick " + Packs + "FOOD\nshow Canvas/PanelNoMoreLevels\n"
            + "click Canvas/PanelBuyLife/Panel/ButtonBuyOne\nclick " + Home + "ButtonInstantPlay\nwait 0.5\nscene\nshow Canvas/Words",
            dataDir: DataWith(", \"GlobleLifes\": {\"int\": 0}, \"DateOfExit\": {\"string\": \"" + DateTime.Now + "\"}, \"FOODCurrentLevel\": {\"int\": 4}, \"INTROCurrentLevel\": {\"int\": 2}, \"LastPlayedPack\": {\"string\": \"INTRO\"}"));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("Lifes \"0\"", output);
        Assert.Contains("Text \"No More Levels\\nleft, Please\\ncheck for update\"", output);
        Assert.Contains("> scene\nscene\n> show Canvas/Words\nWords\n  FallWord(Clone)\n    Picture <sun>", output);
        // The unseeded balance less the 50-coin single life (see the store test) leaves 250; the
        // daily test's 325 is the same 300 plus its 25 reward.
        Assert.Contains("\"Coins\":{\"int\":250}", Prefs(run));
    }

    [Fact]
    public void ALockedPackDownloadsFromTheStorageFolderAndPlaysAndAFailedDownloadClosesThePrompt()
    {
        // Resolves the PackStorage folder three levels above the test build output.
        string storage = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../PackStorage"));
        string download = Enter + "click " + Packs + "ANIMALS/ButtonLock\nshow Canvas/PanelDownload/Panel/Description\nclick Canvas/PanelDownload/Panel/ButtonYes\nwait 2\nshow Canvas/PanelDownloadingPack\n";
        // After the download, ANIMALS lists 1/2 progress, its second map file exists, and clicking
        // the pack starts a level showing the dog picture.
        var run = Player.Run(download + "show " + Packs + "ANIMALS/Progress\nclick " + Packs + "ANIMALS\nwait 0.5\nshow Canvas/Words", dataDir: DataWith(""), environment: ("FIREBASE_STORAGE_DIR", storage));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("Description \"Download\\nANIMALS\\nPack\"", output);
        Assert.Contains("inactive: Canvas/PanelDownloadingPack", output);
        Assert.Contains("Progress \"1/2\"", output);
        Assert.Contains("Picture <dog>", output);
        Assert.True(File.Exists(Path.Combine(run.DataDir, "Packs", "ANIMALS", "Maps", "2.txt")));

        // A new empty folder as storage makes the same download fail. The player vibrates, still
        // hides the downloading panel, and records no PackDownloaded key.
        var failed = Player.Run(download, dataDir: DataWith(""), environment: ("FIREBASE_STORAGE_DIR", Player.NewDataDir()));
        Assert.Contains("Handheld.Vibrate", failed.Output);
        Assert.Contains("inactive: Canvas/PanelDownloadingPack", failed.Output);
        Assert.DoesNotContain("PackDownloadedANIMALS", failed.Prefs);
    }

    [Fact]
    public void DailyLevelIsPlayedFromTheCalendarAndBringsItsStarAndTheDailyRewardIsClaimedOnce()
    {
        // Path of the calendar cell for today's day of the month.
        string day = Daily + "Calendar/Day" + DateTime.Now.Day;
        var run = Player.Run(Enter + "wait 0.5\nshow Canvas/PanelDailyReward/Panel/BaseContainer/User1/Number\nclick Canvas/PanelDailyReward/Panel/ButtonCollect\nwait 5\n"
            + "click Canvas/Tabs/Tab5\nwait 0.5\nshow " + day + "\nclick " + Daily + "ButtonPlay\nwait 1\nscene\n"
            + "down Canvas/Keyboard/Hexagon/Letter3\nmove Canvas/Keyboard/Hexagon/Letter2\nmove Canvas/Keyboard/Hexagon/Letter1\nup\nwait 3\nscene\nwait 2\nshow " + day + "\nshow " + Daily + "ButtonPlay\nshow Canvas/PanelDailyReward",
            dataDir: DataWith(", \"DailyCalenderUnlocked\": {\"int\": 1}, \"TapTutorial\": {\"int\": 1}, \"HintShuffle\": {\"int\": 1}, \"IntroDone\": {\"int\": 1}"));
        string output = run.Output.Replace("\r", "");
        // The daily reward panel offers 25 coins, and collecting it is what lifts the balance to
        // 325 at the end.
        Assert.Contains("Number \"25\"", output);
        Assert.Contains("> scene\nscene\n", output);
        // After the daily word is solved and the scene returns home, today's cell shows a Star and
        // the daily Play button is off. DailyLevelNumber moves from 1 to 2.
        Assert.Contains("Star <Star>\n> show " + Daily + "ButtonPlay\nButtonPlay (off)", output);
        Assert.Contains("inactive: Canvas/PanelDailyReward", output);
        Assert.Contains("\"Coins\":{\"int\":325}", Prefs(run));
        Assert.Contains("\"DailyLevelNumber\":{\"int\":2}", Prefs(run));
    }

    [Fact]
    public void TheCalendarStillFollowsTheChosenDayAfterItsPageIsHiddenAndShownAgain()
    {
        PlaySession.Start("home", DataWith(", \"DailyCalenderUnlocked\": {\"int\": 1}"));
        PlaySession.Run("click Canvas/Tabs/Tab5\nwait 0.5");
        GameObject page = Program.Find(Daily.TrimEnd('/')), today = Program.Find(Daily + "Calendar/Day" + DateTime.Now.Day);
        Assert.True(page.GetComponent<DailyLevelPanelController>().playButton.interactable);
        // Deactivating and reactivating the page checks that the calendar still reacts to day
        // clicks after OnDisable/OnEnable.
        page.SetActive(false);
        page.SetActive(true);
        // Picks a day other than today: day 2 on the first of the month, else day 1.
        PlaySession.Run("click " + Daily + "Calendar/Day" + (DateTime.Now.Day == 1 ? 2 : 1));
        Assert.False(page.GetComponent<DailyLevelPanelController>().playButton.interactable);
        // Choosing another day disables Play and clears today's highlight to alpha 0.
        Assert.Equal(0, today.GetComponent<Image>().color.a);
    }

    [Fact]
    public void AMissingDailyLevelDownloadsBesideTheUnzippedOnesAndPlays()
    {
        string storage = Player.NewDataDir();
        // The storage holds only DailyLevels.zip with level 5, a single word whose letter field is
        // NOOM.
        ServicesTests.Zip(Path.Combine(storage, "DailyLevels.zip"), "DailyLevels/5/map.txt", "MOON|moon|NOOM|1|#000000|0");
        var run = Player.Run(Enter + "click Canvas/Tabs/Tab5\nwait 0.5\nclick " + Daily + "ButtonPlay\nclick Canvas/PanelDownload/Panel/ButtonYes\nwait 2\nshow Canvas/PanelDownloadingPack\n"
            + "click " + Daily + "ButtonPlay\nwait 1\nscene\nshow Canvas/Keyboard/Hexagon/Letter4",
            dataDir: DataWith(", \"DailyCalenderUnlocked\": {\"int\": 1}, \"DailyLevelNumber\": {\"int\": 5}, \"TapTutorial\": {\"int\": 1}, \"HintShuffle\": {\"int\": 1}"), environment: ("FIREBASE_STORAGE_DIR", storage));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("inactive: Canvas/PanelDownloadingPack", output);
        Assert.Contains("> scene\nscene\n", output);
        // The letter tiles take NOOM in order, so Letter4 is M. That proves the downloaded level
        // is the one being played.
        Assert.Contains("Letter4\n  Image\n  Text \"M\"", output);
        // The download unpacks beside the existing daily levels, leaving only these three entries
        // in the data folder, with no stray zip or extra folder.
        Assert.Equal(new[] { "Daily", "PackData", "PlayerPrefs.json" }, Array.ConvertAll(Directory.GetFileSystemEntries(run.DataDir), Path.GetFileName).OrderBy(n => n));
    }

    [Fact]
    public void TheHomeDownloadsThePackListOnceWhenItsRemoteVersionIsNew()
    {
        string storage = Player.NewDataDir(), data = DataWith(""), remote = Path.Combine(storage, "remote.json");
        Directory.CreateDirectory(Path.Combine(storage, "PackData", "Icons"));
        File.WriteAllText(Path.Combine(storage, "PackData", "Icons", "SPORTS.png"), "");
        string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "PackJSON.json"));
        // Takes the ANIMALS entry from the shipped pack list, which must sit on a single line. It
        // then appends a copy renamed SPORTS after it, joined by a comma, as the remote pack list.
        string animals = shipped.Split('\n').First(line => line.Contains("\"ANIMALS\""));
        File.WriteAllText(Path.Combine(storage, "PackData", "PackJSON.txt"), shipped.Replace(animals, animals + ",\n" + animals.Replace("ANIMALS", "SPORTS")));
        File.WriteAllText(remote, "{\"PackJSONVersionNumber\": \"1.1\"}");
        string commands = Enter + "show " + Packs + "SPORTS/Title\nshow " + Packs.TrimEnd('/');
        // All three runs share one data folder. The first has no remote settings, and the second
        // and third see version 1.1.
        var runs = new[] { Player.Run(commands, dataDir: data, environment: ("FIREBASE_STORAGE_DIR", storage)),
            Player.Run(commands, dataDir: data, environment: new[] { ("FIREBASE_STORAGE_DIR", storage), ("UNITY_REMOTE_SETTINGS", remote) }),
            Player.Run(commands, dataDir: data, environment: new[] { ("FIREBASE_STORAGE_DIR", storage), ("UNITY_REMOTE_SETTINGS", remote) }) };
        Assert.Contains("no object: " + Packs + "SPORTS", runs[0].Output);
        Assert.Contains("Title \"SPORTS\"", runs[1].Output);
        // INTRO appears exactly once, so the downloaded list replaces the packs instead of adding
        // to them.
        Assert.Single(runs[1].Output.Replace("\r", "").Split('\n'), line => line == "  INTRO");
        Assert.Contains("\"PackJSONVersionNumber\":{\"string\":\"1.1\"}", Prefs(runs[1]));
        // Only the second run fetches PackJSON.txt; the third finds version 1.1 already saved and
        // skips it.
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(runs, r => r.Output.Contains("PackData/PackJSON.txt")));
    }

    [Fact]
    public void TheStoreSellsNothingUnpaidAndLivesCostCoins()
    {
        const string store = "Canvas/Screens/Content/PanelStore/Panel/";
        // With 100 coins and no lives, the coin purchase ends UserCancelled and restore is called.
        // One life costs 50, leaving 50 coins and one life, and the three-life purchase then fails
        // for lack of coins.
        var run = Player.Run(Enter + "click " + store + "ButtonBuyCoin1\nwait 0.5\nclick " + store + "ButtonRestorePurchase\n"
            + "click " + Packs + "INTRO\nclick Canvas/PanelBuyLife/Panel/ButtonBuyOne\nclick Canvas/PanelBuyLife/Panel/ButtonBuyThree\n",
            dataDir: DataWith(", \"GlobleLifes\": {\"int\": 0}, \"DateOfExit\": {\"string\": \"" + DateTime.Now + "\"}, \"Coins\": {\"int\": 100}"));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("PurchaseFailureReason: UserCancelled", output);
        Assert.Contains("RestorePurchases", output);
        Assert.Contains("NotEnoughCoins:Home:BuyThreeLife", output);
        Assert.Contains("\"Coins\":{\"int\":50}", Prefs(run));
        Assert.Contains("\"GlobleLifes\":{\"int\":1}", Prefs(run));
    }

    [Fact]
    public void ARewardedAdShowsTheEarnPopupAndCollectAddsFifteenCoins()
    {
        var run = Player.Run(Enter + "click " + Home + "ButtonFreeCoins\nclick Canvas/PanelWatchVideo/Panel/Back/ButtonVideo\nwait 0.2\nshow Canvas/PanelEarnCoins/Panel/TextDesc\nclick Canvas/PanelEarnCoins/Panel/ButtonCollect",
            dataDir: DataWith(", \"Coins\": {\"int\": 10}"));
        Assert.Contains("TextDesc \"Number of coins earned - 15\"", run.Output);
        // The seeded 10 coins plus the 15 earned gives 25.
        Assert.Contains("\"Coins\":{\"int\":25}", Prefs(run));
    }

    [Fact]
    public void SettingsTogglesPersistAndTheClickSoundFollowsTheSoundSetting()
    {
        PlaySession.Start("home", DataWith(""));
        PlaySession.Run("wait 0.5\nclick " + Home + "ButtonSettings\nclick Canvas/PanelSettings/Panel/ToggleMusic");
        // The first launch saved Music 0, so the toggle turns music on, at volume 0.1.
        Assert.Equal(0.1f, GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume);
        int sources = UnityEngine.Object.FindObjectsOfType<AudioSource>().Length;
        PlaySession.Run("click Canvas/PanelSettings/Panel/ToggleSound\nclick Canvas/PanelSettings/Panel/ButtonClose");
        // With sound now off, the two clicks add no AudioSource, so click sounds create none.
        Assert.Equal(sources, UnityEngine.Object.FindObjectsOfType<AudioSource>().Length);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void RateShareCreditsAndTermsOpenAndClose()
    {
        // A 2-star rating opens a mailto link. A 4-star rating leads to PanelRateUs, whose submit
        // opens the store page. Share goes through Branch.shareLink, and Credits closes again.
        var run = Player.Run(Enter + "click " + Home + "ButtonRate\nclick Canvas/PanelYourRating/Panel/StartContainer/Star2\nclick Canvas/PanelYourRating/Panel/ButtonSubmit\n"
            + "click " + Home + "ButtonRate\nclick Canvas/PanelYourRating/Panel/StartContainer/Star4\nclick Canvas/PanelYourRating/Panel/ButtonSubmit\nclick Canvas/PanelRateUs/Panel/ButtonSubmit\nshow Canvas/PanelRateUs\n"
            + "click " + Home + "ButtonShare\nclick Canvas/PanelShareAndGetFreeCoin/Panel/ButtonSend\nclick Canvas/PanelShareAndGetFreeCoin/Panel/ButtonClose\nshow Canvas/PanelShareAndGetFreeCoin\n"
            + "click " + Home + "CreditButton\nshow Canvas/PanelCredits/Panel\nclick Canvas/PanelCredits/Panel/ButtonClose\nshow Canvas/PanelCredits\nclick " + Home + "TermsCondition", dataDir: DataWith(""));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("OpenURL: mailto:", output);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("inactive: Canvas/PanelRateUs", output);
        Assert.Contains("Branch.shareLink: ", output);
        Assert.Contains("inactive: Canvas/PanelShareAndGetFreeCoin", output);
        Assert.Contains("inactive: Canvas/PanelCredits", output);
        Assert.Contains("OpenURL: https://privacy.example/privacy-policy/", output);
    }

    [Fact]
    public void LivesRefillOverTimeAndANotificationIsScheduledOnPauseAndCancelledOnResume()
    {
        // Two 20-minute intervals have passed since the first life was lost.
        PlaySession.Start("home", DataWith(", \"GlobleLifes\": {\"int\": 2}, \"DateOfExit\": {\"string\": \"" + DateTime.Now.AddMinutes(-45) + "\"}"));
        PlaySession.Run("wait 0.5");
        // 45 minutes hold two full 20-minute intervals, so 2 lives become 4, with 5 minutes into
        // the third.
        Assert.Equal(4, ConstVariables.Lifes);
        PlaySession.Run("pause");
        Assert.Single(SimpleNotification.instance.Scheduled);
        // The one scheduled value is the seconds left in that third interval: 20×60 − 5×60 = 900,
        // within 5 seconds.
        Assert.InRange(SimpleNotification.instance.Scheduled[0], 20 * 60 - 5 * 60 - 5, 20 * 60 - 5 * 60 + 5);
        PlaySession.Run("resume");
        Assert.Empty(SimpleNotification.instance.Scheduled);
    }

    [Fact]
    public void LivesBelowTheCapWithNoSavedExitTimeRefillFromTheStart()
    {
        PlaySession.Start("home", DataWith(", \"GlobleLifes\": {\"int\": 2}"));
        PlaySession.Run("wait 0.5");
        // Without a DateOfExit no time counts as passed, so the lives stay 2 and the countdown
        // starts just under 20 minutes.
        Assert.Equal(2, ConstVariables.Lifes);
        Assert.StartsWith("19 : ", TimeDisplay.NewLifeTime);
    }

    [Fact]
    public void TakeAllScreensStepsThroughTheScreensAndWritesOneFilePerStep()
    {
        string data = DataWith(", \"TapTutorial\": {\"int\": 1}, \"HintShuffle\": {\"int\": 1}");
        PlaySession.Start("SelectGame", data);
        // The screenshot button lives on the game screen reached through Enter, and 90 seconds
        // lets the whole sequence finish.
        PlaySession.Run(Enter);
        PlaySession.Run("click Canvas/ButtonScreenShots");
        PlaySession.Run("wait 90");
        foreach (var name in new[] { "Home_PanelStore", "Home_DailyLevelPanel", "Home_PanelBuyLife", "Scene_WarningPop", "Scene_PanelChapterCompleted_2", "Scene_PanelEarnCoins", "Scene_BossLevel2TutText2" })
            Assert.True(File.Exists(Path.Combine(data, name + ".png")), name);
        // The screenshot sequence writes 54 PNG files into the data folder, one for each screen
        // step; the named ones are samples.
        Assert.Equal(54, Directory.GetFiles(data, "*.png").Length);
    }
}
