// Scenes "scene" (a level of the picture-word pack game: GameController with the word pictures,
// the letter hexagon, the word boxes, the drag line, tutorials and end screens) and "MapList" (the
// map files of StreamingAssets/Maps/Icons, one LevelSelector button each).
// The camera shows the screen one unit a pixel, so the letter tiles' colliders and the overlay
// canvas share one set of coordinates.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds the level scene and the map list scene in code. The level scene makes the letter hexagon,
/// the hint row, the buttons, lives, tutorials and end panels. Templates such as the hint box and
/// FallWord are made hidden or without a parent, and GameController gets its references last, once
/// every part exists. The map list builds one button template with a LevelSelector and hands it,
/// with the list's RectTransform, to MenuController. Helpers below make the camera, letter tiles,
/// circle positions, the boss word buttons and tutorial panels.
/// </summary>
public static class PackWordLevelScene
{
    [Scene("scene", 2)]
    static void Build()
    {
        var camera = PixelCamera();
        EventSystem();
        var canvas = Canvas();
        var controller = Obj("GameController").AddComponent<GameController>();
        controller.gameObject.AddComponent<TutorialTimer>().Timer = 2;

        var words = UI("Words", canvas, 0, 400, 1000, 600);
        var keyboard = UI("Keyboard", canvas, 0, -400, 1080, 1000);

        // The hexagon's centre is at (540, 400) on the screen; letters sit on a circle around it.
        var hexagonRT = UI("Hexagon", keyboard, 0, -160, 700, 700, typeof(Image));
        var hexagon = hexagonRT.gameObject.AddComponent<Hexagon>();
        hexagon.Images = new List<HoverOverImage>();
        // Eight tiles are always made, as many points as the largest list, Hex8AnchorPos, holds.
        for (int i = 0; i < 8; i++) hexagon.Images.Add(LetterTile(hexagonRT, "Letter" + (i + 1)));
        // HexNAnchorPos gets N points from Circle, for N from 3 to 8.
        hexagon.Hex3AnchorPos = Circle(3); hexagon.Hex4AnchorPos = Circle(4); hexagon.Hex5AnchorPos = Circle(5);
        hexagon.Hex6AnchorPos = Circle(6); hexagon.Hex7AnchorPos = Circle(7); hexagon.Hex8AnchorPos = Circle(8);
        // Made after the eight tiles, so it is the hexagon's last child and is drawn over them.
        hexagon.HexagonCoverImg = Image(hexagonRT, "Cover", "HexagonCover", 0, 0, 700, 700);

        var hintWord = UI("HintWord", keyboard, 0, 300, 900, 100, typeof(GridLayoutGroup), typeof(Hint));
        // One hidden template box with hidden Letter and Char children, handed to Hint as
        // HintObject; it starts with the white box sprite.
        var box = UI("Hint1", hintWord, 0, 0, 75, 75, typeof(Image), typeof(Animation));
        box.GetComponent<Image>().sprite = Sprite("BoxWhite");
        Text(box, "Letter", "", 0, 0, 75, 75).gameObject.SetActive(false);
        Image(box, "Char", null, 0, 0, 75, 75).gameObject.SetActive(false);
        box.gameObject.SetActive(false);
        // WinRect and HintBack share y 300 with the hint row.
        var winRect = Image(keyboard, "WinRect", null, 0, 300, 400, 105);
        winRect.gameObject.SetActive(false);
        hintWord.GetComponent<Hint>()
            .Set("HintObject", box.gameObject)
            .Set("HintBack", Image(keyboard, "HintBack", "HintBack", 0, 300, 400, 95).rectTransform)
            .Set("WinRect", winRect.rectTransform)
            .Set("Correct", Sprite("Correct")).Set("Wrong", Sprite("Wrong"))
            .Set("RedSprite", Sprite("BoxRed")).Set("YellowSprite", Sprite("BoxYellow")).Set("WhiteSprite", Sprite("BoxWhite"));

        // Hint and next sit on the right at x 380, shuffle on the left at -380, and the hidden
        // uncover button in the middle.
        Button(keyboard, "HintButton", controller, "INPUT_Hint", null, 380, 300, 150, 100);
        Button(keyboard, "ResetLettersButton", controller, "INPUT_Shuffle", null, -380, -160, 150, 100);
        Button(keyboard, "ButtonNext", controller, "INPUT_NextWord", null, 380, -160, 150, 100);
        var uncover = Button(keyboard, "UncoverHexagonButton", controller, "INPUT_Uncover", null, 0, -160, 200, 100);
        uncover.gameObject.SetActive(false);

        // The displays get their texts through their t field, at the top left and the top right.
        Obj("Score", canvas).AddComponent<ScoreDisplay>().t = Text(canvas, "ScoreText", "", -300, 880);
        Obj("Lives", canvas).AddComponent<LivesDisplay>().t = Text(canvas, "LivesText", "", 300, 880);
        var levelLives = UI("LevelLives", canvas, 0, 800, 300, 80, typeof(LivesManager));
        // (i - 1) * 100 steps from -100, so the three hearts sit at x -100, 0 and 100.
        for (int i = 1; i <= 3; i++) Image(levelLives, "Heart" + i, "Heart", -100 + (i - 1) * 100, 0, 80, 80);

        var warning = UI("WarningPop", canvas, 0, 100, 600, 150, typeof(Image));
        Text(warning, "Text");
        warning.gameObject.SetActive(false);

        // The how-to-play skip calls EndTapTutorial on the controller. The boss and
        // incorrect-letters panels pass a null target, so their skip calls ButtonSkip on their own
        // TutorialScreen, and the hint panel gets no skip button.
        TutorialPanel(canvas, "PanelTutHowToPlay", controller, "EndTapTutorial");
        var hintTut = TutorialPanel(canvas, "PanelTutHintShuffle", null, null);
        Image(hintTut, "Arrow1", "Arrow", 300, -100);
        Image(hintTut, "Arrow2", "Arrow", -300, -100);
        var tryIt = UI("TryIt", hintTut, 0, 200, 400, 100);
        Text(tryIt, "Text");
        tryIt.gameObject.SetActive(false);
        var bossTut = TutorialPanel(canvas, "PanelTutBossLevel", null, "ButtonSkip");
        Image(bossTut, "NextWord", "NextWord", 0, 300, 300, 100).gameObject.SetActive(false);
        TutorialPanel(canvas, "PanelTutIncorrectLettres", null, "ButtonSkip");

        var gameOver = UI("GameOverScreen", canvas, 0, 0, 800, 800, typeof(Text));
        gameOver.GetComponent<Text>().text = "Level Failed";
        var emoji = Image(gameOver, "Image", "Emoji", 0, 150, 200, 200).gameObject.AddComponent<EmojiAnimation>();
        // Array1, Array2 and Array3 each get a one-sprite array: EmojiArray1, EmojiArray2 and
        // EmojiArray3.
        foreach (var array in new[] { "Array1", "Array2", "Array3" }) emoji.Set(array, new[] { Sprite("Emoji" + array) });
        // The game-over and boss-failed panels both get retry and home buttons that call the same
        // controller methods.
        Button(gameOver, "ButtonRetry", controller, "INPUT_Retry", null, -150, -250);
        Button(gameOver, "ButtonHome", controller, "INPUT_Home", null, 150, -250);
        gameOver.gameObject.SetActive(false);
        var completed = UI("GameCompletedScreen", canvas, 0, 0, 800, 800, typeof(Text));
        completed.GetComponent<Text>().text = "Level Completed!";
        completed.gameObject.SetActive(false);
        var bossFailed = UI("PanelBossLevelFailed", canvas, 0, 0, 800, 800, typeof(Text));
        bossFailed.GetComponent<Text>().text = "Boss Level Failed";
        Button(bossFailed, "ButtonRetry", controller, "INPUT_Retry", null, -150, -250);
        Button(bossFailed, "ButtonHome", controller, "INPUT_Home", null, 150, -250);
        bossFailed.gameObject.SetActive(false);
        var chest = UI("PanelGeniusChestReward", canvas, 0, 0, 800, 800, typeof(Text));
        chest.GetComponent<Text>().text = "Genius Chest";
        chest.gameObject.SetActive(false);
        // Its text and button sit under a Panel child.
        var earn = UI("PanelEarnCoins", canvas, 0, 0, 800, 800);
        var earnPanel = UI("Panel", earn, 0, 0, 800, 800);
        Text(earnPanel, "TextDesc");
        Button(earnPanel, "ButtonCollect", controller, "ButtonCollectCoins", null, 0, -250);
        earn.gameObject.SetActive(false);

        // Panels that TakeAllScreens shows one by one for its captures.
        foreach (var name in new[] { "PanelMissedWords", "PanelLevelFailed", "PanelLevelPause", "PanelStore", "PanelNotification", "PanelRateUs", "PanelYourRating",
            "PanelWatchVideo", "PanelFollowUs", "PanelShareAndGetFreeCoin", "PanelHiTherePop", "BossLevelImage", "PopFreezePowerUnlocked", "PopReversePowerUnlocked" })
            UI(name, canvas, 0, 0, 800, 800, typeof(Image)).gameObject.SetActive(false);
        // The Image holds the title, a hidden missed-words button and a hidden GeniusChestPanel
        // whose open button also starts hidden.
        var levelCompleted = UI("PanelLevelCompleted", canvas, 0, 0, 800, 800);
        var levelCompletedImage = UI("Image", levelCompleted, 0, 0, 800, 600, typeof(Image));
        Text(levelCompletedImage, "Title");
        var showMissed = Button(levelCompletedImage, "ButtonShowMissedWords");
        Text(showMissed.transform, "Text");
        showMissed.gameObject.SetActive(false);
        var geniusChest = UI("GeniusChestPanel", levelCompletedImage, 0, -200, 600, 250);
        Text(geniusChest, "Counter");
        var open = Button(geniusChest, "ButtonOpen");
        Text(open.transform, "Text");
        open.gameObject.SetActive(false);
        geniusChest.gameObject.SetActive(false);
        levelCompleted.gameObject.SetActive(false);
        var chapter = UI("PanelChapterCompleted", canvas, 0, 0, 800, 800, typeof(ChapterCompleted));
        Image(chapter, "Gift", "Gift").gameObject.SetActive(false);
        chapter.gameObject.SetActive(false);
        TutorialPanel(canvas, "PanelTutorial", null, null);

        // Line owns a child Line0 that carries the LineRenderer.
        var line = Obj("Line").AddComponent<Line>();
        Obj("Line0", line.transform, typeof(LineRenderer));

        // Built without a parent and made into PF_FallWord below; its previous and next buttons
        // sit at x -420 and 420, on either side of the 500x500 picture.
        var fallWord = UI("FallWord", null, 0, 0, 1000, 600, typeof(Image), typeof(FallWord)).GetComponent<FallWord>();
        fallWord.Picture = Image(fallWord.transform, "Picture", null, 0, 0, 500, 500);
        fallWord.NextButton = BossButton(fallWord, "ButtonNext", 420);
        fallWord.PreviousButton = BossButton(fallWord, "ButtonPrevious", -420);

        // Everything is handed to the controller last, once each part exists.
        controller.LRController = line;
        controller.SelectedHexagon = hexagon;
        controller.HintController = hintWord.GetComponent<Hint>();
        controller.LevelLives = levelLives.GetComponent<LivesManager>();
        controller.PF_FallWord = Prefab(fallWord.gameObject).GetComponent<FallWord>();
        controller.WordsParent = words;
        controller.GameOverScreen = gameOver.gameObject;
        controller.GameCompletedScreen = completed.gameObject;
        controller.WarningPop = warning.gameObject;
        controller.UncoverHexagonButton = uncover;
    }

    [Scene("MapList", 3)]
    static void BuildMapList()
    {
        PixelCamera();
        EventSystem();
        var canvas = Canvas();
        var menu = Obj("MenuController", canvas).AddComponent<MenuController>();
        menu.MapButtonListRT = UI("Maps", canvas, 0, 0, 0, 1600);
        // A template without a parent, made into PF_MapButton at the end.
        var button = UI("MapButton", null, 0, 0, -10, 150, typeof(Image), typeof(Button), typeof(LevelSelector));
        // Both stretch across the width, as the sizes MenuController gives them are meant for.
        foreach (var rt in new[] { menu.MapButtonListRT, button }) { rt.anchorMin = new Vector2(0, 0.5f); rt.anchorMax = new Vector2(1, 0.5f); }
        var selector = button.GetComponent<LevelSelector>();
        selector.txt = Text(button, "Text");
        // A click calls INPUT_OnClick on the LevelSelector of the same object, with no argument.
        button.GetComponent<Button>().onClick.AddPersistentListener(selector, "INPUT_OnClick", null);
        menu.PF_MapButton = Prefab(button.gameObject);
    }

    /// <summary>A main camera that shows the 1080x1920 screen one world unit a pixel.</summary>
    static Camera PixelCamera()
    {
        var camera = MainCamera(Screen.height / 2f);
        camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
        // CameraConstantWidth is the one component this camera adds over the home scene's.
        camera.gameObject.AddComponent<CameraConstantWidth>();
        return camera;
    }

    static HoverOverImage LetterTile(Transform hexagon, string name)
    {
        // Collider, EventTrigger and HoverOverImage sit on one 134x134 object, and the tile keeps
        // references to its own RectTransform and trigger.
        var rt = UI(name, hexagon, 0, 0, 134, 134, typeof(BoxCollider2D), typeof(EventTrigger), typeof(HoverOverImage));
        var tile = rt.GetComponent<HoverOverImage>();
        tile.rt = rt;
        tile.et = rt.GetComponent<EventTrigger>();
        // A 100x100 image and a 134x134 text, both centred on the tile.
        tile.Img = Image(rt, "Image", null, 0, 0, 100, 100);
        tile.Txt = Text(rt, "Text", "", 0, 0, 134, 134);
        return tile;
    }

    /// <summary>Screen points on a circle of radius 250 around the hexagon's centre.</summary>
    static List<Vector2> Circle(int count)
    {
        var points = new List<Vector2>();
        for (int i = 0; i < count; i++)
        {
            // Starts at the top, angle π/2, and steps clockwise by 2π/count, each point rounded to
            // whole pixels: for count 4 the points are (540, 650), (790, 400), (540, 150) and
            // (290, 400).
            float angle = Mathf.PI / 2 - i * 2 * Mathf.PI / count;
            points.Add(new Vector2(Mathf.Round(540 + 250 * Mathf.Cos(angle)), Mathf.Round(400 + 250 * Mathf.Sin(angle))));
        }
        return points;
    }

    static GameObject BossButton(FallWord parent, string name, float x)
    {
        var rt = UI(name, parent.transform, x, 0, 150, 150, typeof(Image), typeof(BoxCollider2D), typeof(BossImageNextWord));
        // The collider is sized to match the 150x150 rect.
        rt.GetComponent<BoxCollider2D>().size = new Vector2(150, 150);
        // MyParent points back at the FallWord the button belongs to.
        rt.GetComponent<BossImageNextWord>().Set("MyParent", parent);
        return rt.gameObject;
    }

    /// <summary>
    /// A hidden tutorial panel: hand, typed text and, when skip names a method, a skip button with
    /// its countdown bar calling it on target (the panel's own TutorialScreen without a target).
    /// </summary>
    static RectTransform TutorialPanel(Transform canvas, string name, Object target, string skip)
    {
        var panel = UI(name, canvas, 0, 0, 1080, 1920, typeof(TutorialScreen));
        var screen = panel.GetComponent<TutorialScreen>();
        // The hand starts hidden, with the HandNormal sprite.
        var hand = Image(panel, "Hand", "HandNormal", 0, 0, 150, 150);
        hand.gameObject.SetActive(false);
        // The typed text sits in a 900x200 PanelText at y 600.
        var text = UI("PanelText", panel, 0, 600, 900, 200);
        screen.Hand = hand.transform;
        screen.Set("HandImage", hand).Set("PopupText", Text(text, "Text", "", 0, 0, 900, 200))
            .Set("HandNormal", Sprite("HandNormal")).Set("HandTapped", Sprite("HandTapped"))
            .Set("SkipSprite", Sprite("Skip")).Set("SkipIcon", Sprite("SkipIcon"))
            .Set("NextSprite", Sprite("Next")).Set("NextIcon", Sprite("NextIcon"))
            .Set("NextTextSprite", Sprite("NextText")).Set("SkipTextSprite", Sprite("SkipText"));
        if (skip != null)
        {
            // The SKIP label and the SkipIcon image sit inside the button; the button and its
            // Progress bar at y -700 both start hidden.
            var button = Button(panel, "ButtonSkip", target ?? screen, skip, null, 0, -800);
            Text(button.transform, "Text", "SKIP");
            Image(button.transform, "Image", "SkipIcon", 60, 0, 50, 50);
            button.gameObject.SetActive(false);
            Image(panel, "Progress", "Progress", 0, -700, 400, 20).gameObject.SetActive(false);
        }
        // The panel itself is hidden last, after all its children are made.
        panel.gameObject.SetActive(false);
        return panel;
    }
}
