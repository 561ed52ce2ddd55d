// Scene "home": the picture-word pack game's home screen. Five pages side by side under
// Canvas/Screens/Content (PanelStore, PanelBoosters, Home, PanelPack, DailyLevelPanel) that the tab
// bar (Canvas/Tabs/Tab1..Tab5) scrolls to, the popups HomeScreenController holds, the pack button
// prefabs of PackScreenGenerator, the daily calendar's day cells, and SoundController,
// LanguageManager, TimeDisplay, DailyLevelManager and TakeAllScreens. Buttons call the methods meant
// for them, as the inspector would.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the home scene in code. It creates the managers as root objects, lays out a canvas with
/// five 1080-wide pages in a 5400-wide row, then adds the store, home, packs and daily contents,
/// the tab bar and the popups. Buttons are wired to method names through persistent listeners, most
/// of them on the HomeScreenController of the Home page. Every helper goes through At, which makes
/// missing objects along a path, so reaching one path twice returns the object made the first time.
/// The controller is handed its pages and popups only at the end, after each one has been built and
/// hidden.
/// </summary>
public static class PackWordHomeScene
{
    [Scene("home", 1)]
    static void Build()
    {
        // Puts the camera at the screen's centre, 10 units back on z, with half the screen height
        // as MainCamera's value; the level scene's PixelCamera does the same and adds
        // CameraConstantWidth.
        MainCamera(Screen.height / 2f).transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
        EventSystem();
        Obj("SoundController").AddComponent<SoundController>().SoundClips = new[] { new AudioClip { name = "Click" } };
        Obj("LanguageManager").AddComponent<LanguageManager>();
        Obj("DailyLevelManager").AddComponent<DailyLevelManager>();
        Obj("TimeDisplay").AddComponent<TimeDisplay>();
        // Kept in a variable because the screenshot button below targets this component.
        var screenShots = Obj("TakeAllScreens").AddComponent<TakeAllScreens>();
        var canvas = Canvas();
        UI("ButtonScreenShots", canvas, 440, -775, 200, 50); // right end of the gap between the pages and the tabs
        B(canvas, "ButtonScreenShots", screenShots, "StartScreenShots");
        Text(canvas, "BuildNumber", "", 0, -900);

        // Pages, in tab order.
        var screens = UI("Screens", canvas, 0, 100, 1080, 1700);
        // Five pages of 1080 give the 5400 width, so the row Page lays out fits it exactly.
        var content = UI("Content", screens, 0, 0, 5400, 1700);
        var store = Page(content, "PanelStore", 0);
        var boosters = Page(content, "PanelBoosters", 1);
        // Index 2 puts Home at x 0, in the middle of the row, with two pages on each side.
        var homePage = Page(content, "Home", 2);
        homePage.gameObject.AddComponent<Animation>();
        // The controller must exist before the buttons below, because most of them name it as
        // their target.
        var home = homePage.gameObject.AddComponent<HomeScreenController>();
        var pack = Page(content, "PanelPack", 3);
        var daily = Page(content, "DailyLevelPanel", 4);
        // The snapper scrolls the Content row that holds the pages; the tab bar's controller later
        // listens to its value changes.
        var snap = screens.gameObject.AddComponent<HorizontalScrollSnap>();
        snap._screensContainer = content;

        // Store.
        T(store, "Panel/Title");
        // Coin buttons 1 to 5 send BuyCoins the index 0 to 4, and ButtonNoAds continues the run
        // with 5, so the six buttons share one 0-based index.
        for (int i = 1; i <= 5; i++)
        {
            B(store, "Panel/ButtonBuyCoin" + i, home, "BuyCoins", i - 1);
            T(store, "Panel/ButtonBuyCoin" + i + "/Text/NumberOfCoins");
            T(store, "Panel/ButtonBuyCoin" + i + "/Text/Text");
            T(store, "Panel/ButtonBuyCoin" + i + "/Price");
        }
        // Only coin packs 3 to 5 get a Discount text, and only 4 and 5 get a Badge; each path is
        // made under Panel where missing.
        foreach (var path in new[] { "ButtonBuyCoin3/Discount", "ButtonBuyCoin4/Discount", "ButtonBuyCoin5/Discount", "ButtonBuyCoin4/Badge/Text", "ButtonBuyCoin5/Badge/Text", "ButtonNoAds/Text", "ButtonNoAds/Price", "ButtonRestorePurchase/Text" })
            T(store, "Panel/" + path);
        B(store, "Panel/ButtonNoAds", home, "BuyCoins", 5);
        B(store, "Panel/ButtonRestorePurchase", home, "RestorePurchase");
        B(store, "Panel/ButtonClose", home, "ButtonCloseStore");
        T(boosters, "Title");

        // Home page.
        foreach (var chest in new[] { "GeniusChest", "BossChest" }) { T(homePage, chest + "/Title"); T(homePage, chest + "/Progress/Text"); }
        B(homePage, "TermsCondition", home, "TermsCondition").gameObject.AddComponent<Text>();
        B(homePage, "ButtonPlay", home, "ButtonPlay");
        T(homePage, "ButtonPlay/LastPlayed");
        T(homePage, "ButtonPlay/Text").gameObject.AddComponent<GetLanguageText>().Index = 0;
        B(homePage, "ButtonInstantPlay", home, "ButtonInstantPlay");
        B(homePage, "CreditButton", home, "ButtonCredits"); T(homePage, "CreditButton/Text");
        B(homePage, "ButtonShare", home, "ButtonShare"); T(homePage, "ButtonShare/Text");
        B(homePage, "ButtonSettings", home, "ButtonSettings");
        B(homePage, "ButtonStore", home, "ButtonStore");
        B(homePage, "ButtonCoin", home, "ButtonCoin");
        B(homePage, "ButtonRate", home, "ButtonRate");
        // At makes PanelWatchVideo here, before its popup is built, so that this button can call
        // SetActive(true) on it. Popup later finds the same object by name, sizes it, fills it in
        // and hides it.
        B(homePage, "ButtonFreeCoins", At(canvas, "PanelWatchVideo").gameObject, "SetActive", true);

        // Packs page.
        foreach (var path in new[] { "Info", "MorePack/Text", "TitleImage/Text", "Banner/Text", "PanelDailyPop/Panel/Description", "PanelDailyPop/Panel/Image/Text" })
            T(pack, path);
        At(pack, "PanelDailyPop").gameObject.AddComponent<CanvasGroup>();
        At(pack, "PanelBlock").gameObject.AddComponent<CanvasGroup>();
        B(pack, "PanelDailyPop/Panel/ButtonDailyCalendar", home, "ButtonDailyCalendar");
        // LockTop is made here only so that it exists under Lock; the next line hides Lock, and an
        // inactive parent hides its child too.
        foreach (var path in new[] { "Banner/Correct1", "Banner/Correct2", "Lock/LockTop", "Blur" }) At(pack, path);
        foreach (var path in new[] { "PanelDailyPop", "PanelBlock", "Banner", "Banner/Correct1", "Banner/Correct2", "Lock", "Blur" }) At(pack, path).gameObject.SetActive(false);
        // Made only so the path exists; nothing is attached to it here.
        At(pack, "Scroll View/Viewport/Content");
        B(pack, "ButtonBack", home, "ButtonBackFromPack");

        // The generator is a root object, not under the canvas. It gets the PackJSON text, and the
        // loop gives it the four pack prefabs as ObjectType1 to ObjectType4.
        var generator = Obj("PackScreenGenerator").AddComponent<PackScreenGenerator>()
            .Set("PackJSONFile", TextResource("PackJSON"));
        for (int i = 1; i <= 4; i++) generator.Set("ObjectType" + i, PackPrefab("PackType" + i));

        // Daily calendar page.
        daily.gameObject.AddComponent<CanvasGroup>();
        daily.gameObject.AddComponent<VisibilityController>();
        var dailyPanel = daily.gameObject.AddComponent<DailyLevelPanelController>();
        T(daily, "Title/Text"); T(daily, "Dialog/Text");
        At(daily, "Dialog").gameObject.SetActive(false);
        // B returns the Button, so one call both wires OnClickPlay and gives the panel controller
        // its playButton.
        dailyPanel.playButton = B(daily, "ButtonPlay", dailyPanel, "OnClickPlay");
        var unlock = At(daily, "PanelUnlock");
        unlock.gameObject.AddComponent<CanvasGroup>();
        // Set returns the component, so one chain fills PanelUnlock, Lock, LockTop and
        // StarParticles; Stars gets its ParticleSystem on the way.
        dailyPanel.Set("PanelUnlock", unlock.gameObject).Set("Lock", At(unlock, "Lock")).Set("LockTop", At(unlock, "Lock/LockTop"))
            .Set("StarParticles", At(unlock, "Stars").gameObject.AddComponent<ParticleSystem>());
        var calendar = At(daily, "Calendar").gameObject.AddComponent<CalendarController>();
        calendar.Days = new DayController[31];
        // Days[i] holds the cell Day(i+1), so Days[0] is Day1 and Days[30] is Day31.
        for (int i = 0; i < 31; i++) calendar.Days[i] = DayCell(At(daily, "Calendar/Day" + (i + 1)));

        // Tab bar.
        var tabs = UI("Tabs", canvas, 0, -880, 1080, 160);
        var tabController = tabs.gameObject.AddComponent<TabController>();
        // Four arrays of five, filled in tab order by the loop and handed to the TabController
        // below.
        var icons = new RectTransform[5]; var layouts = new LayoutElement[5]; var names = new Text[5]; var nameImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            // OnTabClicked gets 1 to 5, one more than the 0-based index Page used for the same
            // page: Tab3 sends 3 for Home, which sits at index 2.
            var tab = B(tabs, "Tab" + (i + 1), tabController, "OnTabClicked", i + 1).GetComponent<RectTransform>();
            layouts[i] = tab.gameObject.AddComponent<LayoutElement>();
            icons[i] = At(tab, "Icon");
            names[i] = T(tab, "Name");
            nameImages[i] = At(tab, "NameImage").gameObject.AddComponent<Image>();
        }
        // Tab5 opens the daily calendar page. It starts with its Button disabled and a Gray child,
        // which the daily panel controller gets as GrayLock; the home controller gets the same
        // Tab5 object at the end as DailyCalendarButton.
        var gray = At(tabs, "Tab5/Gray");
        tabs.Find("Tab5").GetComponent<Button>().enabled = false;
        dailyPanel.Set("GrayLock", gray.gameObject);
        tabController.SelectedBackgroundRect = At(tabs, "SelectedBackgroundParent/SelectedBackground");
        tabController.BackgroundRectParent = At(tabs, "SelectedBackgroundParent");
        tabController.Set("HorizontalScroller", snap).Set("TabIconsRect", icons).Set("TabsLayout", layouts).Set("TabNames", names)
            .Set("TabNamesImage", nameImages).Set("PanelHorizontalLayoutGroup", tabs.transform);
        // Changes of the scroll position call UpdateSelectedBackgroundFromScroll on the tab
        // controller, with no fixed argument.
        snap.onValueChanged.AddPersistentListener(tabController, "UpdateSelectedBackgroundFromScroll", null);

        // Popups.
        var buyLife = Popup(canvas, "PanelBuyLife", "Title", "NextLifeIn", "Lifes", "Time");
        buyLife.gameObject.AddComponent<AutoUpdate>();
        B(buyLife, "Panel/ButtonBuyOne", home, "BuyOneLifeWithCoins");
        B(buyLife, "Panel/ButtonBuyThree", home, "BuyThreeLifeWithCoins");
        // This close button hides the popup directly instead of calling the controller.
        B(buyLife, "Panel/ButtonClose", buyLife.gameObject, "SetActive", false);
        var earn = Popup(canvas, "PanelEarnCoins", "TextTitle", "TextDesc", "ButtonCollect/Text");
        B(earn, "Panel/ButtonCollect", home, "ButtonCollectCoins");
        var reward = Popup(canvas, "PanelDailyReward", "Title", "Text1", "ButtonCollect/Text", "BaseContainer/User8/Text");
        reward.gameObject.AddComponent<Animation>();
        B(reward, "Panel/ButtonCollect", home, "ButtonClaimDailyReward");
        // Each of the slots User1 to User8 gets an Image, a Base/Text and a Number, beside the
        // User8/Text that Popup made.
        for (int i = 1; i <= 8; i++) { At(reward, "Panel/BaseContainer/User" + i).gameObject.AddComponent<Image>(); T(reward, "Panel/BaseContainer/User" + i + "/Base/Text"); T(reward, "Panel/BaseContainer/User" + i + "/Number"); }
        var rateUs = Popup(canvas, "PanelRateUs", "Title", "Description", "ButtonSubmit/Text", "YourRating");
        B(rateUs, "Panel/ButtonSubmit", home, "ButtonRateUsYes");
        B(rateUs, "Panel/ButtonClose", home, "ButtonRateUsNo");
        var yourRating = Popup(canvas, "PanelYourRating", "Title", "Description", "ButtonSubmit/Text");
        B(yourRating, "Panel/ButtonSubmit", home, "ButtonYourRateSubmit");
        B(yourRating, "Panel/ButtonClose", home, "ButtonYourRateClose");
        // Star i of PanelYourRating calls ButtonApplyRatting with i, from 1 to 5; the stars of
        // PanelRateUs with the same names only get Images and no buttons.
        for (int i = 1; i <= 5; i++)
        {
            B(yourRating, "Panel/StartContainer/Star" + i, home, "ButtonApplyRatting", i);
            At(rateUs, "Panel/StartContainer/Star" + i).gameObject.AddComponent<Image>();
        }
        // StartOn and StarOff get the StarOn and StarOff sprites.
        home.Set("StartOn", Sprite("StarOn")).Set("StarOff", Sprite("StarOff"));
        // watch is fetched before Popup runs, and both reach the object made for ButtonFreeCoins,
        // so watch is the popup.
        var watch = At(canvas, "PanelWatchVideo");
        Popup(canvas, "PanelWatchVideo", "Text", "Back/WatchAdvertise", "Back/ButtonVideo/Text", "ButtonSend/Text");
        B(watch, "Panel/Back/ButtonVideo", home, "ButtonGetFreeCoinFromVideo");
        // Three popups share INPUT_Share; the string argument, WatchVideo here and RewardedCoins
        // and ShareAndGet below, tells their calls apart.
        B(watch, "Panel/ButtonSend", home, "INPUT_Share", "WatchVideo");
        B(watch, "Panel/ButtonClose", home, "ButtonWatchVideoNo");
        var noMore = Popup(canvas, "PanelNoMoreLevels", "Text");
        B(noMore, "Panel/ButtonOK", home, "ButtonNoMoreLevelsOK");
        var rewarded = Popup(canvas, "PanelRewardedCoins", "Title", "Text1", "ButtonCollect/Text", "BaseContainer/User8/Coins");
        B(rewarded, "Panel/ButtonCollect", home, "ButtonClaim");
        // This popup's send and close buttons exist but start hidden.
        B(rewarded, "Panel/ButtonSend", home, "INPUT_Share", "RewardedCoins").gameObject.SetActive(false);
        B(rewarded, "Panel/ButtonClose", home, "ButtonCloseRewardedCoins").gameObject.SetActive(false);
        var share = Popup(canvas, "PanelShareAndGetFreeCoin", "Title", "Text1", "ButtonSend/Text", "BaseContainer/User8/Text");
        B(share, "Panel/ButtonSend", home, "INPUT_Share", "ShareAndGet");
        B(share, "Panel/ButtonClose", home, "ButtonCloseShareAndGet");
        // Both popups get eight slot Images; only PanelShareAndGetFreeCoin also gets a Number text
        // per slot.
        for (int i = 1; i <= 8; i++)
        {
            At(rewarded, "Panel/BaseContainer/User" + i).gameObject.AddComponent<Image>();
            At(share, "Panel/BaseContainer/User" + i).gameObject.AddComponent<Image>();
            T(share, "Panel/BaseContainer/User" + i + "/Number");
        }
        // T finds the Coins text that Popup already made under User8 and sets it to 500.
        T(rewarded, "Panel/BaseContainer/User8/Coins").text = "500";
        var settings = Popup(canvas, "PanelSettings", "Title");
        // Each toggle's listener gets the Toggle itself as its argument, and the same toggles are
        // stored on the controller.
        home.Set("ToggleMusic", Toggle(settings, "ToggleMusic", home, "ButtonMusic")).Set("ToggleSound", Toggle(settings, "ToggleSound", home, "ButtonSound"));
        B(settings, "Panel/ButtonClose", home, "ButtonCloseSettings");
        var welcome = Popup(canvas, "PanelWelcome", "Title", "Text1", "ButtonCollect/Text", "ButtonSend/Text");
        B(welcome, "Panel/ButtonCollect", home, "ButtonRewardCoinsOK");
        var download = Popup(canvas, "PanelDownload", "Title", "Detail", "Description");
        B(download, "Panel/ButtonYes", home, "ButtonDownloadPackYes");
        B(download, "Panel/ButtonNo", home, "ButtonDownloadPackNo");
        var downloading = Popup(canvas, "PanelDownloadingPack", "Title", "Progress");
        var credits = Popup(canvas, "PanelCredits", "Text");
        B(credits, "Panel/ButtonClose", home, "ButtonCreditsClose");

        // The coin has no parent; it becomes the PF_Coin prefab below, carrying an Image and
        // FallCoin.
        var coin = UI("Coin", null, 0, 0, 60, 60, typeof(Image), typeof(FallCoin));
        // Assigned only now, after each page and popup exists and the popups are hidden.
        home.PanelPack = pack; home.PanelStore = store; home.PanelBoosters = boosters; home.PanelBuyLife = buyLife;
        home.PanelEarnCoins = earn; home.PanelDailyReward = reward; home.PanelRateUs = rateUs; home.PanelYourRating = yourRating;
        home.PanelWatchVideo = watch; home.PanelNoMoreLevels = noMore; home.PanelRewardedCoins = rewarded;
        home.PanelShareAndGetFreeCoin = share; home.PanelSettings = settings; home.PanelWelcome = welcome;
        home.PanelDownload = download; home.PanelDownloading = downloading; home.PanelCredits = credits;
        // Tab5 is found by name under Tabs, where the tab loop made it.
        home.Set("PF_Coin", Prefab(coin.gameObject)).Set("DailyCalendarButton", tabs.Find("Tab5").gameObject)
            .Set("DailyLevelPanel", daily.gameObject).Set("Daily", TextResource("Daily"));
    }

    /// <summary>
    /// x is -2160 + index * 1080: index 0 gives -2160, 2 gives 0 and 4 gives 2160, so the five
    /// pages sit 1080 apart and fill the 5400-wide Content.
    /// </summary>
    static RectTransform Page(Transform content, string name, int index) => UI(name, content, -2160 + index * 1080, 0, 1080, 1700);

    /// <summary>The object at path under root, made (with its missing parents) as UI objects where missing.</summary>
    static RectTransform At(Transform root, string path)
    {
        // Find only searches direct children, so each segment is looked up under the object found
        // for the one before it.
        Transform t = root;
        foreach (var name in path.Split('/'))
            t = t.Find(name) ?? UI(name, t, 0, 0, 200, 80);
        return (RectTransform)t;
    }

    /// <summary>
    /// At runs twice, but the second call finds what the first made; a Text already on the object
    /// is reused.
    /// </summary>
    static Text T(Transform root, string path) => At(root, path).GetComponent<Text>() ?? At(root, path).gameObject.AddComponent<Text>();

    static Button B(Transform root, string path, Object target, string method, object argument = null)
    {
        var rt = At(root, path);
        var button = rt.gameObject.AddComponent<Button>();
        // The object's own Image is reused as the target graphic, or one is added, so every button
        // made here has a graphic.
        button.targetGraphic = rt.GetComponent<Image>() ?? rt.gameObject.AddComponent<Image>();
        // argument becomes the listener's fixed argument; the callers pass null for methods that
        // take none.
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    /// <summary>A hidden popup with Panel/&lt;text&gt; texts.</summary>
    static RectTransform Popup(Transform canvas, string name, params string[] texts)
    {
        var popup = At(canvas, name);
        // Every popup gets the 1080x1920 size, and its texts go under a Panel child, the same
        // child its buttons are placed under.
        popup.sizeDelta = new Vector2(1080, 1920);
        foreach (var text in texts) T(popup, "Panel/" + text);
        // Hidden only after its children exist; Find still reaches children of an inactive object,
        // so later calls can add buttons to the popup.
        popup.gameObject.SetActive(false);
        return popup;
    }

    static Toggle Toggle(Transform settings, string name, HomeScreenController home, string method)
    {
        // The toggle is the object Panel/name inside the settings popup, with a Label text as its
        // child.
        var rt = At(settings, "Panel/" + name);
        T(rt, "Label");
        var toggle = rt.gameObject.AddComponent<Toggle>();
        toggle.onValueChanged.AddPersistentListener(home, method, toggle);
        return toggle;
    }

    static GameObject PackPrefab(string name)
    {
        // A parentless object, made into a prefab at the end. A click anywhere on it calls
        // PackButton's ButtonPlay, while the ButtonLock child calls its ButtonLock.
        var rt = UI(name, null, 0, 0, 500, 200, typeof(Image), typeof(PackButton));
        var button = rt.gameObject.AddComponent<Button>();
        button.onClick.AddPersistentListener(rt.GetComponent<PackButton>(), "ButtonPlay", null);
        At(rt, "IconBox").gameObject.AddComponent<Image>();
        At(rt, "Icon").gameObject.AddComponent<Image>();
        T(rt, "Title").gameObject.AddComponent<Shadow>();
        T(rt, "Comming Soon/Text");
        T(rt, "Progress/Progress"); T(rt, "Progress/ProgressText");
        At(rt, "Progress").gameObject.AddComponent<Text>();
        At(rt, "Lock").gameObject.AddComponent<Image>();
        B(rt, "ButtonLock", rt.GetComponent<PackButton>(), "ButtonLock");
        // The Comming Soon, progress and lock parts start hidden, while the icon box, icon and
        // title stay visible.
        foreach (var path in new[] { "Comming Soon", "Progress/Progress", "Progress/ProgressText", "Lock", "ButtonLock" }) At(rt, path).gameObject.SetActive(false);
        return Prefab(rt.gameObject);
    }

    static DayController DayCell(RectTransform cell)
    {
        // The controller, Button, CanvasGroup and Image go on the cell itself; only Text and Star
        // are children.
        var day = cell.gameObject.AddComponent<DayController>();
        day.myText = T(cell, "Text");
        day.myButton = cell.gameObject.AddComponent<Button>();
        day.myCanvasGroup = cell.gameObject.AddComponent<CanvasGroup>();
        day.myImage = cell.gameObject.AddComponent<Image>();
        day.starImage = At(cell, "Star").gameObject.AddComponent<Image>();
        day.starSprites = new[] { Sprite("Star") };
        day.pastColor = Color.gray; day.nowColor = Color.white; day.futureColor = Color.black;
        return day;
    }
}
