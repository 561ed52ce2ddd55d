// Scene OneLine: the camera and background, the game mode controller with the game mode prefab (and
// its anchor marker prefab) and the editor prefab (and its control point prefab), on the canvas the
// view controllers with their view prefabs: the menu (opened on start), the game and win views, the
// editor's tool bar, settings, save and load views; and the editor's world-space canvases.
using OneLine.Core.Editor;
using OneLine.Core.Game;
using OneLine.Core.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WordStacks.Core.Game.Rendering;
using static SceneKit;

public static class OneLineScene
{
    [Scene("OneLine", 14)]
    static void Build()
    {
        var camera = MainCamera();
        EventSystem();
        var canvas = Canvas();

        var background = Obj("background", null, typeof(SpriteRenderer), typeof(OneLineBackgroundRenderer));
        // Besides its sprite, the background carries OneLineBackgroundRenderer.
        background.GetComponent<SpriteRenderer>().sprite = Sprite("OneLine_Background");

        var menu = View<OneLineMenuView>("Menu");
        // These buttons pass no target or method, unlike the other scenes' buttons; only their
        // names, positions and sizes are set here.
        Button(menu.transform, "button (play)", null, null, null, 0, 0, 400, 200);
        Button(menu.transform, "button (back)", null, null, null, -400, 850);
        Text(menu.transform, "label (level num)", "", 0, 300);
        Button(menu.transform, "button (editor)", null, null, null, 0, -300);

        var game = View<OneLineGameView>("Game");
        Button(game.transform, "button (undo)", null, null, null, -300, -850);
        Button(game.transform, "button (retry)", null, null, null, 0, -850);
        Button(game.transform, "button (hint)", null, null, null, 300, -850);

        var win = View<OneLineGameWinView>("Win");
        // The win view has one label, COMPLETE, and a next button.
        Text(win.transform, "label (complete)", "COMPLETE", 0, 300);
        Button(win.transform, "button (next)", null, null, null, 0, -600, 400, 200);

        // Three view controllers share the canvas: the game one holds the game and win views, the
        // editor one holds the four editor views, and the menu one holds the menu alone.
        var gameViews = Obj("OneLineGameViewController", canvas).AddComponent<OneLineGameViewController>()
            .Set("m_ViewPrefabs", new OneLineUIView[] { game, win });
        var editorViews = Obj("OneLineEditorViewController", canvas).AddComponent<OneLineEditorViewController>()
            .Set("m_ViewPrefabs", EditorViews());
        Obj("OneLineMenuViewController", canvas).AddComponent<OneLineMenuViewController>()
            .Set("m_ViewPrefabs", new OneLineUIView[] { menu });

        // The anchor prefab gets its sprite and is given to the game mode.
        var anchor = Prefab(Obj("anchor", null, typeof(SpriteRenderer)));
        anchor.GetComponent<SpriteRenderer>().sprite = Sprite("OneLine_Anchor");
        var gameMode = Prefab(Obj("OneLineGameModeMain")).AddComponent<OneLineGameModeMain>().Set("m_PrefabAnchor", anchor);
        // The editor prefab holds the control point prefab.
        var editor = Prefab(Obj("OneLineEditor")).AddComponent<OneLineEditor>().Set("m_PrefabControlPoint", ControlPointPrefab());

        // The editor saves levels into the Unity project's folder under the working directory.
        System.IO.Directory.CreateDirectory("Assets/One Line/Resources/Levels");

        // World-space canvases of 1 pixel a hundredth of a world unit.
        foreach (var name in new[] { "canvas (editor) (world space) (template)", "canvas (editor) (world space) (controlpoints)" })
        {
            // These two canvases are scene objects, not prefabs, made at full screen size. At the
            // 0.01 scale, 100 canvas units span one world unit.
            var world = UI(name, null, 0, 0, Screen.width, Screen.height, typeof(Canvas));
            world.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            world.GetComponent<Canvas>().worldCamera = camera;
            world.localScale = Vector3.one * 0.01f;
        }

        // The controller is created last, with both view controllers and the mode prefabs in the
        // order game mode, then editor.
        Obj("OneLineGameModeController").AddComponent<OneLineGameModeController>()
            .Set("m_ViewControllerGame", gameViews)
            .Set("m_ViewControllerEditor", editorViews)
            .Set("m_GameModePrefabs", new OneLineGameMode[] { gameMode, editor });
    }

    /// <summary>
    /// Eighteen names, laid out as two rows of nine.
    /// </summary>
    static readonly string[] EditorButtons =
    {
        "button (settings)", "button (save)", "button (load)", "button (clear)", "button (exit)", "button (zoom in)", "button (zoom out)",
        "button (tool) (pan)", "button (tool) (select)", "button (tool) (add point)", "button (tool) (remove point)",
        "button (tool) (create bezier spline)", "button (tool) (create linear curve)", "button (tool) (set tangent) (mirrored)",
        "button (tool) (set tangent) (aligned)", "button (tool) (set tangent) (broken)", "button (tool) (align points)", "button (tool) (split spline)",
    };

    static OneLineUIView[] EditorViews()
    {
        // The tool bar: two rows of buttons along the top, above the editing area.
        var editor = View<OneLineEditorView>("Editor");
        editor.gameObject.AddComponent<OneLineEditorViewInput>();
        for (int i = 0; i < EditorButtons.Length; i++)
            Button(editor.transform, EditorButtons[i], null, null, null, -480 + i % 9 * 120, 880 - i / 9 * 100, 100, 80);
        // Setting raycastTarget to false keeps the cursor image from catching pointer hits meant
        // for whatever lies beneath it.
        Image(editor.transform, "image (cursor)", null, 0, 0, 30, 30).raycastTarget = false;

        var settings = View<OneLineEditorSettingsView>("Settings");
        Button(settings.transform, "button (close)", null, null, null, 400, 700);
        Button(settings.transform, "button (template cycle) (left)", null, null, null, -300, 400);
        Text(settings.transform, "label (template name)", "", 0, 400);
        Button(settings.transform, "button (template cycle) (right)", null, null, null, 300, 400);
        string[] fields = { "input field (template scale)", "input field (template alpha)", "input field (line width)", "input field (line alpha)" };
        // Four InputField rows, each with an Image, sit at y 200, 50, -100 and -250.
        for (int i = 0; i < fields.Length; i++) UI(fields[i], settings.transform, 0, 200 - i * 150, 400, 100, typeof(Image), typeof(InputField));

        var save = View<OneLineEditorSaveView>("Save");
        Button(save.transform, "button (close)", null, null, null, 400, 700);
        // The save name is a TMP_InputField, unlike the settings fields; Program's type command
        // finds either kind by type name.
        UI("input field (name)", save.transform, 0, 200, 600, 100, typeof(Image), typeof(TMP_InputField));
        Button(save.transform, "button (save)", null, null, null, 0, 0);

        var load = View<OneLineEditorLoadView>("Load");
        Button(load.transform, "button (close)", null, null, null, 400, 700);
        Button(load.transform, "button (level cycle) (left)", null, null, null, -300, 200);
        Text(load.transform, "label (current level name)", "", 0, 200);
        Button(load.transform, "button (level cycle) (right)", null, null, null, 300, 200);
        // The disclaimer is given a width of 800 so the whole sentence has room.
        Text(load.transform, "label (disclaimer)", "loading replaces the level being edited", 0, 50, 800);
        Button(load.transform, "button (load)", null, null, null, 0, -100);

        // The editor view comes first in the list handed to the editor view controller.
        return new OneLineUIView[] { editor, settings, save, load };
    }

    /// <summary>An anchor with a collider for the tools' hit tests and two draggable handles half a unit (on its canvas) to each side.</summary>
    static OneLineEditorControlPoint ControlPointPrefab()
    {
        var point = UI("OneLineEditorControlPoint", null, 0, 0, 40, 40, typeof(BoxCollider2D));
        // The collider matches the 40 by 40 rect.
        point.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
        // The handles sit 50 canvas units to each side, and each is an Image with its handle
        // component.
        var left = UI("handle (left)", point, -50, 0, 40, 40, typeof(Image), typeof(OneLineEditorControlPointHandle));
        var right = UI("handle (right)", point, 50, 0, 40, 40, typeof(Image), typeof(OneLineEditorControlPointHandle));
        return Prefab(point.gameObject).AddComponent<OneLineEditorControlPoint>()
            .Set("m_HandleLeft", left.GetComponent<OneLineEditorControlPointHandle>())
            .Set("m_HandleRight", right.GetComponent<OneLineEditorControlPointHandle>());
    }

    static T View<T>(string name) where T : OneLineUIView =>
        Prefab(UI(name, null, 0, 0, Screen.width, Screen.height).gameObject).AddComponent<T>();
}
