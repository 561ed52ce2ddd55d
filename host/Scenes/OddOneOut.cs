// Scenes OddOneOut_Menu, OddOneOut_LevelSelect and OddOneOut_Game: the view controllers with their
// view prefabs, the level sets (OddOneOutDataList assets made from src/Resources/OddOneOut), and
// the game screen with its grid prefabs, counters, power buttons and pause menu.
using System.Linq;
using OddOneOut;
using OddOneOut.Core.Game;
using OddOneOut.Core.Rendering;
using OddOneOut.Core.UI;
using OddOneOut.Data;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;
using Game = OddOneOut.Core.Game.GameController;

public static class OddOneOutScenes
{
    /// <summary>A level set as its asset holds it: folder OddOneOut/SET/LEVEL holds Level.txt, Even/ and Odd/ pictures.</summary>
    static OddOneOutDataList Levels(string set, params string[] levels)
    {
        var list = ScriptableObject.CreateInstance<OddOneOutDataList>();
        list.name = set;
        list.OddOneOutList = levels.Select(l => new OddOneOutData
        {
            Name = set + " " + l,
            DataFile = TextResource($"OddOneOut/{set}/{l}/Level"),
            EvenSprites = Resources.LoadAll<Sprite>($"OddOneOut/{set}/{l}/Even").ToList(),
            OddSprites = Resources.LoadAll<Sprite>($"OddOneOut/{set}/{l}/Odd").ToList(),
        }).ToList();
        return list;
    }

    /// <summary>
    /// Each call builds new asset instances, so the menu and level select scenes hold separate
    /// lists; Flat has two levels and Hex has one.
    /// </summary>
    static OddOneOutDataList Flat() => Levels("Flat", "1", "2");
    static OddOneOutDataList Hex() => Levels("Hex", "1");

    /// <summary>A view controller on the canvas with these view prefabs; the first is created on Awake.</summary>
    static OddOneOutUIViewController Views(Transform canvas, bool createFirst, params OddOneOutUIView[] prefabs)
    {
        // The controller component comes with a full-screen rect under the canvas.
        var rt = UI("Views", canvas, 0, 0, Screen.width, Screen.height, typeof(OddOneOutUIViewController));
        var controller = rt.GetComponent<OddOneOutUIViewController>().Set("m_ViewPrefabs", prefabs);
        // When createFirst is set, prefabs must hold at least one view, since prefabs[0] becomes
        // the view created on Awake.
        if (createFirst)
            rt.gameObject.AddComponent<OddOneOutCreateUIViewOnAwake>().Set("m_ViewController", controller).Set("m_ViewPrefab", prefabs[0]);
        return controller;
    }

    static T View<T>(string name, params string[] buttons) where T : OddOneOutUIView
    {
        var rt = UI(name, null, 0, 0, Screen.width, Screen.height, typeof(T));
        // The title is the name without "OddOneOut", so OddOneOutMenuView is titled MenuView.
        Text(rt, "Title", name.Replace("OddOneOut", ""), 0, 600);
        // Buttons stack downwards from y -500 in steps of 200: -500, -700 and so on.
        for (int i = 0; i < buttons.Length; i++) Button(rt, buttons[i], y: -500 - i * 200);
        Prefab(rt.gameObject);
        // The view component comes from the UI call's type list, so it is fetched here rather than
        // added.
        return rt.GetComponent<T>();
    }

    [Scene("OddOneOut_Menu", 11)]
    static void BuildMenu()
    {
        MainCamera();
        EventSystem();
        var menu = View<OddOneOutMenuView>("OddOneOutMenuView", "button (level)", "button (back)");
        // The menu uses level select and is given the Flat set as O3DL.
        menu.Set("m_UseLevelSelect", true).Set("O3DL", Flat());
        Views(Canvas(), true, menu);
    }

    [Scene("OddOneOut_LevelSelect", 12)]
    static void BuildLevelSelect()
    {
        MainCamera();
        EventSystem();
        var select = View<OddOneOutLevelSelectView>("OddOneOutLevelSelectView");
        // There is one button per set, named after it ("Flat", "Hex"), at y 200 and 0. Each has a
        // Counter label and a LevelCounter that gets the set and its name as FolderName.
        foreach (var (set, i) in new[] { Flat(), Hex() }.Select((s, i) => (s, i)))
        {
            var button = Button(select.transform, set.name, y: 200 - i * 200, width: 400, height: 150);
            Text(button.transform, "Counter");
            button.gameObject.AddComponent<LevelCounter>().Set("FolderName", set.name).Set("O3DL", set);
        }
        // The level select view is the first view, so it is created on Awake.
        Views(Canvas(), true, select);
    }

    [Scene("OddOneOut_Game", 13)]
    static void BuildGame()
    {
        var camera = MainCamera();
        EventSystem();
        var background = Obj("Background", null, typeof(SpriteRenderer), typeof(OddOneOutBackgroundRenderer));
        background.GetComponent<SpriteRenderer>().sprite = Sprite("OddOneOutBackground");

        // Screen space - camera: the grid's hexagon colliders are hit through Camera.main's rays.
        var canvas = Canvas();
        // The scale is twice the orthographic size over the screen height, so the canvas's
        // Screen.height units span the camera's view height. With size 5 and a 1000-pixel screen,
        // one unit is 0.01 world units.
        canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        canvas.GetComponent<Canvas>().worldCamera = camera;
        canvas.anchoredPosition = Vector2.zero;
        canvas.localScale = Vector3.one * (camera.orthographicSize * 2 / Screen.height);

        var playField = UI("PlayField", canvas, 0, 0, 1000, 1000);
        // The row anchor's VerticalLayoutGroup stacks its children vertically, and the row
        // prefab's HorizontalLayoutGroup lays its children side by side.
        var rowAnchor = UI("RowAnchor", playField, 0, 0, 1000, 1000, typeof(VerticalLayoutGroup));
        var row = Prefab(UI("Row", null, 0, 0, 1000, 200, typeof(HorizontalLayoutGroup)).gameObject);
        var image = UI("Image", null, 0, 0, 200, 200, typeof(Image), typeof(Button), typeof(EntryImage));
        var entry = image.GetComponent<EntryImage>();
        // Clicking an entry calls INPUT_OnClick on its EntryImage, and its tick starts hidden.
        image.GetComponent<Button>().onClick.AddPersistentListener(entry, "INPUT_OnClick");
        entry.Img = image.GetComponent<Image>();
        entry.TickImage = Image(image, "Tick", "Tick", 0, 0, 80, 80);
        entry.TickImage.gameObject.SetActive(false);
        Prefab(image.gameObject);

        // Game is the alias for OddOneOut.Core.Game.GameController; it gets both prefabs and both
        // containers.
        var game = Obj("GameController").AddComponent<Game>();
        game.PF_Row = row;
        game.PF_Image = image.gameObject;
        game.RowAnchor = rowAnchor;
        game.PlayField = playField;

        var time = Text(canvas, "TimeText", "", -300, 850);
        // The time display is named in full and given its own Text.
        time.gameObject.AddComponent<OddOneOut.Core.UI.TimeDisplay>().text = time;
        Text(canvas, "CurrentLevelText", "", 0, 850).gameObject.AddComponent<Counter>();
        Text(canvas, "TargetCounterText", "", 300, 850).gameObject.AddComponent<Counter>();

        // Each tuple holds the button name, the controller's handler and the AmountLeftDisplay
        // key. x is -390 + i * 260, giving -390, -130, 130 and 390.
        var powers = new[] { ("button (more time)", "INPUT_PowerAddTime", "MORE_TIME"), ("button (split)", "INPUT_PowerSplitInHalf", "SPLIT_IN_HALF"),
            ("button (answer)", "INPUT_PowerShowSolution", "SHOW_ANSWER"), ("button (skip)", "INPUT_PowerSkipLevel", "SKIP_LEVEL") };
        for (int i = 0; i < powers.Length; i++)
        {
            var button = Button(canvas, powers[i].Item1, game, powers[i].Item2, null, -390 + i * 260, -700, 240, 150);
            var amount = Text(button.transform, "Amount", "", 0, -50, 100, 50);
            amount.gameObject.AddComponent<AmountLeftDisplay>().ValueDisplay = powers[i].Item3;
            amount.GetComponent<AmountLeftDisplay>().txt = amount;
        }
        // The pause button and the pause menu's resume button both call INPUT_Pause.
        Button(canvas, "button (pause)", game, "INPUT_Pause", null, 400, 700, 150, 100);

        var hider = UI("PlayFieldHider", canvas, 0, 0, 1000, 1000, typeof(PlayFieldHider)).GetComponent<PlayFieldHider>();
        // The cover image has no sprite, and the pause menu is held by the hider as menuGO.
        hider.img = Image(hider.transform, "Cover", null, 0, 0, 1000, 1000);
        hider.menuGO = UI("PauseMenu", canvas, 0, 0, 600, 800).gameObject;
        Button(hider.menuGO.transform, "button (resume)", game, "INPUT_Pause", null, 0, 200);
        // Previous and next give INPUT_PreviousNext -1 and 1.
        Button(hider.menuGO.transform, "button (previous)", game, "INPUT_PreviousNext", -1, 0, 0);
        Button(hider.menuGO.transform, "button (next)", game, "INPUT_PreviousNext", 1, 0, -200);

        var win = View<OddOneOutWinView>("OddOneOutWinView", "button (continue)", "button (back)");
        var lose = View<OddOneOutLoseView>("OddOneOutLoseView", "button (play again)", "button (back)");
        // createFirst is false, so neither the win view nor the lose view is created on Awake.
        game.Set("m_ViewController", Views(canvas, false, win, lose));
    }
}
