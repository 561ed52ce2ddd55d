// Scenes SnakeHome (saved distance, play and back) and SnakeGame (the snake running up a field of
// words, with its spawners, difficulty curves, distance text and tutorial messages).
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SnakeScenes
{
    [Scene("SnakeHome", 8)]
    static void BuildHome()
    {
        MainCamera();
        EventSystem();
        var canvas = Canvas();
        var home = Obj("SnakeHomeManager", canvas).AddComponent<SnakeHomeManager>();
        home.DistanceText = Text(canvas, "Distance", "", 0, 300);
        Button(canvas, "Play", home, "PlayGame", null, 0, 0);
        Button(canvas, "Back", home, "Back", null, -400, 850);
    }

    [Scene("SnakeGame", 9)]
    static void BuildGame()
    {
        // The camera is kept for the CameraFollower and as the spawner's parent below.
        var camera = MainCamera();
        EventSystem();

        var snake = Obj("Snake", null, typeof(SpriteRenderer)).AddComponent<SnakeMovement>();
        snake.GetComponent<SpriteRenderer>().sprite = Sprite("SnakeHead");
        // The length text is a child of the snake, so it moves with the head.
        snake.LengthText = Obj("Length", snake.transform).AddComponent<TextMeshPro>();
        camera.gameObject.AddComponent<CameraFollower>().Target = snake.transform;

        var difficulty = Obj("DifficultyManager").AddComponent<DifficultyManager>();
        difficulty.Player = snake.transform;
        // Linear curves run from key 0 to key 1000; this one gives 5 at 0 and 8 at 1000, so 6.5 at
        // 500.
        difficulty.WordMaxLength = AnimationCurve.Linear(0, 5, 1000, 8);
        difficulty.WordReplaceChance = AnimationCurve.Linear(0, 0.2f, 1000, 0.5f);
        // A curve with a single key returns 0.1 for every input.
        difficulty.ExtraLiveChance = new AnimationCurve(new Keyframe(0, 0.1f));
        // From 0 breakers on average at key 0 up to 3 at key 1000, so 1.5 at 500.
        difficulty.BreakersAvgCount = AnimationCurve.Linear(0, 0, 1000, 3);
        difficulty.SnakeSpeed = AnimationCurve.Linear(0, 2, 1000, 4);
        Obj("AlphabetManager").AddComponent<AlphabetManager>();

        // The spawners ride above the view with the camera, which only follows the snake's y.
        var spawner = Obj("Spawner", camera.transform);
        // MainCamera puts the camera at z -10, so this local offset places the spawner at world z
        // 0, 8 units above the camera's centre.
        spawner.transform.localPosition = new Vector3(0, 8, 10);
        var words = spawner.AddComponent<WordsSpawner>();
        words.WordPrefab = WordPrefab();
        words.RedLinePrefab = Prefab(Thing("RedLine", new Vector2(0.55f, 0.2f)));
        var extraLive = Thing("ExtraLive", new Vector2(0.4f, 0.4f));
        // Only the extra-life collectable is marked ExtraLive; the red line has just its sprite
        // and collider.
        extraLive.AddComponent<Collectable>().ExtraLive = true;
        words.ExtraLivePrefab = Prefab(extraLive);

        var checkpoint = Obj("Checkpoint", null, typeof(SpriteRenderer));
        checkpoint.GetComponent<SpriteRenderer>().sprite = Sprite("Checkpoint");
        // The label is a TextMeshPro child that nothing here assigns.
        Obj("Label", checkpoint.transform, typeof(TextMeshPro));
        checkpoint.AddComponent<Checkpoint>();
        spawner.AddComponent<CheckpointsSpawner>().CheckpointPrefab = Prefab(checkpoint).GetComponent<Checkpoint>();

        var canvas = Canvas();
        Text(canvas, "Distance", "", 0, 850).gameObject.AddComponent<DistanceText>();
        // The Home button calls EndRun on the snake's SnakeMovement component, with no argument.
        Button(canvas, "Home", snake, "EndRun", null, -400, 850);
        Tutorial(canvas, "KnockoutTutorial", "TutorialKnockout", "Hit the extra letter to knock it out");
        Tutorial(canvas, "ReplaceTutorial", "TutorialReplace", "Hit the wrong letter to put it right");
    }

    static SnakeWord WordPrefab()
    {
        // The block prefab is made first so the word can hold it as BlockPrefab before the word
        // itself becomes a prefab.
        var block = Thing("Block", new Vector2(0.5f, 0.5f));
        var snakeBlock = block.AddComponent<SnakeBlock>();
        // The letter renderer is the block's own SpriteRenderer, the one Thing gave the Block
        // sprite.
        snakeBlock.LetterRenderer = block.GetComponent<SpriteRenderer>();
        var word = Obj("Word").AddComponent<SnakeWord>();
        word.BlockPrefab = Prefab(block).GetComponent<SnakeBlock>();
        return Prefab(word.gameObject).GetComponent<SnakeWord>();
    }

    // A sprite with a box collider of the given size.
    static GameObject Thing(string name, Vector2 size)
    {
        var go = Obj(name, null, typeof(SpriteRenderer), typeof(BoxCollider2D));
        go.GetComponent<SpriteRenderer>().sprite = Sprite(name);
        go.GetComponent<BoxCollider2D>().size = size;
        return go;
    }

    static void Tutorial(Transform canvas, string name, string key, string hint)
    {
        var message = Obj(name, canvas).AddComponent<TutorialMessage>();
        message.Key = key;
        // Hint and success share the spot at y 400, 900 wide and Text's default 80 high, both
        // under the message.
        message.Hint = Text(message.transform, "Hint", hint, 0, 400, 900).gameObject;
        message.Success = Text(message.transform, "Success", "Well done!", 0, 400, 900).gameObject;
    }
}
