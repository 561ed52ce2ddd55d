/*
 * Exercises the level scene by starting the player directly in "scene" or "MapList" with seeded
 * prefs, swiping letter tiles through Drag scripts, and checking the printed tree and the saved
 * prefs. The assertions imply INTRO's first level is a cat word, its second starts with sun, and
 * its third is a boss level with pie and tea. In-process tests use PlaySession and read
 * GameController.obj directly, and the parsing test calls the static GameController.ParseLevel
 * with no running scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PackWordLevelTests
{
    const string Hex = "Canvas/Keyboard/Hexagon/";
    // Letter tiles take the level's letters in file order: CAT gives Letter1 C, Letter2 A, Letter3 T.
    static string Drag(params int[] tiles) =>
        "down " + Hex + "Letter" + tiles[0] + "\n" + string.Concat(tiles.Skip(1).Select(t => "move " + Hex + "Letter" + t + "\n")) + "up\n";

    /// <summary>
    /// Unlike the home tests' helper, the prefs string is the whole body of the JSON object, so it
    /// must not start with a comma; an empty string gives {}.
    /// </summary>
    static string DataWith(string prefs)
    {
        string dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{" + prefs + "}");
        return dir;
    }

    /// <summary>
    /// Presets the three tutorial keys; callers append more entries after a leading comma.
    /// </summary>
    const string NoTutorials = "\"TapTutorial\": {\"int\": 1}, \"HintShuffle\": {\"int\": 1}, \"BossTutorialShown\": {\"int\": 1}";

    [Fact]
    public void SpellingTheWordFillsTheBoxesScoresAndMovesOn()
    {
        // Swiping two tiles only raises the "Swipe 3 letters" warning and keeps the score at 0.
        // The full CAT swipe fills the boxes, scores 30 and, after 2.5 seconds, reloads the scene
        // on level 2.
        var run = Player.Run("wait 1\nshow Canvas\n" + Drag(1, 2) + "show Canvas/WarningPop\n" + Drag(1, 2, 3)
            + "show Canvas/Keyboard\nshow Canvas/ScoreText\nwait 2.5\nscene\nshow Canvas/Words", "scene", DataWith(NoTutorials));
        Assert.Contains("Picture <cat>", run.Output);
        Assert.Contains("Text \"C\"", run.Output);
        Assert.Contains("ScoreText \"Score: 0\"", run.Output);
        Assert.Contains("Text \"Swipe 3 letters\"", run.Output);
        Assert.Contains("Letter \"C\"\n    Hint1(Clone) <BoxWhite>\n      Letter \"A\"\n    Hint1(Clone) <BoxWhite>\n      Letter \"T\"", run.Output.Replace("\r", ""));
        Assert.Contains("WinRect <Correct>", run.Output);
        Assert.Contains("ScoreText \"Score: 30\"", run.Output);
        Assert.Contains("> scene\nscene\n> show Canvas/Words\nWords\n  FallWord(Clone)\n    Picture <sun>", run.Output.Replace("\r", ""));
        // Raw run.Prefs is matched here, since the player writes the file indented four spaces.
        Assert.Contains("\"INTROCurrentLevel\": {\n    \"int\": 2", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void WrongWordsShowRedLettersShakeAndSpendLivesUntilNoneAreLeft()
    {
        // Tiles 3, 2, 1 spell TAC, a wrong three-letter word, and the wait lets the shake finish.
        string wrong = Drag(3, 2, 1) + "wait 1.2\n";
        // The first wrong word leaves two hearts. The third wrong word fails the level and drops
        // the global lives from 2 to 1. After Retry, three more wrong words fail it again at 0
        // lives, which shows "No More Lives :(" with only a Home button.
        var run = Player.Run("wait 1\n" + Drag(3, 2, 1) + "show Canvas/Keyboard/HintWord\nshow Canvas/Keyboard/WinRect\nshow Canvas/LevelLives\nwait 1.2\n"
            + wrong + wrong + "show Canvas/GameOverScreen\nshow Canvas/LivesText\nclick Canvas/GameOverScreen/ButtonRetry\nwait 1\n"
            + wrong + wrong + wrong + "show Canvas/GameOverScreen", "scene", DataWith(NoTutorials + ", \"GlobleLifes\": {\"int\": 2}"));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("Hint1(Clone) <BoxYellow>\n  Hint1(Clone) <BoxWhite>\n  Hint1(Clone) <BoxWhite>\n  Hint1(Clone) <BoxRed>\n    Letter \"T\"", output);
        Assert.Contains("WinRect <Wrong>", output);
        Assert.Contains("LevelLives\n  Heart1 <Heart>\n  Heart2 <Heart>\n>", output);
        Assert.Contains("GameOverScreen \"Level Failed\"", output);
        Assert.Contains("LivesText \"Lives: 1\"", output);
        Assert.Contains("GameOverScreen \"No More Lives :(\"\n  ButtonHome\n", output);
        Assert.Contains("\"GlobleLifes\": {\n    \"int\": 0", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void BossLevelSwitchesWordsAndCompletesWhenAllAreSolved()
    {
        // ButtonNext on the boss level's first word, pie, switches to tea. Each word is then
        // solved in turn, and the level completes and adds one to BossCrownChestCounter.
        var run = Player.Run("wait 1\nshow Canvas/Words\ndown Canvas/Words/FallWord(Clone)/ButtonNext\nup\nwait 1\nshow Canvas/Words\n"
            + Drag(2, 3, 1) + "wait 1.5\nshow Canvas/Words\n" + Drag(3, 2, 1) + "show Canvas/GameCompletedScreen\nwait 2.5\nscene",
            "scene", DataWith(NoTutorials + ", \"INTROCurrentLevel\": {\"int\": 3}"));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("Picture <pie>\n    ButtonNext\n    ButtonPrevious", output);
        Assert.Contains("> show Canvas/Words\nWords\n  FallWord(Clone)\n    Picture <tea>", output);
        Assert.Contains("GameCompletedScreen \"Level Completed!\"", output);
        // The pack has no fourth level, so the game goes home.
        Assert.True(output.Contains("> scene\nhome") || output.Contains("Scene 'home' couldn't be loaded"), output);
        Assert.Contains("\"BossCrownChestCounter\": {\n    \"int\": 1", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void HintShowsTheNextLetterAndResetLaysTheLettersOutAgain()
    {
        PlaySession.Start("scene", DataWith(NoTutorials));
        PlaySession.Run("wait 1\nclick Canvas/Keyboard/HintButton\nclick Canvas/Keyboard/HintButton");
        var hint = GameController.obj.HintController;
        // Two hint clicks reveal C and A, and the third box keeps its letter hidden.
        Assert.Equal(new[] { "C", "A", "" }, hint.Hints.Select(h => h.Find("Letter").gameObject.activeSelf ? h.Find("Letter").GetComponent<UnityEngine.UI.Text>().text : "").ToArray());
        var images = GameController.obj.SelectedHexagon.Images.Take(3).ToList();
        var before = images.Select(i => i.transform.position).ToList();
        // A reset can land on the same layout, so it is clicked up to 20 times until a tile moves.
        for (int i = 0; i < 20 && images.Select(im => im.transform.position).SequenceEqual(before); i++)
            PlaySession.Run("click Canvas/Keyboard/ResetLettersButton\nwait 0.5");
        Assert.False(images.Select(i => i.transform.position).SequenceEqual(before));
        // Sorted by x the positions match the old ones, so a reset only permutes the tiles among
        // the same slots.
        Assert.Equal(before.OrderBy(p => p.x), images.Select(i => i.transform.position).OrderBy(p => p.x));
    }

    [Fact]
    public void FirstLevelShowsTheHowToPlayHandOnceAndItsSkipSavesTheKey()
    {
        // Only HintShuffle is preset, so the tap tutorial runs. The hand appears, Skip hides it,
        // and it stays hidden three seconds later, so exactly two "inactive" lines are printed.
        var run = Player.Run("wait 2.5\nshow Canvas/PanelTutHowToPlay\nwait 3\nclick Canvas/PanelTutHowToPlay/ButtonSkip\nshow Canvas/PanelTutHowToPlay\nwait 3\nshow Canvas/PanelTutHowToPlay",
            "scene", DataWith("\"HintShuffle\": {\"int\": 1}"));
        string output = run.Output.Replace("\r", "");
        Assert.Contains("PanelTutHowToPlay\n  Hand <", output);
        Assert.Equal(2, output.Split("inactive: Canvas/PanelTutHowToPlay").Length - 1);
        Assert.Contains("\"TapTutorial\": {\n    \"int\": 1", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void ASwipeWhileTheHowToPlayHandWaitsToTapKeepsItsDragAndEndsTheTutorial()
    {
        // The hand shows at 2 s and taps 0.35 s later, while this swipe is still held.
        var run = Player.Run("wait 2.3\n" + Drag(1, 2, 3) + "wait 1\nshow Canvas/ScoreText\nshow Canvas/PanelTutHowToPlay", "scene", DataWith("\"HintShuffle\": {\"int\": 1}"));
        // Score 30 shows the held swipe still counted after the hand's tap.
        Assert.Contains("ScoreText \"Score: 30\"", run.Output);
        Assert.Contains("inactive: Canvas/PanelTutHowToPlay", run.Output);
    }

    [Fact]
    public void MapListPlaysTheClickedMap()
    {
        // Which map lies under the click at 300, 950 is left open, so the pattern accepts either
        // picture.
        var run = Player.Run("show Canvas/Maps\ndown 300 950\nup\nwait 1\nscene\nshow Canvas/Words", "MapList", DataWith(NoTutorials));
        Assert.Contains("Text \"Moon\"", run.Output);
        Assert.Contains("Text \"Star\"", run.Output);
        Assert.Matches("> scene\nscene\n> show Canvas/Words\nWords\n  FallWord\\(Clone\\)\n    Picture <(moon|star)>", run.Output.Replace("\r", ""));
    }

    [Fact]
    public void LevelFilesParseWordsHintsBackColourAndBossFlag()
    {
        // Fields are word|picture|letters|hint positions|colour|boss flag, and the "#" line and
        // blank line are skipped. Hints "1,3" reveal PIE's first and third letters, P and E,
        // leaving the second null. An empty hint field yields a null for each letter.
        var words = GameController.ParseLevel("# boss\nPIE|pie|EIPX|1,3|#FF0000|1\n\nTEA|tea|ATE||#00FF00|0\n", null);
        Assert.Equal(2, words.Count);
        Assert.Equal("PIE", words[0].Name);
        Assert.Equal(new[] { "E", "I", "P", "X" }, words[0].Letters.Select(l => l.Name));
        Assert.Equal(new[] { "P", null, "E" }, words[0].DefaultHint);
        Assert.Equal(Color.red, words[0].BackColor);
        Assert.True(words[0].BossImage);
        Assert.Equal("pie", words[0].Image.name);
        Assert.Equal(new string[3], words[1].DefaultHint);
        Assert.False(words[1].BossImage);
        // Hint position 4 on a three-letter word lies outside the hint array.
        Assert.Throws<System.IndexOutOfRangeException>(() => GameController.ParseLevel("CAT|cat|CAT|4|#FFFFFF|0", null));
    }

    [Fact]
    public void WordCheckIgnoresWordsAfterTheLevelEndsAndOtherLengthsCostNoLife()
    {
        PlaySession.Start("scene", DataWith(NoTutorials));
        PlaySession.Run("wait 1");
        var game = GameController.obj;
        // A word of the wrong length costs no life, while the wrong TAC takes the lives from 3 to
        // 2.
        game.CheckWord("CATS");
        game.CheckWord("TAC");
        Assert.Equal(2, game.LevelLives.Lives);
        game.CheckWord("CAT");
        Assert.True(game.IsGameOver);
        // Once CAT ends the level, ACT is ignored: lives stay 2 and the score stays 30.
        game.CheckWord("ACT");
        Assert.Equal(2, game.LevelLives.Lives);
        Assert.Equal(30, game.Score);
    }
}
