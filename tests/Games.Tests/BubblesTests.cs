/*
 * Checks the Bubbles game from its home screen through play, winning, losing and level loading.
 * Each test starts from a data directory whose PlayerPrefs hold only BubblesLevel, runs Player.Run
 * or a PlaySession, and checks the printed object tree, log lines and saved prefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BubblesTests
{
    static string AtLevel(int level)
    {
        string dir = Player.NewDataDir();
        // AtLevel(2) writes {"BubblesLevel": {"int": 2}} as the prefs file of a fresh data
        // directory.
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"BubblesLevel\": {\"int\": " + level + "}}");
        return dir;
    }

    /// <summary>
    /// Repeat("wait 0.5", 2) gives "wait 0.5\nwait 0.5\n", each copy ending in a newline.
    /// </summary>
    static string Repeat(string commands, int times) => string.Concat(Enumerable.Repeat(commands + "\n", times));

    [Fact]
    public void HomeShowsTheLevelStartsTheGameAndGoesBack()
    {
        var run = Player.Run("show Canvas/Level\nclick Canvas/Start\nscene\nclick Canvas/Home\nclick Canvas/Back\nscene", "BubblesHome", AtLevel(2));
        Assert.Contains("Level \"Level: 2\"", run.Output);
        Assert.Contains("> scene\nBubblesGame", run.Output);
        Assert.Contains("> scene\nSelectGame", run.Output);
    }

    [Fact]
    public void PoppingEveryBubbleCostsALifePerWrongWordAndWinsOneLevel()
    {
        // A level of the user's own making after the shipped ones, so that a win past level 3 would show.
        string root = Resources.Root, copy = Player.NewDataDir();
        foreach (var dir in new[] { "Bubbles", "DataEnglish_Bubbles" })
        {
            Directory.CreateDirectory(Path.Combine(copy, dir));
            // Copies the shipped level and word folders file by file, then adds level4 as a copy
            // of level2, and points Resources.Root at the copy until the finally restores it.
            foreach (var file in Directory.GetFiles(Path.Combine(root, dir))) File.Copy(file, Path.Combine(copy, dir, Path.GetFileName(file)));
        }
        File.Copy(Path.Combine(root, "Bubbles", "level2.txt"), Path.Combine(copy, "Bubbles", "level4.txt"));
        Resources.Root = copy;
        try
        {
            PlaySession.Start("BubblesGame", AtLevel(2));
            // Four times a bubble is popped and 1.4 seconds pass; then Continue on the win panel
            // must raise the level label from 2 to 3.
            PlaySession.Run(Repeat("wait 0.5\ndown Bubble(Clone)\nup\nwait 1.4", 4) + "wait 1\nshow Canvas\nwait 4\nclick Canvas/WinPanel/Continue\nwait 0.1\nshow Canvas/Level");
        }
        finally { Resources.Root = root; }
        string output = PlaySession.Output.ToString();
        Assert.Contains("Level 2, 2-2", output);
        // Heart1 still listed just before WinPanel shows a life was left when the level was won.
        Assert.Contains("    Heart1 <Heart>\n  WinPanel", output);
        Assert.Contains("Level \"Level: 3\"", output);
    }

    [Fact]
    public void LosingOnAWrongBubbleShowsOnlyTheLosePanelAndRetryReplaysTheLevel()
    {
        // With this seed the last bubble popped takes the third life, with no bubble left to rise.
        var run = Player.Run("wait 0.5\ndown Bubble(Clone)\nup\nwait 8.5\n" + Repeat("down Bubble(Clone)\nup", 2) + "wait 4\nshow Canvas\nclick Canvas/LosePanel/Retry\nwait 0.1\nshow Canvas/Level",
            "BubblesGame", AtLevel(2), ("UNITY_RANDOM_SEED", "1"));
        // The expected listing runs from Hearts straight through LosePanel to Previous, so no
        // WinPanel appears alongside it.
        Assert.Contains("  Hearts\n  LosePanel\n    Title \"Out of lives\"\n    Retry\n    Home\n  Previous", run.Output);
        Assert.Contains("> show Canvas/Level\nLevel \"Level: 2\"", run.Output);
        // A loss keeps the saved level at 2.
        Assert.Contains("\"BubblesLevel\": {\n    \"int\": 2", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void EscapedCorrectWordsAreShownAndCostALifeWrongOnesJustGo()
    {
        // Forty half-second waits make 20 seconds with no input; escaped words must appear, and
        // the level still ends won with Heart1 left.
        var run = Player.Run(Repeat("wait 0.5\nshow CorrectWord(Clone)", 40) + "show Canvas", "BubblesGame", AtLevel(2));
        Assert.Contains("CorrectWord(Clone)\n  Letter1 <", run.Output);
        Assert.Contains("    Heart1 <Heart>\n  WinPanel", run.Output);
    }

    [Fact]
    public void ThirdEscapedCorrectWordLosesTheGame()
    {
        // Fifteen seconds without input at level 3 must reach the lose panel.
        var run = Player.Run(Repeat("wait 0.5", 30) + "show Canvas\nwait 1.5\nshow CorrectWord(Clone)", "BubblesGame", AtLevel(3));
        Assert.Contains("  Hearts\n  LosePanel\n    Title \"Out of lives\"", run.Output);
        // The escaped word that took the last life goes after its second, as the others do.
        Assert.Contains("> show CorrectWord(Clone)\nno object: CorrectWord(Clone)", run.Output);
    }

    [Fact]
    public void FirstLevelRunsTheTutorialToTheWinPanel()
    {
        var run = Player.Run("wait 3.5\nshow Canvas/TutorialText1\ndown Bubble(Clone)\nup\nwait 8\nshow Canvas/WinPanel\nclick Canvas/WinPanel/Continue\nwait 0.1\nshow Canvas/Level", "BubblesGame", AtLevel(1));
        Assert.Contains("TutorialText1 \"Tap the bubble that holds a word\"", run.Output);
        Assert.Contains("WinPanel\n  Title \"Well done!\"", run.Output);
        Assert.Contains("Level \"Level: 2\"", run.Output);
    }

    [Fact]
    public void NextStopsAtTheLastLevelPreviousGoesBackAndHomeLeaves()
    {
        // From level 3, Next leaves the label at 3, the following command in the match tying that
        // value to the first show.
        var run = Player.Run("click Canvas/Next\nwait 0.1\nshow Canvas/Level\nclick Canvas/Previous\nwait 0.1\nshow Canvas/Level\nclick Canvas/Home\nscene", "BubblesGame", AtLevel(3));
        Assert.Contains("> show Canvas/Level\nLevel \"Level: 3\"\n> click Canvas/Previous", run.Output);
        Assert.Contains("Level \"Level: 2\"", run.Output);
        Assert.Contains("> scene\nBubblesHome", run.Output);
    }

    [Fact]
    public void LevelFilesGiveSpeedIntervalAndBothWordLists()
    {
        PlaySession.Start("BubblesGame", AtLevel(2));
        var spawner = UnityEngine.Object.FindObjectOfType<BubblesSpawner>();
        // Level 3's file must set a speed of 3 and a 2-second interval, and LoadLevel(9), which
        // has no file, must log the error line.
        spawner.LoadLevel(3);
        Assert.Equal(3, spawner.Speed);
        Assert.Equal(2f, spawner.SpawnInterval);
        Assert.Contains("Level 3, 4-2", PlaySession.Output.ToString());
        spawner.LoadLevel(9);
        Assert.Contains("ERROR: No file for level found9", PlaySession.Output.ToString());
    }
}
