// Scenes BubblesHome and BubblesGame: the Bubbles word game.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class BubblesScenes
{
    /// <summary>
    /// Order 6 places this scene after BonzaGame (5) and before BubblesGame (7).
    /// </summary>
    [Scene("BubblesHome", 6)]
    static void BuildHome()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();
        var home = Obj("BubblesHomeManager", canvas).AddComponent<BubblesHomeManager>();
        home.LevelNumText = Text(canvas, "Level", "", 0, 300);
        Button(canvas, "Start", home, "StartGame", null, 0, 0);
        Button(canvas, "Back", home, "GoBack", null, -400, 850);
    }

    [Scene("BubblesGame", 7)]
    static void BuildGame()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();

        // The alphabet manager stands alone; nothing built here holds a reference to it.
        Obj("BubblesAlphabetManager").AddComponent<BubblesAlphabetManager>();
        var switcher = Obj("BubblesLevelSwitchManager").AddComponent<BubblesLevelSwitchManager>();

        var hearts = UI("Hearts", canvas, 300, 850, 300, 100);
        // Heart1 to Heart3 are placed at -200 + i * 100, that is -100, 0 and 100 across the hearts
        // container, each 80 by 80.
        for (int i = 1; i <= 3; i++) Image(hearts, "Heart" + i, "Heart", -200 + i * 100, 0, 80, 80);
        var lose = UI("LosePanel", canvas, 0, 0, 900, 900, typeof(Image));
        Text(lose, "Title", "Out of lives", 0, 200);
        // Retry on the lose panel and Continue on the win panel both call GoToLevel with 0, and
        // both panels are hidden once built.
        Button(lose, "Retry", switcher, "GoToLevel", 0, 0, 0);
        Button(lose, "Home", switcher, "GoHome", null, 0, -200);
        lose.gameObject.SetActive(false);
        var win = UI("WinPanel", canvas, 0, 0, 900, 900, typeof(Image));
        Text(win, "Title", "Well done!", 0, 200);
        Button(win, "Continue", switcher, "GoToLevel", 0, 0, 0);
        Button(win, "Home", switcher, "GoHome", null, 0, -200);
        win.gameObject.SetActive(false);
        Button(canvas, "Previous", switcher, "GoToLevel", -1, -400, -850);
        Button(canvas, "Next", switcher, "GoToLevel", 1, 400, -850);
        Button(canvas, "Home", switcher, "GoHome", null, -400, 850);

        var popEffect = Prefab(Obj("PopEffect"));
        var poper = Obj("BubblePoper").AddComponent<BubblePoper>();
        poper.HeartsContainer = hearts;
        // The poper holds the hearts container and the lose panel, and it shares the pop effect
        // prefab with the tutorial.
        poper.LoosePanel = lose;
        poper.BubblePopEffectPrefab = popEffect;
        poper.CorrectWordPrefab = Letters(Prefab(Obj("CorrectWord")).transform, 0.6f).transform;

        var bubble = Obj("Bubble", null, typeof(SpriteRenderer), typeof(CircleCollider2D)).AddComponent<Bubble>();
        bubble.GetComponent<SpriteRenderer>().sprite = Sprite("Bubble");
        bubble.GetComponent<CircleCollider2D>().radius = 1.2f;
        // Letters must run before anything else is parented to the bubble, because the loop below
        // takes children 0 to 3 as Letter1 to Letter4.
        Letters(bubble.transform, 0.5f);
        bubble.LetterRenderers = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++) bubble.LetterRenderers[i] = bubble.transform.GetChild(i).GetComponent<SpriteRenderer>();
        Prefab(bubble.gameObject);

        var tutorial = Obj("BubblesTutorial").AddComponent<BubblesTutorial>();
        // The tutorial and the spawner both stand at y -6.
        tutorial.transform.position = new Vector3(0, -6, 0);
        tutorial.BubblePrefab = bubble;
        tutorial.BubblePopEffectPrefab = popEffect;
        tutorial.LevelSwitchManager = switcher;
        tutorial.WinPanel = win;
        tutorial.Text1 = Text(canvas, "TutorialText1", "Tap the bubble that holds a word", 0, 400, 900).gameObject;
        tutorial.Text2 = Text(canvas, "TutorialText2", "Let bubbles without a word fly away", 0, 400, 900).gameObject;
        // Both tutorial texts start hidden, and the tutorial holds them.
        tutorial.Text1.SetActive(false);
        tutorial.Text2.SetActive(false);

        // The spawner shares the bubble prefab, the switcher and the win panel with the tutorial,
        // and it also gets the poper and the level label.
        var spawner = Obj("BubblesSpawner").AddComponent<BubblesSpawner>();
        spawner.transform.position = new Vector3(0, -6, 0);
        spawner.BubblePrefab = bubble;
        spawner.BubblePoper = poper;
        spawner.LevelNumText = Text(canvas, "Level", "", 0, 850);
        spawner.LevelSwitchManager = switcher;
        spawner.WinPanel = win;
        spawner.Tutorial = tutorial;
    }

    // Four letter renderers side by side under parent.
    static GameObject Letters(Transform parent, float spacing)
    {
        for (int i = 0; i < 4; i++)
        {
            var letter = Obj("Letter" + (i + 1), parent, typeof(SpriteRenderer));
            // The letters are centred on the parent at x = (i - 1.5) * spacing, so a spacing of
            // 0.5 gives -0.75, -0.25, 0.25 and 0.75, each at z -0.1. The parent is returned so the
            // call can be chained.
            letter.transform.localPosition = new Vector3((i - 1.5f) * spacing, 0, -0.1f);
        }
        return parent.gameObject;
    }
}
