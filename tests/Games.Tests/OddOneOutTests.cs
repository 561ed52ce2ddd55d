/*
 * Plays the odd-one-out picking game. Scripted runs through Player.Run cover the menu, level
 * select, hex and square boards, powers, pause, timer, win view and lose view, while the later
 * tests call GameController members directly. Most runs begin with the menu's level button through
 * Menu. Many checks read only the output after the last matching show command.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using OddOneOut.Core.Rendering;
using OddOneOut.Core.UI;
using UnityEngine;
using Xunit;
using Game = OddOneOut.Core.Game.GameController;

public class OddOneOutTests
{
    const string Menu = "click Canvas/Views/OddOneOutMenuView/button (level)\nwait 0.1\n";

    /// <summary>
    /// Counts non-overlapping literal matches; Regex.Escape keeps brackets and parentheses in part
    /// from acting as pattern syntax.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    // The hex level's 5x5 grid: rows of 5 and 4 cells, 200 wide, rows 150 apart, centred on the screen.
    static string HexClicks(int dx, int dy)
    {
        // Emits a press and release for each of the 5 + 4 + 5 + 4 + 5 = 23 cells. Row 0 starts at
        // (140, 1260), odd rows start 100 further right and hold one cell fewer, and dx, dy shift
        // every press away from the centres.
        var sb = new StringBuilder();
        for (int row = 0; row < 5; row++)
            for (int col = 0; col < 5 - row % 2; col++)
                sb.Append($"down {140 + 100 * (row % 2) + 200 * col + dx} {1260 - 150 * row + dy}\nup\n");
        return sb.ToString();
    }

    [Fact]
    public void PickerOpensMenuWhoseLevelSelectOpensTheGameAndBackGoesToThePicker()
    {
        // The play click must find no object, so the script goes on through the level button. Skip
        // on the hex set's only level returns to the OddOneOut_Menu scene, and back from there
        // leaves for the picker.
        var run = Player.Run("click Canvas/Games/3/GameButton2(Clone)\nwait 0.1\nclick Canvas/Views/OddOneOutMenuView/button (play)\n" + Menu + "show Canvas/Views\n" +
            "click Canvas/Views/OddOneOutLevelSelectView/Hex\nwait 0.1\nscene\nshow Canvas/CurrentLevelText\n" +
            "click Canvas/button (skip)\nwait 0.1\nscene\nclick Canvas/Views/OddOneOutMenuView/button (back)\nscene\n" +
            "click Canvas/Games/3/GameButton2(Clone)\nwait 0.1\n" + Menu + "click Canvas/Views/OddOneOutLevelSelectView/Hex\nwait 0.1\nshow Canvas");
        Assert.Contains("no object: Canvas/Views/OddOneOutMenuView/button (play)", run.Output);
        Assert.Contains("Flat\n      Counter \"0 / 2\"\n    Hex\n      Counter \"0 / 1\"", run.Output);
        Assert.Contains("> scene\nOddOneOut_Game", run.Output);
        Assert.Contains("CurrentLevelText \"Level: 1 / 1\"", run.Output);
        Assert.Contains("> scene\nOddOneOut_Menu", run.Output);
        Assert.Contains("> scene\nSelectGame", run.Output);
        // Skipping the set's last level wraps to its first, which plays again.
        Assert.Contains("CurrentLevelText \"Level: 1 / 1\"\n  TargetCounterText \"Left: 1\"", run.Output.Substring(run.Output.LastIndexOf("> show Canvas")));
        Assert.Matches("\"LevelHex\": \\{\\s*\"int\": 0", run.Prefs);
    }

    [Fact]
    public void HexCellsTakeOnlyClicksOnTheirOwnHexagonAndClearingAllOddOnesWins()
    {
        // The first pass presses 80 px off every centre and must clear nothing, so Left stays at
        // 1; the second pass hits the centres. Of the 23 cells pressed, 22 bee images must remain,
        // so pressing an even cell leaves it shown.
        var run = Player.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Hex\nwait 0.1\n" +
            HexClicks(-80, 80) + "show Canvas/TargetCounterText\n" + HexClicks(0, 0) +
            "show Canvas\nclick Canvas/Views/OddOneOutWinView/button (back)\nwait 0.1\nscene", "OddOneOut_Menu");
        Assert.Contains("TargetCounterText \"Left: 1\"", run.Output);
        string shown = run.Output.Substring(run.Output.LastIndexOf("> show Canvas"));
        Assert.Equal(22, Count(shown, "Image(Clone) <bee>"));
        Assert.Contains("TargetCounterText \"Left: 0\"", shown);
        Assert.Contains("OddOneOutWinView", shown);
        Assert.EndsWith("OddOneOut_Menu\n", run.Output);
        Assert.Matches("\"LevelHex\": \\{\\s*\"int\": 0", run.Prefs);
    }

    [Fact]
    public void SquareCellsTakePressesAtTheirOwnPlaceAndClearingAllOddOnesWins()
    {
        // Level 1's 4x4 cells, 242.5 square, run from RowAnchor's upper left corner in rows 200 apart.
        var presses = new StringBuilder();
        for (int row = 0; row < 4; row++)
            for (int col = 0; col < 4; col++)
                presses.Append($"down {161 + 243 * col} {1339 - 200 * row}\nup\nshow Canvas/TargetCounterText\n");
        var run = Player.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Flat\nwait 0.1\nshow Canvas/PlayField\n" + presses + "show Canvas/Views", "OddOneOut_Menu");
        // Only the PlayField show before the presses lists cells with sprites, giving the 16 cell
        // names in the order the presses visit them.
        var cells = Regex.Matches(run.Output, @"Image\(Clone\) <(\w+)>").Select(m => m.Groups[1].Value).ToArray();
        var left = Regex.Matches(run.Output, "TargetCounterText \"Left: (\\d)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(16, cells.Length);
        // Left after the n-th press must be 2 minus the pears among the first n cells. If cells[0]
        // is a pear, the first reading is 1; otherwise it is 2. So a press clears only a pear.
        Assert.Equal(Enumerable.Range(1, 16).Select(n => 2 - cells.Take(n).Count(c => c == "pear")), left);
        Assert.Contains("OddOneOutWinView", run.Output.Substring(run.Output.LastIndexOf("> show Canvas/Views")));
    }

    [Fact]
    public void SquareGridFollowsTheLevelAndPowersPauseAndLevelStepsWork()
    {
        var run = Player.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Flat\nwait 0.1\nshow Canvas\n" +
            "click Canvas/PlayField/RowAnchor/Row(Clone)/Image(Clone)\nshow Canvas/PlayField\nshow Canvas/TargetCounterText\n" +
            "click Canvas/button (answer)\nclick Canvas/button (split)\nshow Canvas/PlayField\nshow Canvas/TargetCounterText\n" +
            "click Canvas/button (more time)\nclick Canvas/button (more time)\nclick Canvas/button (more time)\n" +
            "show Canvas\nclick Canvas/button (pause)\nwait 2\nshow Canvas\n" +
            "click Canvas/PauseMenu/button (previous)\nwait 0.1\nshow Canvas/CurrentLevelText\n" +
            "click Canvas/button (pause)\nclick Canvas/PauseMenu/button (next)\nwait 0.1\nshow Canvas/CurrentLevelText", "OddOneOut_Menu");
        // shows[0] is the opening canvas. shows[1] and [3] are the play field after the first
        // click and after answer plus split, and [2] and [4] are the counters after them. shows[5]
        // follows the three more-time clicks, [6] follows two paused seconds, and [7] and [8]
        // follow previous and next.
        var shows = run.Output.Split("> ").Where(s => s.StartsWith("show")).ToArray();
        Assert.Equal(4, Count(shows[0], "Row(Clone)"));
        Assert.Equal(14, Count(shows[0], "<apple>"));
        Assert.Equal(2, Count(shows[0], "<pear>"));
        Assert.Contains("TimeText \"21s\"", shows[0]);
        Assert.Contains("CurrentLevelText \"Level: 1 / 2\"", shows[0]);
        Assert.Contains("TargetCounterText \"Left: 2\"", shows[0]);
        // Clicking the first cell clears it only if it is odd; Left counts the odd ones still shown.
        for (int i = 1; i <= 3; i += 2)
            Assert.Contains($"Left: {Count(shows[i], "<pear>")}\"", shows[i + 1]);
        // After answer and split, eight cell images list no sprite and one Tick is shown.
        Assert.Equal(8, Count(shows[3], "      Image(Clone)\n"));
        Assert.Equal(1, Count(shows[3], "Tick <Tick>"));
        // Three more-time clicks take the clock from 21s to 51s and leave that power's count at 0;
        // split reads 1 after its one use. Two paused seconds leave the clock at 51s.
        Assert.Contains("TimeText \"51s\"", shows[5]);
        Assert.Contains("button (more time)\n    Amount \"0\"", shows[5]);
        Assert.Contains("button (split)\n    Amount \"1\"", shows[5]);
        Assert.DoesNotContain("PauseMenu", shows[5]);
        Assert.Contains("TimeText \"51s\"", shows[6]);
        Assert.Contains("PauseMenu\n    button (resume)", shows[6]);
        // Previous from level 1 wraps to level 2, and next from level 2 wraps back to 1.
        Assert.Contains("Level: 2 / 2", shows[7]);
        Assert.Contains("Level: 1 / 2", shows[8]);
    }

    [Fact]
    public void RunningOutOfTimeLosesAndTheLoseViewReplaysOrGoesBackAdvanced()
    {
        // The level allows 21 seconds: the lose view is absent after 20 and present after 21. Play
        // again restarts the clock at 21s, and the second timeout's lose view sends back to the
        // menu scene with LevelFlat saved as 1.
        var run = Player.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Flat\nwait 20\nshow Canvas/Views\nwait 1\nshow Canvas/Views\n" +
            "click Canvas/Views/OddOneOutLoseView/button (play again)\nwait 0.1\nshow Canvas\nwait 21\n" +
            "click Canvas/Views/OddOneOutLoseView/button (back)\nwait 0.1\nscene", "OddOneOut_Menu");
        var shows = run.Output.Split("> ").Where(s => s.StartsWith("show")).ToArray();
        Assert.DoesNotContain("LoseView", shows[0]);
        Assert.Contains("OddOneOutLoseView\n    Title \"LoseView\"\n    button (play again)\n    button (back)", shows[1]);
        Assert.Contains("TimeText \"21s\"", shows[2]);
        Assert.DoesNotContain("LoseView", shows[2]);
        Assert.EndsWith("OddOneOut_Menu\n", run.Output);
        Assert.Matches("\"LevelFlat\": \\{\\s*\"int\": 1", run.Prefs);
    }

    [Fact]
    public void ParseMapReadsSettingsAndDealsEvenOddAndShortHexRows()
    {
        PlaySession.Start("OddOneOut_Menu");
        var culture = CultureInfo.CurrentCulture;
        // Under de-DE the decimal separator is a comma, so reading "20.5" as 20.5 shows the parse
        // doesn't follow the current culture. The finally restores the culture for other tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var square = new GameObject("square").AddComponent<Game>();
            // Lines are split on \r here and on \n below. The ROWS=9 after the # line must not
            // take effect, and XSPACE=a=b is logged as invalid. The 3x5 grid holds 15 cells: fox-1
            // and owl-2 deal 1 fox and 2 owls, and the other 12 split into 6 cats and 6 dogs.
            square.MapText = "time_limit=20.5\rROWS=3\rCOLUMNS=5\rXSPACE=a=b\rEVENITEM=cat/dog\rODDITEM=fox-1/owl-2\r#\rROWS=9";
            square.ParseMap();
            Assert.Equal(20.5f, square.Timer);
            Assert.Equal(new[] { 5, 5, 5 }, square.Map.Select(r => r.Count));
            var cells = square.Map.SelectMany(r => r).ToList();
            Assert.Equal(new[] { 6, 6, 1, 2 }, new[] { "cat", "dog", "fox", "owl" }.Select(n => cells.Count(c => c == n)));
            Assert.Contains("Invalid key-value pair in map file: XSPACE=a=b", PlaySession.Output.ToString());

            var hex = new GameObject("hex").AddComponent<Game>();
            hex.MapText = "HEX_GRID=1\nROWS=5\nCOLUMNS=5\nEVENITEM=bee\nODDITEM=star-2";
            hex.ParseMap();
            // HEX_GRID=1 drops a cell from every second row, giving 5, 4, 5, 4, 5 = 23 cells, 2 of
            // them star.
            Assert.Equal(new[] { 5, 4, 5, 4, 5 }, hex.Map.Select(r => r.Count));
            Assert.Equal(2, hex.Map.SelectMany(r => r).Count(c => c == "star"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void WinComesOnlyOnceNoOddPictureRemainsAndNotWhilePaused()
    {
        PlaySession.Start("OddOneOut_Menu");
        PlaySession.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Flat\nwait 0.1");
        // Clearing the first RemainingImages list while running doesn't end the game by the next
        // check, nor does clearing it while paused. The win and its view come only after the
        // second INPUT_Pause call resumes play.
        var game = Game.obj;
        game.RemainingImages[0].Clear();
        PlaySession.Run("wait 0.1");
        Assert.False(game.IsGameOver);
        game.INPUT_Pause();
        game.RemainingImages[0].Clear();
        PlaySession.Run("wait 0.1");
        Assert.False(game.IsGameOver);
        game.INPUT_Pause();
        PlaySession.Run("wait 0.1");
        Assert.True(game.IsGameOver);
        Assert.NotNull(Object.FindObjectOfType<OddOneOutWinView>());
    }

    [Fact]
    public void SlicedBackgroundIsSizedToTheScreenInWorldUnits()
    {
        PlaySession.Start("OddOneOut_Menu");
        PlaySession.Run(Menu + "click Canvas/Views/OddOneOutLevelSelectView/Flat\nwait 0.1");
        var background = Object.FindObjectOfType<OddOneOutBackgroundRenderer>();
        // ScaleToFitScreen must size the sliced 200x100 sprite to the world height, twice
        // orthographicSize, and to that times 1080 / 1920 in width. With an orthographicSize of 5
        // that is 5.625 by 10. Vector2 == in Unity tolerates tiny float differences.
        background.BackgroundRenderer.sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
        background.Set("m_DrawMode", SpriteDrawMode.Sliced);
        background.ScaleToFitScreen();
        float height = Camera.main.orthographicSize * 2;
        Assert.True(background.BackgroundRenderer.size == new Vector2(height * 1080 / 1920, height), background.BackgroundRenderer.size.ToString());
    }
}
