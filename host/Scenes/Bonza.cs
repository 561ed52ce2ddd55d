// Scenes BonzaHome and BonzaGame: the Bonza crossword puzzle, whose blocks are dragged together.
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static SceneKit;

public static class BonzaScenes
{
    /// <summary>
    /// Order 4 registers this scene before BonzaGame, whose Order is 5.
    /// </summary>
    [Scene("BonzaHome", 4)]
    static void BuildHome()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();
        var home = Obj("BonzaHomeManager", canvas).AddComponent<BonzaHomeManager>();
        // The level label starts empty and is handed to the home manager as CurrentLevel.
        home.CurrentLevel = Text(canvas, "Level", "", 0, 300);
        Button(canvas, "Play", home, "PlayGame", null, 0, 0);
        Button(canvas, "Back", home, "Back", null, -400, 850);
    }

    [Scene("BonzaGame", 5)]
    static void BuildGame()
    {
        var camera = MainCamera(10);
        camera.gameObject.AddComponent<BonzaCameraConstWidth>();
        EventSystem();
        var canvas = Canvas();

        // The level switcher, crossword spawner and drag manager share one GameObject, and the
        // drag manager gets the camera made above.
        var manager = Obj("GameManager");
        var switcher = manager.AddComponent<LevelSwitchManager>();
        var spawner = manager.AddComponent<CrosswordSpawner>();
        manager.AddComponent<BlockDragManager>().MainCamera = camera;

        var hud = UI("Hud", canvas, 0, 0, 0, 0);
        switcher.CurrentLevel = Text(hud, "Level", "", 0, 850);
        switcher.HudPanel = hud.gameObject;
        Button(hud, "Home", switcher, "GoHome", null, -400, 850);
        // Previous and Next differ from the success panel's Continue only in the value given with
        // GoToLevel: -1, 1 and 0. Each of them also carries a BonzaDebugButton.
        Button(hud, "Previous", switcher, "GoToLevel", -1, -400, -850).gameObject.AddComponent<BonzaDebugButton>();
        Button(hud, "Next", switcher, "GoToLevel", 1, 400, -850).gameObject.AddComponent<BonzaDebugButton>();
        var hint = Button(hud, "Hint", spawner, "ShowHint", null, 400, 850);
        // The Hint button gets a second persistent listener, RemoveHint on its own
        // BonzaHintButton, besides ShowHint on the spawner. The next line fetches that same
        // component to give it the hints-left label.
        hint.onClick.AddPersistentListener(hint.gameObject.AddComponent<BonzaHintButton>(), "RemoveHint");
        hint.GetComponent<BonzaHintButton>().HintsLeft = Text(hint.transform, "HintsLeft", "", 0, 0, 100, 80);

        var success = UI("LevelSuccessPanel", canvas, 0, 0, 900, 900);
        success.gameObject.AddComponent<BonzaAppearer>().Duration = 0.5f;
        Text(success, "Title", "Well done!", 0, 200);
        Button(success, "Continue", switcher, "GoToLevel", 0, 0, -500);
        Button(success, "Home", switcher, "GoHome", null, 0, -700);
        // The panel is filled while active, then hidden, and the switcher keeps a reference to it.
        success.gameObject.SetActive(false);
        switcher.LevelSuccessPanel = success.gameObject;

        var world = Obj("LevelSuccessPanelWorld");
        // The world-space success decoration has rays turning at Speed 30 and a star scaled at
        // Speed 3, and the whole group starts hidden.
        Renderer(Obj("Rays", world.transform), "Rays").gameObject.AddComponent<BonzaRotator>().Speed = 30;
        Renderer(Obj("Star", world.transform), "Star").gameObject.AddComponent<BonzaScaler>().Speed = 3;
        world.SetActive(false);
        switcher.LevelSuccessPanelWorld = world;

        var tutorial = Obj("Tutorial").AddComponent<BonzaTutorial>();
        tutorial.Finger = Renderer(Obj("Finger", tutorial.transform), "Finger").transform;
        tutorial.TilePlaceholderPrefab = Prefab(Renderer(Obj("TilePlaceholder"), "TilePlaceholder").gameObject);
        tutorial.gameObject.SetActive(false);

        spawner.LevelSwitchManager = switcher;
        spawner.Tutorial = tutorial;
        // The block prefab carries a SortingGroup, and the spawner also gets a connection point
        // prefab.
        spawner.BonzaBlockPrefab = Prefab(Obj("BonzaBlock", null, typeof(SortingGroup))).AddComponent<BonzaBlock>();
        spawner.ConnectionPointPrefab = Prefab(Obj("BlockConnectionPoint")).AddComponent<BlockConnectionPoint>();

        // A cell: its frame and collider, the letter (child 0), and the edges shown towards a joined neighbour.
        var cell = Obj("Cell", null, typeof(BoxCollider2D), typeof(BonzaTileObject));
        Renderer(cell, "Cell");
        // The letter renderer starts with no sprite. The edge children follow it in the order
        // Left, Right, Top, Bottom, so they sit at child indices 1 to 4, all hidden.
        Renderer(Obj("Letter", cell.transform), null);
        foreach (var side in new[] { "Left", "Right", "Top", "Bottom" })
            Renderer(Obj(side, cell.transform), "Edge").gameObject.SetActive(false);
        spawner.CellPrefab = Prefab(cell);
    }

    /// <summary>
    /// With a null sprite the renderer is added empty, as for Letter.
    /// </summary>
    static SpriteRenderer Renderer(GameObject go, string sprite)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        if (sprite != null) renderer.sprite = Sprite(sprite);
        return renderer;
    }
}
