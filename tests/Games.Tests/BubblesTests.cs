using System.IO;
using System.Linq;
using Xunit;

public class BubblesTests
{
    static string AtLevel(int level)
    {
        string dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"BubblesLevel\": {\"int\": " + level + "}}");
        return dir;
    }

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
    public void PoppingEveryBubbleCostsALifePerWrongWordAndWins()
    {
        var run = Player.Run(Repeat("wait 0.5\ndown Bubble(Clone)\nup\nwait 1.4", 4) + "wait 1\nshow Canvas", "BubblesGame", AtLevel(2));
        Assert.Contains("Level 2, 2-2", run.Output);
        Assert.Contains("    Heart1 <Heart>\n  WinPanel", run.Output);
        Assert.Contains("\"BubblesLevel\": {\n    \"int\": 3", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void EscapedCorrectWordsAreShownAndCostALifeWrongOnesJustGo()
    {
        var run = Player.Run(Repeat("wait 0.5\nshow CorrectWord(Clone)", 40) + "show Canvas", "BubblesGame", AtLevel(2));
        Assert.Contains("CorrectWord(Clone)\n  Letter1 <", run.Output);
        Assert.Contains("    Heart1 <Heart>\n  WinPanel", run.Output);
    }

    [Fact]
    public void ThirdEscapedCorrectWordLosesTheGame()
    {
        var run = Player.Run(Repeat("wait 0.5", 30) + "show Canvas", "BubblesGame", AtLevel(3));
        Assert.Contains("  Hearts\n  LosePanel\n    Title \"Out of lives\"", run.Output);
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
        spawner.LoadLevel(3);
        Assert.Equal(3, spawner.Speed);
        Assert.Equal(2f, spawner.SpawnInterval);
        Assert.Contains("Level 3, 4-2", PlaySession.Output.ToString());
        spawner.LoadLevel(9);
        Assert.Contains("ERROR: No file for level found9", PlaySession.Output.ToString());
    }
}
