/*
 * Plays the SnakeHome and SnakeGame scenes with fixed random seeds so that the first word row
 * comes out the same in every run, and checks length, distance, checkpoints, tutorial flags and
 * scene changes through show output and saved prefs. FirstRow reads that row in one run, the word
 * list works out which letter to hit, and a second run with the same seed replays the row with
 * that hit. The last two tests call ModelWord and SnakeWordsManager directly, with letters
 * numbered from 1 for A.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SnakeTests
{
    /// <summary>
    /// The word list that the manager's words are checked against, and that tells which letter
    /// turns a row into a real word.
    /// </summary>
    static readonly string[] Words = File.ReadAllLines(Path.Combine(Resources.Root, "SnakeWords.txt"));
    /// <summary>
    /// Passed to each run as an environment variable; runs with the same seed get the same rows.
    /// </summary>
    static readonly (string, string) Seed = ("UNITY_RANDOM_SEED", "2");

    static string Prefs(string json)
    {
        var dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), json);
        return dir;
    }

    // The letters of the first word row as "show" prints them (breakers apart).
    static string FirstRow((string, string) seed, string dataDir = null) =>
        string.Concat(Player.Run("wait 1.2\nshow Word(Clone)", "SnakeGame", dataDir, seed).Output.Split('\n')
            .Where(l => l.StartsWith("  ") && !l.Contains("Breaker")).Select(l => l.Trim()[0]));

    [Fact]
    public void HomeShowsSavedDistanceOpensGameAndGoesBack()
    {
        var run = Player.Run("show Canvas/Distance\nclick Canvas/Play\nscene\nclick Canvas/Home\nscene\nclick Canvas/Back\nscene",
            "SnakeHome", Prefs("{\"DistanceSaved\": {\"int\": 250}}"));
        Assert.Contains("Distance \"250\"\n> click Canvas/Play\n> scene\nSnakeGame\n> click Canvas/Home\n> scene\nSnakeHome\n", run.Output);
        Assert.Contains("> scene\nSelectGame", run.Output);
    }

    [Fact]
    public void KnockingOutTheExtraLetterPassesTheTutorialAndAnotherCostsLength()
    {
        var row = FirstRow(Seed);
        // The extra letter is the index whose removal leaves a listed word; for example, a row C A
        // R T with CAT in the list gives index 2.
        int extra = Enumerable.Range(0, row.Length).First(i => Words.Contains(row.Remove(i, 1)));
        // {0} takes the letter to hit; waiting 4.5 seconds lets the hit take effect before Snake
        // and the tutorial panel are shown.
        const string script = "wait 1.2\ndown Word(Clone)/{0}\nwait 4.5\nshow Snake\nshow Canvas/KnockoutTutorial";

        var right = Player.Run(string.Format(script, row[extra]), "SnakeGame", null, Seed);
        // The right hit keeps length 3 and saves TutorialKnockout, while a wrong one ends at 2 and
        // shows a hint.
        Assert.Contains("Length \"3\"", right.Output);
        Assert.Contains("Success \"Well done!\"", right.Output);
        Assert.Contains("TutorialKnockout", right.Prefs);

        // Hits some other letter: index 1 when the extra one is at 0, otherwise index 0.
        var wrong = Player.Run(string.Format(script, row[extra == 0 ? 1 : 0]), "SnakeGame", null, Seed);
        Assert.Contains("Length \"2\"", wrong.Output);
        Assert.Contains("Hint \"Hit the extra letter", wrong.Output);
        Assert.DoesNotContain("TutorialKnockout", wrong.Prefs);
    }

    [Fact]
    public void HittingTheWrongLetterOfAReplaceWordPutsTheRightOneIn()
    {
        var seed = ("UNITY_RANDOM_SEED", "1");
        // With TutorialKnockout saved, seed 1 gives a first row that differs from a listed word in
        // one letter.
        const string passed = "{\"TutorialKnockout\": {\"int\": 1}}";
        var row = FirstRow(seed, Prefs(passed));
        // Finds the listed word of the same length that differs in exactly one place, for example
        // CAT for a row CAR.
        var word = Words.First(w => w.Length == row.Length && w.Where((c, i) => c != row[i]).Count() == 1);
        int wrong = Enumerable.Range(0, row.Length).First(i => row[i] != word[i]);

        var run = Player.Run($"wait 1.2\ndown Word(Clone)/{row[wrong]}\nwait 4.5\nshow Word(Clone)\nshow Snake", "SnakeGame", Prefs(passed), seed);
        // The hit letter shows the right letter's number and a clone keeps the old one; for row
        // CAR and word CAT, hitting R prints R <20> and then R(Clone) <18>.
        Assert.Contains($"  {row[wrong]} <{word[wrong] - 'A' + 1}>\n  {row[wrong]}(Clone) <{row[wrong] - 'A' + 1}>", run.Output);
        Assert.Contains("Length \"3\"", run.Output);
        Assert.Contains("TutorialReplace", run.Prefs);
    }

    [Fact]
    public void RunEndsOnARedLineOrAtLengthZeroAndRestartsFromTheCheckpoint()
    {
        // Pressing at 80, 960 and waiting 5.5 seconds ends the run on a red line and returns to
        // SnakeHome.
        var redLine = Player.Run("down 80 960\nwait 5.5\nscene", "SnakeGame", null, Seed);
        Assert.Contains("> scene\nSnakeHome", redLine.Output);

        var row = FirstRow(Seed);
        int extra = Enumerable.Range(0, row.Length).First(i => Words.Contains(row.Remove(i, 1)));
        // Starting from a saved length of 1 and distance of 40, one wrong hit brings the length to
        // 0 and ends the run; the checkpoint is labelled with the saved 40 m.
        var lastLength = Player.Run($"show Snake\nshow Checkpoint(Clone)\nwait 1.2\ndown Word(Clone)/{row[extra == 0 ? 1 : 0]}\nwait 4.5\nscene",
            "SnakeGame", Prefs("{\"LengthSaved\": {\"int\": 1}, \"DistanceSaved\": {\"int\": 40}}"), Seed);
        Assert.Contains("Length \"1\"\n> show Checkpoint(Clone)\nCheckpoint(Clone) <Checkpoint>\n  Label \"40 m\"", lastLength.Output);
        Assert.Contains("> scene\nSnakeHome", lastLength.Output);
    }

    [Fact]
    public void CollectablesAddLengthAndACheckpointSavesTheRunToRestartFrom()
    {
        var dir = Player.NewDataDir();
        PlaySession.Start("SnakeGame", dir);
        var spawner = Program.Find("Main Camera/Spawner").GetComponent<WordsSpawner>();
        // Stopping the spawner's invokes means that only the two collectables placed here meet the
        // snake.
        spawner.CancelInvoke();
        Object.Instantiate(spawner.ExtraLivePrefab, new Vector3(0, 1), Quaternion.identity);
        // The second one has ExtraLive turned off; after 50 seconds the length is 14 and the
        // checkpoint at 100 m has saved both distance and length.
        Object.Instantiate(spawner.ExtraLivePrefab, new Vector3(0, 2), Quaternion.identity).GetComponent<Collectable>().ExtraLive = false;

        PlaySession.Run("wait 50\nshow Snake\nshow Checkpoint(Clone)");
        Assert.Contains("Length \"14\"\n> show Checkpoint(Clone)\nCheckpoint(Clone) <Checkpoint>\n  Label \"100 m\"", PlaySession.Output.ToString());
        Assert.Equal(100, PlayerPrefs.GetInt("DistanceSaved"));
        Assert.Equal(14, PlayerPrefs.GetInt("LengthSaved"));

        // Save writes the prefs into dir, so the restarted session starts at 100 m with length 14.
        PlayerPrefs.Save();
        PlaySession.Start("SnakeGame", dir);
        PlaySession.Run("show Snake\nshow Canvas/Distance\nshow Checkpoint(Clone)");
        Assert.Contains("Length \"14\"\n> show Canvas/Distance\nDistance \"100\"\n> show Checkpoint(Clone)\nCheckpoint(Clone) <Checkpoint>\n  Label \"100 m\"", PlaySession.Output.ToString());
    }

    [Fact]
    public void ModelWordInsertsAndReplacesLettersOfItsCopy()
    {
        // 3, 1 and 20 spell CAT.
        var word = new ModelWord(new[] { 3, 1, 20 });
        var copy = word.Copy();
        Assert.True(word.Equals(copy) && word.Equals(new ModelWord(new[] { 3, 1, 20 })));
        Assert.Equal(word.GetHashCode(), copy.GetHashCode());
        // Inserting 19 (S) at index 3 appends it (CATS), at index 0 it gives SCATS, and replacing
        // index 2 with 21 (U) gives SCUTS, while the original stays CAT.
        copy.InsertLetter(3, 19);
        copy.InsertLetter(0, 19);
        copy.ReplaceLetter(2, 21);
        Assert.Equal("SCUTS", copy.ToString());
        Assert.Equal("CAT", word.ToString());
        Assert.False(word.Equals(copy));
    }

    [Fact]
    public void WordsManagerAddsOrSwapsOneLetterOfAListWord()
    {
        for (int n = 0; n < 50; n++)
        {
            // The word, with its added letter, is at most 5 long; that letter appears once, and
            // removing it must leave a listed word.
            var extra = SnakeWordsManager.GetWithExtraLetter(5, out int letter).ToString();
            var added = (char)(letter - 1 + 'A');
            Assert.True(extra.Length <= 5 && extra.Count(c => c == added) == 1, extra);
            Assert.Contains(extra.Remove(extra.IndexOf(added), 1), Words);

            // Putting the old letter back in place of the one wrong letter must give a listed
            // word.
            var swapped = SnakeWordsManager.GetWithReplacedLetter(4, out int oldLetter, out int newLetter).ToString();
            var wrong = (char)(newLetter - 1 + 'A');
            Assert.True(swapped.Length <= 4 && swapped.Count(c => c == wrong) == 1, swapped);
            Assert.Contains(swapped.Replace(wrong, (char)(oldLetter - 1 + 'A')), Words);
        }
        // With no word short enough, a shortest one is taken.
        Assert.Equal(4, SnakeWordsManager.GetWithExtraLetter(2, out _).Length);
    }
}
