/*
 * Drives the LinkTwo tile-linking game through command scripts given to Player.Run and through
 * direct calls on a seeded grid. In scripted runs the output is split on the prompt, so each chunk
 * holds one command's output. The grid tests build a layout with Play, then call the pathfinder or
 * click cells through PlaySession and inspect the cells. In the row layouts X is a tile, and y
 * counts up from the last line.
 */
using System.Collections.Generic;
using System.Linq;
using LinkTwo.Core.Game;
using Xunit;

public class LinkTwoTests
{
    const string Views = "Canvas/LinkTwoUIViewController/";
    const string Main = "LinkTwoGameModeController/LinkTwoGameModeMain/";

    [Fact]
    public void PickerOpensMenuAndLinkingTheLastPairWinsTheLevel()
    {
        // parts[n] is the output of the n-th command below, so adding or removing a command shifts
        // every index checked after it.
        var run = Player.Run($@"click Canvas/Games/3/GameButton1(Clone)
scene
show {Views}LinkTwoMenuView/label (level num)
click {Views}LinkTwoMenuView/button (play)
show {Views}LinkTwoGameView
click {Main}cell (1, 2) (game)
click {Main}cell (1, 2) (game)
show {Main}cell (1, 2) (game)
click {Views}LinkTwoGameView/button (hint)
show LinkTwoGameModeController/LinkTwoGameModeMain
click {Main}cell (2, 1) (game)
show
wait 1
show
click {Views}LinkTwoWinView/button (next level)
show LinkTwoGameModeController");
        string[] parts = run.Output.Replace("\r", "").Split("> ");
        Assert.Contains("scene\nLinkTwo\n", parts[2]);
        Assert.Contains("\"LEVEL 1\"", parts[3]);
        Assert.Contains("label (timer) \"3:59\"", parts[5]);
        // Clicking the selected tile again leaves it selected and in place.
        Assert.Contains("cell (1, 2) (game) <LT_Cell_Selected>", parts[8]);
        // Split gives one piece more than there are markers, so this checks that exactly two cells
        // are hinted.
        Assert.Equal(2, parts[10].Split("<LT_Cell_Hinted>").Length - 1);
        Assert.Contains("found path from GC(1, 2) to GC(2, 1) in 2 links", parts[11]);
        // Right after the link a match renderer is drawn, the win view is up and no game cell
        // remains; one second later the renderer is gone.
        Assert.Contains("\nmatch renderer\n", parts[12]);
        Assert.Contains("LinkTwoWinView", parts[12]);
        Assert.DoesNotContain("(game)", parts[12]);
        Assert.DoesNotContain("match renderer", parts[14]);
        Assert.Contains("LinkTwoGameModeGravity", parts[16]);
        Assert.DoesNotContain("ERROR", run.Output);

        var again = Player.Run($"show {Views}LinkTwoMenuView/label (level num)\nclick {Views}LinkTwoMenuView/button (back)\nscene", "LinkTwo", run.DataDir);
        Assert.Contains("\"LEVEL 2\"", again.Output);
        Assert.Contains("scene\nSelectGame", again.Output.Replace("\r", ""));
    }

    [Fact]
    public void LevelSelectPlaysTheClickedLevelWhereBombedTilesLetTheOnesAboveFall()
    {
        const string gravity = "LinkTwoGameModeController/LinkTwoGameModeGravity";
        var run = Player.Run($@"click {Views}LinkTwoMenuView/button (level select)
show {Views}LinkTwoLevelSelectView/collection (levels)
click {Views}LinkTwoLevelSelectView/collection (levels)/level_02
click {Views}LinkTwoGameView/button (bomb)
click {gravity}/cell (2, 1) (game)
show {gravity}", "LinkTwo");
        string[] parts = run.Output.Replace("\r", "").Split("> ");
        Assert.Contains("level_01\n    number <LT_NumberSprite_1>\n  level_02\n    number <LT_NumberSprite_2>\n  level_03", parts[2]);
        // The two tiles above the bombed one each drop a row; the empty cell ends on top.
        Assert.Contains("\n  Cell (2, 1) <LT_Cell_Deselected>\n    picture <", parts[6]);
        Assert.Contains("\n  Cell (2, 2) <LT_Cell_Deselected>\n    picture <", parts[6]);
        Assert.Contains("\n  Cell (2, 3)\n", parts[6]);
        Assert.DoesNotContain("cell (2, 3) (game)", parts[6]);
        Assert.Contains("\"int\": 1", run.Prefs);
    }

    [Fact]
    public void SettingsCloseToTheMenuAndTheTimerRunningOutLoses()
    {
        // The first test reads 3:59 right after play, so after 239 seconds the timer reads 0:00
        // with the game view still shown; the lose view appears only after two more seconds.
        var run = Player.Run($@"click {Views}LinkTwoMenuView/button (settings)
click {Views}LinkTwoSettingsView/button (close)
click {Views}LinkTwoMenuView/button (play)
wait 239
show {Views}LinkTwoGameView
wait 2
show Canvas/LinkTwoUIViewController
click {Views}LinkTwoLoseView/button (menu)
show Canvas/LinkTwoUIViewController", "LinkTwo");
        string[] parts = run.Output.Replace("\r", "").Split("> ");
        Assert.Contains("label (timer) \"0:00\"", parts[5]);
        Assert.Contains("LinkTwoLoseView", parts[7]);
        Assert.Contains("LinkTwoMenuView", parts[9]);
    }

    /// <summary>
    /// Seeding Unity's random generator with 7 before Create deals the same pictures to a layout on
    /// every run. The tests below need that for First and NotEqual to find what they expect.
    /// </summary>
    static LinkTwoGameModeMain Play(string rows)
    {
        PlaySession.Start("LinkTwo");
        UnityEngine.Random.InitState(7);
        return (LinkTwoGameModeMain)LinkTwoGameModeController.Instance.Create(rows);
    }

    /// <summary>
    /// Counts the straight segments that link two cells, or returns 0 when FindPath fails. The path
    /// lists the ends and each turning cell, so side-by-side tiles give two cells and 1. The search
    /// must also leave no cell marked Visited or PathSource.
    /// </summary>
    static int Segments(string rows, int ax, int ay, int bx, int by)
    {
        var grid = Play(rows).Grid;
        bool linked = LinkTwoPathfinder.FindPath(grid.GridLookup.Fetch(ax, ay), grid.GridLookup.Fetch(bx, by), grid, out List<LinkTwoCell> path);
        Assert.True(grid.GridLookup.Values.All(c => !c.Visited && !c.PathSource));
        return linked ? path.Count - 1 : 0;
    }

    [Fact]
    public void PathsLinkWithAtMostTwoTurns()
    {
        // In the third layout (1, 2) is the X on line two and (2, 1) the X on line three, one turn
        // apart. Three segments is the most allowed. In the last layout a tile sits between the
        // two and the full block has no way round, so the result is 0.
        Assert.Equal(1, Segments("EEEEE\nEX.XE\nEEEEE", 1, 1, 3, 1));
        Assert.Equal(1, Segments("XXXX\nXXXX", 1, 0, 2, 0));
        Assert.Equal(2, Segments("EEEE\nEX.E\nE.XE\nEEEE", 1, 2, 2, 1));
        Assert.Equal(3, Segments("X...X\nXXXXX\nXXXXX", 1, 1, 3, 1));
        // Around the outside, through the exterior ring.
        Assert.Equal(3, Segments("EEEEEE\nEXXXXE\nEEEEEE", 1, 1, 4, 1));
        // The only way round takes three turns.
        Assert.Equal(0, Segments("XXXXXX\nXXX.XX\nX.X.XX\nX...XX\nXXXXXX", 1, 3, 4, 3));
        Assert.Equal(0, Segments("XXXX\nXXXX", 0, 0, 2, 0));
    }

    /// <summary>
    /// Each picture must be on an even number of tiles, and all tiles sharing an ImageID must show
    /// the same sprite.
    /// </summary>
    static void AssertPaired(LinkTwoGrid grid)
    {
        var tiles = grid.GridLookup.Values.OfType<LinkTwoCellGame>().ToList();
        foreach (var picture in tiles.GroupBy(t => t.ImageID))
        {
            Assert.True(picture.Count() % 2 == 0, "an odd number of tiles show picture " + picture.Key);
            Assert.Single(picture.Select(t => t.CharacterRenderer.sprite).Distinct());
        }
    }

    [Fact]
    public void TilesGetPicturesInPairsAndShuffleKeepsThem()
    {
        var game = Play("EEEEEEEE\nEXXXXXXE\nEXX##XXE\nEXXXXXXE\nEEEEEEEE");
        var tiles = game.Grid.GridLookup.Values.OfType<LinkTwoCellGame>().ToList();
        // Six, four and six X cells make 16 tiles; each tile and its Partner must point at each
        // other and share a picture.
        Assert.Equal(16, tiles.Count);
        Assert.All(tiles, t => Assert.True(t.Partner.Partner == t && t.Partner.ImageID == t.ImageID));
        AssertPaired(game.Grid);

        var before = tiles.Select(t => t.ImageID).ToList();
        PlaySession.Run($"click {Views}LinkTwoGameView/button (shuffle)");
        Assert.NotEqual(before, tiles.Select(t => t.ImageID).ToList());
        AssertPaired(game.Grid);
    }

    [Fact]
    public void DifferentOrUnlinkableTilesStay()
    {
        var game = Play("XXXX\nXXXX");
        var grid = game.Grid;
        var tiles = grid.GridLookup.Values.OfType<LinkTwoCellGame>().ToList();
        // All ordered pairs of distinct tiles, with Next true at Manhattan distance 1. In a full
        // 2x4 block a non-adjacent pair has tiles in the way and nothing round it, so apart can't
        // link. First throws if the seeded deal gives no such pair.
        var pairs = tiles.SelectMany(a => tiles.Where(b => b != a), (a, b) => (A: a, B: b, Next: System.Math.Abs(a.Coordinate.X - b.Coordinate.X) + System.Math.Abs(a.Coordinate.Y - b.Coordinate.Y) == 1)).ToList();
        var differ = pairs.First(p => p.Next && p.A.ImageID != p.B.ImageID);
        var apart = pairs.First(p => !p.Next && p.A.ImageID == p.B.ImageID);

        PlaySession.Run($"click {Main}{differ.A.name}\nclick {Main}{differ.B.name}\nwait 1\nclick {Main}{apart.A.name}\nclick {Main}{apart.B.name}\nwait 1");
        Assert.Equal(8, grid.GridLookup.Values.OfType<LinkTwoCellGame>().Count());
        Assert.All(tiles, t => Assert.True(t.gameObject.activeSelf && t.CellRenderer.sprite.name == "LT_Cell_Deselected"));
        Assert.DoesNotContain("found path", PlaySession.Output.ToString());
    }
}
