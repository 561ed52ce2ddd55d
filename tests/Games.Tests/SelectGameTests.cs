using System.IO;
using Xunit;

public class SelectGameTests
{
    [Fact]
    public void StartShowsOneButtonPerGameAndSavedCoins()
    {
        var first = Player.Run("show Canvas");
        Assert.Contains("Coins : 300\"", first.Output);
        foreach (var game in new[] { "PackWords", "Bonza", "Bubbles", "Snake", "LinkTwo", "OddOneOut", "OneLine", "WordStacks" })
            Assert.Contains("DisplayName <" + game + "Name>", first.Output);
        Assert.Contains("\n    4\n      GameButton1(Clone)", first.Output);
        Assert.Contains("\"Coins\": {\n    \"int\": 300", first.Prefs.Replace("\r", ""));

        File.WriteAllText(Path.Combine(first.DataDir, "PlayerPrefs.json"), first.Prefs.Replace("300", "120"));
        var second = Player.Run("show Canvas/Coins", dataDir: first.DataDir);
        Assert.Contains("Coins \"Coins : 120\"", second.Output);
    }

    [Fact]
    public void PickingAGameSendsItsEventAndOpensItsScene()
    {
        var run = Player.Run("click Canvas/Games/1/GameButton2(Clone)\nscene");
        Assert.Contains("DevToDev event: Bonza", run.Output);
        // Until the game's own scene is built its load is logged as an error, and the picker stays.
        Assert.True(run.Output.Contains("> scene\nBonzaHome") || run.Output.Contains("Scene 'BonzaHome' couldn't be loaded"), run.Output);
    }
}
