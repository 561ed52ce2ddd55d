// Scene OneLine: the camera and background, the game mode controller with the game mode prefab (and
// its anchor marker prefab), and on the canvas the view controllers with their view prefabs: the
// menu (opened on start), the game and win views.
using OneLine.Core.Editor;
using OneLine.Core.Game;
using OneLine.Core.UI;
using UnityEngine;
using WordStacks.Core.Game.Rendering;
using static SceneKit;

public static class OneLineScene
{
    [Scene("OneLine", 14)]
    static void Build()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();

        var background = Obj("background", null, typeof(SpriteRenderer), typeof(OneLineBackgroundRenderer));
        background.GetComponent<SpriteRenderer>().sprite = Sprite("OneLine_Background");

        var menu = View<OneLineMenuView>("Menu");
        Button(menu.transform, "button (play)", null, null, null, 0, 0, 400, 200);
        Button(menu.transform, "button (back)", null, null, null, -400, 850);
        Text(menu.transform, "label (level num)", "", 0, 300);

        var game = View<OneLineGameView>("Game");
        Button(game.transform, "button (undo)", null, null, null, -300, -850);
        Button(game.transform, "button (retry)", null, null, null, 0, -850);
        Button(game.transform, "button (hint)", null, null, null, 300, -850);

        var win = View<OneLineGameWinView>("Win");
        Text(win.transform, "label (complete)", "COMPLETE", 0, 300);
        Button(win.transform, "button (next)", null, null, null, 0, -600, 400, 200);

        var gameViews = Obj("OneLineGameViewController", canvas).AddComponent<OneLineGameViewController>()
            .Set("m_ViewPrefabs", new OneLineUIView[] { game, win });
        var editorViews = Obj("OneLineEditorViewController", canvas).AddComponent<OneLineEditorViewController>()
            .Set("m_ViewPrefabs", new OneLineUIView[0]);
        Obj("OneLineMenuViewController", canvas).AddComponent<OneLineMenuViewController>()
            .Set("m_ViewPrefabs", new OneLineUIView[] { menu });

        var anchor = Prefab(Obj("anchor", null, typeof(SpriteRenderer)));
        anchor.GetComponent<SpriteRenderer>().sprite = Sprite("OneLine_Anchor");
        var gameMode = Prefab(Obj("OneLineGameModeMain")).AddComponent<OneLineGameModeMain>().Set("m_PrefabAnchor", anchor);

        Obj("OneLineGameModeController").AddComponent<OneLineGameModeController>()
            .Set("m_ViewControllerGame", gameViews)
            .Set("m_ViewControllerEditor", editorViews)
            .Set("m_GameModePrefabs", new OneLineGameMode[] { gameMode });
    }

    static T View<T>(string name) where T : OneLineUIView =>
        Prefab(UI(name, null, 0, 0, Screen.width, Screen.height).gameObject).AddComponent<T>();
}
