// Scene WordStacks: the canvas with the view controller and its view prefabs (the menu opened on
// start), the game mode controller with the game mode prefab and its letter grid, and the camera
// whose Physics2DRaycaster lets the pointer reach the grid cells.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WordStacks.Core.Game;
using WordStacks.Core.UI;
using WordStacks.Data;
using static SceneKit;

public static class WordStacksScene
{
    [Scene("WordStacks", 15)]
    static void Build()
    {
        // The grid cells carry a BoxCollider2D, which this raycaster hits for the event system.
        MainCamera().gameObject.AddComponent<Physics2DRaycaster>();
        EventSystem();
        var canvas = Canvas();

        // Each collection holds every sprite Resources.LoadAll finds under its path; letters go to
        // the grid and progress windows, digits to the views.
        var letters = Collection("WordStacks/Letters");
        var digits = Collection("WordStacks/Digits");

        // Each view comes back as the component on its prefab, and the children below are added
        // under that prefab's transform.
        var menu = View<WordStacksMenuView>("Menu").Set("m_NumericSpriteCollection", digits);
        // A null target makes Button skip the persistent listener, so these buttons get no onClick
        // call here.
        Button(menu.transform, "button (play level)", null, null, null, 0, 0, 400, 200);
        Button(menu.transform, "button (level select)", null, null, null, 0, -250);
        Button(menu.transform, "button (options)", null, null, null, 0, -400);
        Button(menu.transform, "button (back)", null, null, null, -400, 850);

        var game = View<WordStacksGameView>("Game").Set("m_SpriteCollectionNumeric", digits);
        Button(game.transform, "button (quit)", null, null, null, -400, 850);
        UI("container (level text)", game.transform, 0, 850, 300, 120, typeof(Image));
        Image(game.transform, "image (title)", null, 0, 650, 600, 200);
        // The same progress window builder serves the game view at y -600 and the level complete
        // view at y 0.
        ProgressWindow(game.transform, letters, -600);
        // These three buttons call the named methods on the game view prefab's component.
        Button(game.transform, "button (hint)", game, "UIEvent_OnPowerupButtonHintPress", null, -300, -850);
        Button(game.transform, "button (tip)", game, "UIEvent_OnPowerupButtonTipPress", null, 0, -850);
        Button(game.transform, "button (shuffle)", game, "UIEvent_OnPowerupButtonShufflePress", null, 300, -850);

        var complete = View<WordStacksLevelCompleteView>("LevelComplete").Set("m_SpriteCollectionNumeric", digits);
        Image(complete.transform, "image (title)", null, 0, 650, 600, 200);
        UI("containe (title) (level number)", complete.transform, 0, 850, 300, 120, typeof(Image));
        ProgressWindow(complete.transform, letters, 0);
        Button(complete.transform, "button (next level)", null, null, null, 0, -600, 400, 200);

        var levelSelect = View<WordStacksLevelSelectView>("LevelSelect")
            .Set("m_ButtonSprite", Sprite("level button")).Set("m_SpriteCollectionNumeric", digits);
        // level_window is a 900 by 1200 GridLayoutGroup area in the middle of the level select
        // view.
        UI("level_window", levelSelect.transform, 0, 0, 900, 1200, typeof(GridLayoutGroup));
        Button(levelSelect.transform, "button (back)", null, null, null, -400, 850);

        var options = View<WordStacksOptionsView>("Options");
        UI("toggle (sfx)", options.transform, 0, 100, 300, 100, typeof(Toggle)).GetComponent<Toggle>().isOn = true;
        UI("toggle (music)", options.transform, 0, -100, 300, 100, typeof(Toggle)).GetComponent<Toggle>().isOn = true;
        Button(options.transform, "button (back)", null, null, null, -400, 850);

        // The controller's m_ViewPrefabs lists the views in this order: menu, game, level
        // complete, level select, options.
        var views = new WordStacksUIView[] { menu, game, complete, levelSelect, options };
        var viewController = canvas.gameObject.AddComponent<WordStacksUIViewController>().Set("m_ViewPrefabs", views);

        var gameMode = Obj("WordStacksGameModeMain").AddComponent<WordStacksGameModeMain>();
        var grid = Obj("grid", gameMode.transform).AddComponent<WordStacksGrid>();
        // The grid sits half a unit above the game mode's origin, with a target width and height
        // of 5.
        grid.transform.localPosition = new Vector3(0, 0.5f, 0);
        grid.Set("m_TargetWidth", 5f).Set("m_TargetHeight", 5f).Set("m_CellPrefab", Cell()).Set("m_SpriteCollection", letters);
        Prefab(gameMode.gameObject);
        // The controller's list holds gameMode, the component built above, as its only game mode.
        Obj("WordStacksGameModeController").AddComponent<WordStacksGameModeController>()
            .Set("m_GameModePrefabs", new WordStacksGameMode[] { gameMode });

        // Added last: its Awake opens the menu once the rest of the scene exists.
        canvas.gameObject.AddComponent<WordStacksCreateUIViewOnAwake>()
            .Set("m_ViewController", viewController).Set("m_ViewPrefab", menu);
    }

    /// <summary>
    /// A view is a full-screen RectTransform at the origin with T on it, made into a prefab; T's
    /// component on that prefab is returned.
    /// </summary>
    static T View<T>(string name) where T : WordStacksUIView =>
        Prefab(UI(name, null, 0, 0, Screen.width, Screen.height, typeof(T)).gameObject).GetComponent<T>();

    /// <summary>
    /// CreateInstance gives a fresh collection in memory, and Set fills its m_Sprites before it is
    /// returned.
    /// </summary>
    static WordStacksSpriteCollection Collection(string path) =>
        ScriptableObject.CreateInstance<WordStacksSpriteCollection>().Set("m_Sprites", Resources.LoadAll<Sprite>(path));

    static void ProgressWindow(Transform parent, WordStacksSpriteCollection letters, float y)
    {
        // The progress window is 1000 by 200 and carries both the window component and a flow
        // layout group; it gets the hidden and revealed cell sprites and the letter collection.
        UI("progress_window", parent, 0, y, 1000, 200, typeof(WordStacksGameViewProgressWindow), typeof(WordStacksFlowLayoutGroup))
            .GetComponent<WordStacksGameViewProgressWindow>()
            .Set("m_CellSpriteHidden", Sprite("progress (hidden)")).Set("m_CellSpriteRevealed", Sprite("progress (revealed)"))
            .Set("m_SpriteCollectionLetters", letters);
    }

    /// <summary>A unit-size letter cell: its background sprite, a 2D collider and the letter renderer as child 0.</summary>
    static WordStacksGridCell Cell()
    {
        var cell = Obj("cell", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(WordStacksGridCell));
        cell.GetComponent<SpriteRenderer>().sprite = Sprite("cell");
        Obj("letter", cell.transform, typeof(SpriteRenderer));
        // The hinted and selected sprites are set on the prefab's cell component, beside the plain
        // cell sprite on its renderer.
        return Prefab(cell).GetComponent<WordStacksGridCell>()
            .Set("m_SpritePotential", Sprite("cell (hinted)")).Set("m_SpriteSelected", Sprite("cell (selected)"));
    }
}
