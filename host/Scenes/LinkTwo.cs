// Scene LinkTwo: the application (opens the menu), the view controller with its screen prefabs, the
// game mode controller with the Main and Gravity mode prefabs and their cell prefabs, the stage.
using LinkTwo.Core;
using LinkTwo.Core.Data;
using LinkTwo.Core.Game;
using LinkTwo.Core.Rendering;
using LinkTwo.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class LinkTwoScene
{
    [Scene("LinkTwo", 10)]
    static void Build()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();

        var views = Obj("LinkTwoUIViewController", canvas).AddComponent<LinkTwoUIViewController>();
        // Six view prefabs are given in this order: menu, game, win, lose, level select and
        // settings.
        views.Set("m_ViewPrefabs", new LinkTwoUIView[]
        {
            View<LinkTwoMenuView>("LinkTwoMenuView", "button (play)", "button (back)", "button (level select)", "button (settings)"),
            View<LinkTwoGameView>("LinkTwoGameView", "button (hint)", "button (bomb)", "button (shuffle)"),
            View<LinkTwoWinView>("LinkTwoWinView", "button (close)", "button (menu)", "button (next level)", "button (retry)"),
            View<LinkTwoLoseView>("LinkTwoLoseView", "button (menu)"),
            LevelSelectView(),
            View<LinkTwoSettingsView>("LinkTwoSettingsView", "button (close)"),
        });

        // A single tile collection, loaded from Resources at LinkTwo/Tiles and named after that
        // path, serves both game modes.
        var tiles = Collection("LinkTwo/Tiles");
        // The order matters: Mode reads cells[0] to cells[3] as the empty, static, exterior and
        // game cell prefabs.
        var cells = new[] { Cell<LinkTwoCellEmpty>(), Cell<LinkTwoCellStatic>(), Cell<LinkTwoCellExterior>(), GameCell() };
        // Both mode prefabs get the same tiles and cell prefabs, and the controller also gets the
        // view controller.
        Obj("LinkTwoGameModeController").AddComponent<LinkTwoGameModeController>()
            .Set("m_ViewControllerGame", views)
            .Set("m_GameModePrefabs", new LinkTwoGameMode[] { Mode<LinkTwoGameModeMain>(tiles, cells), Mode<LinkTwoGameModeGravity>(tiles, cells) });

        var stage = Obj("LinkTwoStage").AddComponent<LinkTwoStage>();
        // The stage's backdrop is a child renderer showing LT_Cell_Stage.
        var backdrop = Obj("renderer (stage)", stage.transform).AddComponent<SpriteRenderer>();
        backdrop.sprite = Sprite("LT_Cell_Stage");
        stage.Set("m_StageRenderer", backdrop);

        // The application is created after everything else and is given the view controller.
        Obj("LinkTwoApplication").AddComponent<LinkTwoApplication>().Set("m_ViewController", views);
    }

    static LinkTwoSpriteCollection Collection(string path)
    {
        var collection = ScriptableObject.CreateInstance<LinkTwoSpriteCollection>();
        collection.name = path;
        // Set returns the collection, so the sprites from Resources.LoadAll are assigned and the
        // collection returned in one expression.
        return collection.Set("m_Sprites", Resources.LoadAll<Sprite>(path));
    }

    /// <summary>A screen prefab with the named buttons; the menu also has its level label, the game view its timer.</summary>
    static T View<T>(string name, params string[] buttons) where T : LinkTwoUIView
    {
        // Each view is a full-screen rect, sized to Screen.width and Screen.height as they are
        // when the scene is built.
        var rt = UI(name, null, 0, 0, Screen.width, Screen.height);
        // The types are compared exactly, so only LinkTwoMenuView gets the level label and only
        // LinkTwoGameView gets the timer.
        if (typeof(T) == typeof(LinkTwoMenuView)) Text(rt, "label (level num)");
        if (typeof(T) == typeof(LinkTwoGameView)) Text(rt, "label (timer)");
        foreach (var button in buttons) Button(rt, button);
        // The view component is added after the object has become a prefab.
        return Prefab(rt.gameObject).AddComponent<T>();
    }

    static LinkTwoLevelSelectView LevelSelectView()
    {
        var view = View<LinkTwoLevelSelectView>("LinkTwoLevelSelectView", "button (close)");
        // The level select adds a grid container for level buttons, a hidden template button with
        // a "number" image, and number sprites from LinkTwo/Numbers.
        UI("collection (levels)", view.transform, 0, 0, 900, 1200, typeof(GridLayoutGroup));
        var template = Button(view.transform, "button (level) (template)");
        Image(template.transform, "number");
        template.gameObject.SetActive(false);
        return view.Set("m_NumberSprites", Collection("LinkTwo/Numbers"));
    }

    static LinkTwoCell Cell<T>() where T : LinkTwoCell
    {
        // The empty, static and exterior cells are bare objects named after their type, each
        // holding only that component.
        return Prefab(Obj(typeof(T).Name)).AddComponent<T>();
    }

    /// <summary>A tile: its frame (selected, deselected, hinted) and its picture in a child.</summary>
    static LinkTwoCell GameCell()
    {
        var go = Obj("LinkTwoCellGame", null, typeof(SpriteRenderer));
        // The frame starts with the deselected sprite, the same one given as m_SpriteDeselected.
        go.GetComponent<SpriteRenderer>().sprite = Sprite("LT_Cell_Deselected");
        var picture = Obj("picture", go.transform).AddComponent<SpriteRenderer>();
        return Prefab(go).AddComponent<LinkTwoCellGame>()
            .Set("m_SpriteDeselected", Sprite("LT_Cell_Deselected"))
            .Set("m_SpriteSelected", Sprite("LT_Cell_Selected"))
            .Set("m_SpriteHinted", Sprite("LT_Cell_Hinted"))
            .Set("m_CharacterRenderer", picture);
    }

    /// <summary>A mode prefab: the mode and its board (one unit a cell, centred on the origin).</summary>
    static T Mode<T>(LinkTwoSpriteCollection tiles, LinkTwoCell[] cells) where T : LinkTwoGameModeMain
    {
        // LinkTwoGameModeGravity is passed here too, so it is a LinkTwoGameModeMain as the
        // constraint requires.
        var go = Prefab(Obj(typeof(T).Name));
        go.AddComponent<LinkTwoGrid>()
            .Set("m_CellEmptyPrefab", cells[0]).Set("m_CellStaticPrefab", cells[1])
            .Set("m_CellExteriorPrefab", cells[2]).Set("m_CellGamePrefab", cells[3])
            .Set("m_RenderGridOutline", false);
        // Each mode keeps the tile collection as m_LevelCollection.
        return go.AddComponent<T>().Set("m_LevelCollection", tiles);
    }
}
