/*
 * Checks the Bonza word game through command scripts, and checks its level-building classes
 * directly. Most tests give Player.Run a newline-separated script, optionally with saved
 * PlayerPrefs in a data directory and a random seed. They then search its Output, where each
 * command is expected after "> " with what it printed, and its saved Prefs. Two tests start a
 * PlaySession to inspect live blocks and tiles, and the last three call the splitter, CanAccept
 * and the generator with no scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BonzaTests
{
    /// <summary>
    /// Prefs(2, 10) gives { "BonzaLevel": { "int": 2 }, "BonzaHints": { "int": 10 } }, the saved
    /// level and hint count.
    /// </summary>
    static string Prefs(int level, int hints) =>
        "{ \"BonzaLevel\": { \"int\": " + level + " }, \"BonzaHints\": { \"int\": " + hints + " } }";

    static string DataWith(string prefs)
    {
        string dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
        return dir;
    }

    [Fact]
    public void HomePlayOpensTheSavedLevelAndBackReturnsToThePicker()
    {
        // The second game's button and Play open BonzaGame at saved level 2; Home then Back must
        // end in SelectGame.
        var run = Player.Run("click Canvas/Games/1/GameButton2(Clone)\nclick Canvas/Play\nwait 0.1\nscene\nshow Canvas/Hud/Level\n" +
            "click Canvas/Hud/Home\nclick Canvas/Back\nscene", dataDir: DataWith(Prefs(2, 10)));
        Assert.Contains("> scene\nBonzaGame\n", run.Output);
        Assert.Contains("BonzaLevelLoaded", run.Output);
        Assert.Contains("Level \"2\"", run.Output);
        Assert.Contains("> scene\nSelectGame\n", run.Output);
    }

    [Fact]
    public void NextAndPreviousStayWithinTheLevelsAndHomeLeavesTheGame()
    {
        var run = Player.Run("click Canvas/Hud/Next\nclick Canvas/Hud/Next\nwait 0.1\nshow Canvas/Hud/Level\n" +
            "click Canvas/Hud/Previous\nwait 0.1\nshow Canvas/Hud/Level\nclick Canvas/Hud/Home\nscene", "BonzaGame", DataWith(Prefs(2, 10)));
        // Matching up to the next command ties each value to its own show: after two Nexts from
        // level 2 the label is still 3.
        Assert.Contains("show Canvas/Hud/Level\nLevel \"3\"\n> click Canvas/Hud/Previous", run.Output);
        Assert.Contains("show Canvas/Hud/Level\nLevel \"2\"\n> click Canvas/Hud/Home", run.Output);
        Assert.Contains("> scene\nBonzaHome", run.Output);
    }

    [Fact]
    public void TutorialMoveJoinsTheBlocksAndCompletesLevelOne()
    {
        // The tutorial starts on the moving block's tile and ends where that tile joins its partner.
        // The seed scatters the blocks so that the joined block fits the drag area.
        var run = Player.Run("show\ndown Tutorial\nwait 1\nmove Tutorial\nup\nwait 2\nshow", "BonzaGame", null, ("UNITY_RANDOM_SEED", "1"));
        string before = run.Output.Substring(0, run.Output.IndexOf("> down"));
        string after = run.Output.Substring(run.Output.LastIndexOf("> show"));
        Assert.Contains("TilePlaceholder(Clone)", before);
        // Splitting on a name gives one piece more than its occurrences: two blocks before the
        // move, one joined block after.
        Assert.Equal(2, before.Split("BonzaBlock(Clone)").Length - 1);
        Assert.Equal(1, after.Split("BonzaBlock(Clone)").Length - 1);
        Assert.Contains("LevelSuccessPanel\n    Title \"Well done!\"", after);
        Assert.DoesNotContain("Hud", after);
        Assert.Contains("BonzaLevelCompmleted", run.Output);
        Assert.Contains("\"BonzaLevel\": {\n    \"int\": 2", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void HintShowsTheTutorialMoveAndUsesAHint()
    {
        // With one hint saved, the Hint click activates the hidden Tutorial and leaves the button
        // off at zero hints; it is still off after Next, and the count is saved as 0.
        var run = Player.Run("show Tutorial\nclick Canvas/Hud/Hint\nshow Tutorial\nshow Canvas/Hud/Hint\nclick Canvas/Hud/Next\nwait 0.1\nshow Canvas/Hud/Hint",
            "BonzaGame", DataWith(Prefs(2, 1)));
        Assert.Contains("> show Tutorial\ninactive: Tutorial", run.Output);
        Assert.Contains("> show Tutorial\nTutorial\n  Finger <Finger>\n  TilePlaceholder(Clone)", run.Output);
        Assert.Contains("Hint (off)\n  HintsLeft \"0\"\n> click Canvas/Hud/Next", run.Output);
        Assert.EndsWith("Hint (off)\n  HintsLeft \"0\"\n", run.Output.Replace("\r", ""));
        Assert.Contains("\"BonzaHints\": {\n    \"int\": 0", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void LevelIsSplitIntoBlocksScatteredWithoutOverlaps()
    {
        PlaySession.Start("BonzaGame", DataWith(Prefs(3, 10)));
        var blocks = Object.FindObjectOfType<LevelSwitchManager>().BlocksOnField.ToList();
        var tiles = Object.FindObjectsOfType<BonzaTileObject>();
        var letters = CrosswordsGenerator.LoadCrossword(3).Cast<int>().Where(l => l != 0).OrderBy(l => l);
        // Each tile's first child sprite is named by its letter number, so both sorted lists
        // compare the crossword's nonzero letters with the tiles.
        Assert.Equal(letters, tiles.Select(t => int.Parse(t.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name)).OrderBy(l => l));
        // Distinct rounded positions prove that no two tiles share a cell.
        Assert.Equal(tiles.Length, tiles.Select(t => (Mathf.RoundToInt(t.transform.position.x), Mathf.RoundToInt(t.transform.position.y))).Distinct().Count());
        for (int i = 0; i < blocks.Count; i++)
            for (int j = i + 1; j < blocks.Count; j++)
            {
                // Each box is offset by its block's position so both are compared in the same
                // space.
                var a = blocks[i].Bounds; a.center += blocks[i].transform.position;
                var b = blocks[j].Bounds; b.center += blocks[j].transform.position;
                Assert.False(a.Intersects(b));
            }
        Assert.True(blocks.Count > 1);
        Assert.Null(GameObject.Find("Tutorial"));
    }

    [Fact]
    public void DraggedBlockGoesBackFromAnotherBlocksTileSnapsAndJoinsThenTheLevelsAdIsShown()
    {
        PlaySession.Start();
        PlaySession.Run("click Canvas/Games/1/GameButton2(Clone)\nclick Canvas/Play\nwait 0.1");
        var blocks = Object.FindObjectOfType<LevelSwitchManager>().BlocksOnField.ToList();
        BonzaBlock a = blocks[0], b = blocks[1];
        b.transform.position = new Vector3(0, 2);
        a.transform.position = new Vector3(0, -3);
        Transform tileA = a.GetComponentInChildren<BonzaTileObject>().transform, tileB = b.GetComponentInChildren<BonzaTileObject>().transform;
        // Drag presses on a's tile where it is at call time, moves by a world offset, releases and
        // waits 4 seconds.
        void Drag(Vector3 by) => PlaySession.Run($"down {ScreenAt(tileA.position)}\nmove {ScreenAt(tileA.position + by)}\nup\nwait 4");

        // A drop onto another block's tile is refused, so a goes back to (0, -3).
        Drag(tileB.position - tileA.position);
        Assert.Equal(new Vector3(0, -3), a.transform.position);
        // (0, -3) plus (1.3, 0.4) is (1.3, -2.6), which snaps to (1, -3).
        Drag(new Vector3(1.3f, 0.4f));
        Assert.Equal(new Vector3(1, -3), a.transform.position);
        // The offset (0, 2) minus (1, -3) puts a on b's place; they join, a is gone and b holds
        // all six tiles.
        Drag(b.transform.position - a.transform.position);
        Assert.True(a == null);
        Assert.Equal(6, b.GetComponentsInChildren<BonzaTileObject>().Length);
        Assert.True(GameObject.Find("LevelSuccessPanel").activeInHierarchy);
        Assert.Contains("showing INTERSTITIAL", PlaySession.Output.ToString());
    }

    static string ScreenAt(Vector3 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        return FormattableString.Invariant($"{p.x} {p.y}");
    }

    [Fact]
    public void SplitterPutsEveryLetterInOneBlockAndCutsBetweenBlockNeighbours()
    {
        // Level 3, and a word of three letters into a closed ring, which is left once the word is cut off.
        var ring = new int[6, 3];
        // Eleven cells: x 0 to 2 at y 0 is the word, and x 3 to 5 over y 0 to 2 without (4, 1) is
        // the ring.
        foreach (var (x, y) in new[] { (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0), (3, 1), (5, 1), (3, 2), (4, 2), (5, 2) }) ring[x, y] = 1;
        foreach (var letters in new[] { CrosswordsGenerator.LoadCrossword(3), ring })
        for (int run = 0; run < 20; run++)
        {
            var splitter = new CrosswordSplitter(letters);
            splitter.Split();
            var blockOf = new Dictionary<Vector2Int, int>();
            for (int i = 0; i < splitter.Blocks.Count; i++)
                foreach (var tile in splitter.Blocks[i])
                {
                    Assert.NotEqual(0, letters[tile.x, tile.y]);
                    // Add throws on a repeated tile, so no tile is in two blocks, and the count
                    // check makes every letter belong to one.
                    blockOf.Add(tile, i);
                }
            Assert.Equal(letters.Cast<int>().Count(l => l != 0), blockOf.Count);

            var cuts = splitter.Cuts.Select(c => (c.A, c.B)).ToList();
            foreach (var (a, b) in cuts)
            {
                Assert.Equal(1, Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y));
                Assert.NotEqual(blockOf[a], blockOf[b]);
            }
            foreach (var tile in blockOf.Keys)
                foreach (var next in new[] { tile + Vector2Int.right, tile + Vector2Int.up })
                    if (blockOf.TryGetValue(next, out int other) && other != blockOf[tile])
                        Assert.Single(cuts, c => (c.A == tile && c.B == next) || (c.A == next && c.B == tile));
        }
    }

    /// <summary>
    /// Letters become 1-based numbers, so "CAT" is 3, 1, 20.
    /// </summary>
    static CrossedWord Word(string word, int x, int y, CrossedWord.Direction direction) =>
        new CrossedWord(word.Select(c => c - 'A' + 1).ToArray()) { StartingPosition = new BonzaTile(x, y), WordDirection = direction };

    [Fact]
    public void CanAcceptCountsCrossingsAndRefusesOverlapsAndTouching()
    {
        var h = CrossedWord.Direction.Horizontal;
        var v = CrossedWord.Direction.Vertical;
        var cat = Word("CAT", 0, 0, h);
        // CanAccept gives -1 when refused, else the crossing count: RAT down from (1, -1) puts its
        // A on CAT's A at (1, 0).
        Assert.Equal(1, cat.CanAccept(Word("RAT", 1, -1, v)));
        Assert.Equal(-1, cat.CanAccept(Word("TO", 1, 0, v)));    // another letter on a shared tile
        Assert.Equal(-1, cat.CanAccept(Word("AT", 1, 0, h)));    // along the same line
        Assert.Equal(-1, cat.CanAccept(Word("TO", 0, 1, h)));    // side by side
        Assert.Equal(-1, cat.CanAccept(Word("TO", 3, 0, h)));    // end on
        Assert.Equal(-1, cat.CanAccept(Word("TO", 0, 1, v)));    // below an end
        Assert.Equal(0, cat.CanAccept(Word("TO", 3, 1, v)));     // corner to corner
        Assert.Equal(0, cat.CanAccept(Word("TO", 5, 5, v)));
    }

    [Fact]
    public void GeneratedCrosswordHoldsOnlyWholeWordsInATightGrid()
    {
        var words = new[] { "CAT", "ARMY", "TREE", "YEAR", "EAT", "RAIN", "MAT" };
        string dir = Player.NewDataDir(), cwd = Directory.GetCurrentDirectory();
        // Each word is written as dash-joined letter numbers, CAT as 3-1-20, and the generator
        // runs with the current directory set there, restored by the finally.
        File.WriteAllLines(Path.Combine(dir, "crossword.txt"), words.Select(w => string.Join("-", w.Select(c => c - 'A' + 1))));
        int[,] grid;
        try { Directory.SetCurrentDirectory(dir); grid = CrosswordsGenerator.GenerateCrossword(); }
        finally { Directory.SetCurrentDirectory(cwd); }

        int w = grid.GetLength(0), hgt = grid.GetLength(1);
        string Row(int y) => new string(Enumerable.Range(0, w).Select(x => grid[x, y] == 0 ? ' ' : (char)('A' + grid[x, y] - 1)).ToArray());
        string Column(int x) => new string(Enumerable.Range(0, hgt).Select(y => grid[x, y] == 0 ? ' ' : (char)('A' + grid[x, y] - 1)).ToArray());
        var lines = Enumerable.Range(0, hgt).Select(Row).Concat(Enumerable.Range(0, w).Select(Column)).ToList();
        // Any run of two or more letters between blanks in a row or column counts as a word.
        var found = lines.SelectMany(l => l.Split(' ')).Where(s => s.Length > 1).ToList();
        Assert.All(found, s => Assert.Contains(s, words));
        Assert.Equal(found.Count, found.Distinct().Count());
        Assert.True(found.Count >= 3, string.Join("\n", lines));
        // Each outer row and column must hold a letter, so the grid has no empty margin.
        Assert.All(new[] { Row(0), Row(hgt - 1), Column(0), Column(w - 1) }, l => Assert.NotEqual("", l.Trim()));
    }
}
