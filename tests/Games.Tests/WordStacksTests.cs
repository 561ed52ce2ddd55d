/*
 * Runs the WordStacks scene with a saved level index and checks the grid, progress window, menus
 * and saved level through the text each show command prints, then tests the level generator and
 * solver directly. Shows writes WS_SDATA_LEVEL, counted from 0, into the prefs before the run, so
 * that index picks the level played. Drags are sent as screen points that the header comment maps
 * to grid cells, or as cell paths. Cells counts the cells in one printout, so a removed word shows
 * up as a drop by its length.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WordStacks.Core.Game;
using WordStacks.Core.Game.Generation;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;
using Xunit;

public class WordStacksTests
{
    /// <summary>
    /// The grid's cells print as cell (owner word) (x y) (letter number), for example cell (PEAR)
    /// (0 0) (16).
    /// </summary>
    const string Grid = "WordStacksGameModeController/WordStacksGameModeMain/grid";

    // Level 1 (5x4): CAT on row 0, COW on row 1, DOG up column 3; cell (x, y) is at (156 + 192x, 768 + 192y).
    const string Play = "click Canvas/Menu/button (play level)\nwait 0.5\n";
    /// <summary>
    /// Drags across x = 0, 1, 2 of row 0 (156, 348, 540) and releases; the wait lets the removal
    /// and the falling cells finish.
    /// </summary>
    const string Row0 = "down 156 768\nmove 348 768\nmove 540 768\nup\nwait 0.5\n";
    /// <summary>
    /// Drags up column 3 (x = 156 + 192·3 = 732) through rows 0 to 2 to read DOG.
    /// </summary>
    const string Dog = "down 732 768\nmove 732 960\nmove 732 1152\nup\nwait 0.5\n";

    /// <summary>Runs the WordStacks scene with the saved level index; returns what each show printed, in order.</summary>
    static string[] Shows(string commands, int level = 0, PlayerRun run = null, string data = null)
    {
        // A folder passed in is reused, so a test can place extra level files in it first.
        data ??= Player.NewDataDir();
        // Overwrites any PlayerPrefs.json in the folder, so the level index is the only saved
        // pref.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"WS_SDATA_LEVEL\": {\"int\": " + level + "}}");
        var result = Player.Run(commands, "WordStacks", data);
        // Copies the output and folder into the caller's PlayerRun, so it can also read the log
        // and the prefs.
        if (run != null) { run.Output = result.Output; run.DataDir = result.DataDir; }
        // The leading newline lets the first command split like the rest; each piece that starts
        // with show holds that command and what it printed.
        return ("\n" + result.Output).Split("\n> ").Where(s => s.StartsWith("show")).ToArray();
    }

    /// <summary>
    /// Each cell prints on its own line as "cell " after a two-space indent.
    /// </summary>
    static int Cells(string shown) => Regex.Matches(shown, "\n  cell ").Count;

    [Fact]
    public void MenuShowsTheSavedLevelPlaysItAndBackOpensThePicker()
    {
        var run = new PlayerRun();
        var shows = Shows("show Canvas/Menu/button (play level)\n" + Play + "show Canvas/Game/container (level text)\nshow " + Grid +
            "\nclick Canvas/Game/button (quit)\nclick Canvas/Menu/button (back)\nscene", 1, run);
        // A saved index of 1 shows as level 2 on the play button.
        Assert.Contains("button (play level)\n  2 <2>", shows[0]);
        Assert.Contains("2 <2>", shows[1]);
        Assert.Contains("cell (PEAR) (0 0) (16) <cell>", shows[2]);
        Assert.Contains("> scene\nSelectGame", run.Output);
    }

    [Fact]
    public void AWordIsRemovedTheCellsAboveFallOtherWordsAreDeselectedAndAnUnsolvableGridIsRebuilt()
    {
        // The first drag covers (0,0) and (0,1), both C, which is no word, so all 9 cells remain
        // and none stays selected; row 0 then reads CAT, and then COW once it has fallen there.
        var shows = Shows(Play + "down 156 768\nmove 156 960\nup\nshow " + Grid + "\n" + Row0 + "show " + Grid + "\n" + Row0 +
            "show " + Grid + "\nshow Canvas/Game/progress_window/container [COW]");
        // Level 1 holds CAT, COW and DOG, three cells each, so the counts go 9, 6 and 3.
        Assert.Equal(9, Cells(shows[0]));
        Assert.DoesNotContain("(selected)", shows[0]);
        Assert.Equal(6, Cells(shows[1]));
        Assert.DoesNotContain("(CAT)", shows[1]);
        // COW fell onto row 0, so the same drag finds it there.
        Assert.Equal(3, Cells(shows[2]));
        Assert.DoesNotContain("(COW)", shows[2]);
        // All three letters of COW show as revealed in its progress container.
        Assert.Equal(3, Regex.Matches(shows[3], "<progress \\(revealed\\)>").Count);

        // Level 3 (NIECE, AUNT, NAN stacked from row 0): NAN read up column 0 takes a letter of each
        // word, so neither remaining word can be read and the grid is made again from them.
        var run = new PlayerRun();
        // Drags by cell paths instead of points; each name gives the owner word, the position and
        // the letter number.
        shows = Shows(Play + "down " + Grid + "/cell (NIECE) (0 0) (14)\nmove " + Grid + "/cell (AUNT) (0 1) (1)\nmove " + Grid +
            "/cell (NAN) (0 2) (14)\nup\nwait 0.5\nshow " + Grid, 2, run);
        Assert.Contains("grid is no longer solvable, regenerate", run.Output);
        // The rebuilt grid keeps the 5 NIECE and 4 AUNT cells, 9 in all, and NAN is gone.
        Assert.Equal(5, Regex.Matches(shows[0], "cell \\(NIECE\\)").Count);
        Assert.Equal(4, Regex.Matches(shows[0], "cell \\(AUNT\\)").Count);
        Assert.Equal(9, Cells(shows[0]));
    }

    [Fact]
    public void TheLastWordCompletesTheLevelAndNextLevelSavesAndPlaysIt()
    {
        var run = new PlayerRun();
        // Row0 twice clears CAT and then COW, and Dog finishes the level.
        var shows = Shows(Play + Row0 + Row0 + Dog + "show Canvas\nclick Canvas/LevelComplete/button (next level)\nwait 0.5\nshow Canvas/Game/container (level text)\nshow " + Grid, 0, run);
        Assert.Contains("LevelComplete", shows[0]);
        // All 9 letters of the level show as revealed in the progress window.
        Assert.Equal(9, Regex.Matches(shows[0], "<progress \\(revealed\\)>").Count);
        Assert.Contains("button (next level)\n      2 <2>", shows[0]);
        Assert.Contains("2 <2>", shows[1]);
        Assert.Contains("cell (LIME) (4 0) (12)", shows[2]);
        // Next level saves index 1 before playing it.
        Assert.Contains("\"WS_SDATA_LEVEL\": {\n    \"int\": 1", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void ALevelWithoutItsTitlePictureShowsItsNumberAndNextLevelPlaysTheNextOne()
    {
        // Two levels after the shipped ones, from the working folder's Assets/Resources: SUN on row 0,
        // the first with a title picture that is absent.
        string data = Player.NewDataDir(), levels = Path.Combine(data, "Assets", "Resources", "Levels");
        Directory.CreateDirectory(levels);
        // Three cells of SUN at x = 0, 1, 2 of row 0, each owned by the word.
        string cells = string.Join(", ", new[] { 19, 21, 14 }.Select((c, x) => "{\"Coordinate\": {\"X\": " + x + ", \"Y\": 0}, \"CharIndex\": " + c + ", \"Owner\": {\"Word\": [19, 21, 14]}}"));
        // These files follow the shipped levels, so index 3 loads level_04 and the next level
        // loads level_05.
        foreach (var (file, title) in new[] { ("level_04.json", "planets"), ("level_05.json", "animals") })
            File.WriteAllText(Path.Combine(levels, file), "{\"TitleImageName\": \"" + title + "\", \"Bounds\": {\"X\": 5, \"Y\": 4}, \"Words\": [{\"Word\": [19, 21, 14]}], \"LevelGenerationData\": [" + cells + "]}");
        // Row0 reads SUN and completes the one-word level.
        var shows = Shows(Play + Row0 + "show Canvas\nclick Canvas/LevelComplete/button (next level)\nwait 0.5\nshow Canvas/Game/container (level text)", 3, null, data);
        // With its title picture missing, the title container shows the level number 4 instead.
        Assert.Contains("containe (title) (level number)\n      4 <4>", shows[0]);
        Assert.Contains("button (next level)\n      5 <5>", shows[0]);
        Assert.Contains("5 <5>", shows[1]);
    }

    [Fact]
    public void HintMarksAFirstLetterTipRevealsALetterAndShuffleRebuildsTheGrid()
    {
        var shows = Shows(Play + "click Canvas/Game/button (hint)\nclick Canvas/Game/button (tip)\nshow " + Grid + "\nshow Canvas/Game/progress_window\n" +
            Row0 + "show " + Grid + "\nclick Canvas/Game/button (shuffle)\nwait 0.5\nshow " + Grid);
        // Captures the word and the letter number of each hinted cell.
        var hinted = Regex.Matches(shows[0], "cell \\((\\w+)\\) \\(\\d \\d\\) \\((\\d+)\\) <cell \\(hinted\\)>");
        Assert.Single(hinted);
        // The hinted cell holds its word's first letter; a hinted CAT cell, for example, must hold
        // 3.
        Assert.Equal(hinted[0].Groups[1].Value[0] - 'A' + 1, int.Parse(hinted[0].Groups[2].Value));
        // The tip reveals one letter: exactly one revealed progress entry is followed by a char
        // line.
        Assert.Single(Regex.Matches(shows[1], "<progress \\(revealed\\)>\n +char "));
        Assert.Matches("container \\[\\w+\\] <progress \\(hidden\\)>\n +cell \\[\\d+\\] <progress \\(revealed\\)>", shows[1]);
        // A fresh grid of the two words left, named by where the cells now stand.
        Assert.Equal(6, Cells(shows[3]));
        // Shuffle lays the cells out anew, so the printout differs from the one before it.
        Assert.NotEqual(shows[2], shows[3]);
        Assert.DoesNotContain("(CAT)", shows[3]);
    }

    [Fact]
    public void QuitOpensTheMenuLevelSelectPlaysTheClickedLevelAndOptionsToggle()
    {
        var run = new PlayerRun();
        // show with no path prints the whole scene, including the DOTween object.
        var shows = Shows(Play + "click Canvas/Game/button (quit)\nshow\nclick Canvas/Menu/button (options)\nclick Canvas/Options/toggle (sfx)\nshow Canvas\n" +
            "click Canvas/Options/button (back)\nclick Canvas/Menu/button (level select)\nclick Canvas/LevelSelect/level_window/button (level) 3\nwait 0.5\n" +
            "show Canvas/Game/container (level text)\nshow " + Grid, 0, run);
        Assert.Contains("Canvas\n  Menu\n", shows[0]);
        Assert.Contains("WordStacksGameModeController\n[DOTween]", shows[0]);
        // The sfx toggle logs sfx off and leaves music on.
        Assert.Contains("sfx off", run.Output);
        Assert.Contains("toggle (sfx) [ ]\n    toggle (music) [x]", shows[1]);
        // Level button 3 plays level 3, whose grid has NAN at column 0, as in the regeneration
        // test.
        Assert.Contains("3 <3>", shows[2]);
        Assert.Contains("cell (NAN) (0 2) (14)", shows[3]);
    }

    [Fact]
    public void GeneratorPlacesEveryLetterOnceOnItsOwnCellInsideBoundsAndStacked()
    {
        PlaySession.Start("WordStacks");
        // Letters a to z become numbers 1 to 26.
        var words = new[] { "niece", "aunt", "nan" }.Select(w => WordStacksIntString.Create(w.Select(c => c - 'a' + 1).ToArray())).ToArray();
        for (int i = 0; i < 100; i++)
        {
            // Bounds are set again in each round and read back after generation, and the checks
            // use the value read back.
            WordStacksLevelGenerator.Bounds = new WordStacksGridCoordinate2D(7, 4);
            var cells = WordStacksLevelGenerator.GenerateLevel(words);
            var bounds = WordStacksLevelGenerator.Bounds;
            foreach (var word in words)
                Assert.Equal(word.Word.OrderBy(c => c), cells.Where(c => c.Owner == word).Select(c => c.CharIndex).OrderBy(c => c));
            // No two cells share a coordinate.
            Assert.Equal(cells.Count, cells.Select(c => (c.Coordinate.X, c.Coordinate.Y)).Distinct().Count());
            Assert.All(cells, c => Assert.True(c.Coordinate.X >= 0 && c.Coordinate.X < bounds.X && c.Coordinate.Y >= 0 && c.Coordinate.Y < bounds.Y));
            // Cells are stacked: every cell above row 0 has a cell directly below it.
            Assert.All(cells, c => Assert.True(c.Coordinate.Y == 0 || cells.Any(d => d.Coordinate.X == c.Coordinate.X && d.Coordinate.Y == c.Coordinate.Y - 1)));
        }
    }

    [Fact]
    public void SolverMatchesEqualWordsOfTheCurrentLevelOnly()
    {
        PlaySession.Start("WordStacks");
        var cat = WordStacksIntString.Create(new[] { 3, 1, 20 });
        var same = new WordStacksIntString { Word = new[] { 3, 1, 20 } };
        // Create and the object initializer give equal words, with equality and hash going by the
        // letter sequence.
        Assert.True(cat == same && cat.Equals(same) && cat.GetHashCode() == same.GetHashCode());
        // Reversed order, a shorter length and null all compare unequal.
        Assert.True(cat != WordStacksIntString.Create(new[] { 20, 1, 3 }) && cat != WordStacksIntString.Create(new[] { 3, 1 }) && cat != null);
        Assert.Equal("CAT", cat.ToString());

        // After Reset the solver matches nothing and logs that no words were provided.
        WordStacksSolver.Reset();
        Assert.False(WordStacksSolver.IsValidMatch(same));
        Assert.Contains("no words provide to solver", PlaySession.Output.ToString());
        // Provide takes an array or a single word; providing again after Reset replaces the
        // earlier words, so CAT no longer matches.
        WordStacksSolver.Provide(new[] { cat, WordStacksIntString.Create(new[] { 4, 15, 7 }) });
        Assert.True(WordStacksSolver.IsValidMatch(same));
        Assert.False(WordStacksSolver.IsValidMatch(WordStacksIntString.Create(new[] { 20, 1, 3 })));
        WordStacksSolver.Reset();
        WordStacksSolver.Provide(WordStacksIntString.Create(new[] { 4, 15, 7 }));
        Assert.False(WordStacksSolver.IsValidMatch(same));
    }
}
