using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Snake's word source: the English list in Resources/SnakeWords (one word a line), handed out as
/// copies with one letter too many or one letter wrong. Letters are 1-based: 1 is 'A'.
/// </summary>
public static class SnakeWordsManager
{
    private static List<ModelWord> words;

    private static List<ModelWord> Words
    {
        get
        {
            if (words == null)
            {
                var text = Resources.Load<TextAsset>("SnakeWords").text;
                words = text.Split('\n')
                    .Select(line => line.Trim().ToUpperInvariant())
                    .Where(line => line.Length > 0)
                    .Select(line => new ModelWord(line.Select(c => c - 'A' + 1).ToArray()))
                    .ToList();
            }

            return words;
        }
    }

    /// <summary>
    /// A word with one letter inserted at a random place; letter is the inserted letter, which the
    /// word does not hold otherwise. The result has at most maxLength letters while a word that
    /// short exists.
    /// </summary>
    public static ModelWord GetWithExtraLetter(int maxLength, out int letter)
    {
        var word = Pick(maxLength - 1);
        letter = OtherLetter(word);
        word.InsertLetter(Random.Range(0, word.Length + 1), letter);

        return word;
    }

    /// <summary>
    /// A word with one letter swapped: oldLetter is the right letter, newLetter the wrong one that
    /// now stands in its place and nowhere else in the word.
    /// </summary>
    public static ModelWord GetWithReplacedLetter(int maxLength, out int oldLetter, out int newLetter)
    {
        var word = Pick(maxLength);
        var num = Random.Range(0, word.Length);
        oldLetter = word.Letters[num];
        newLetter = OtherLetter(word);
        word.ReplaceLetter(num, newLetter);

        return word;
    }

    /// <summary>
    /// A copy of a random word of at most maxLength letters, or of a shortest one if none fits.
    /// </summary>
    private static ModelWord Pick(int maxLength)
    {
        var fitting = Words.Where(w => w.Length <= maxLength).ToList();
        if (fitting.Count == 0)
        {
            var shortest = Words.Min(w => w.Length);
            fitting = Words.Where(w => w.Length == shortest).ToList();
        }

        return fitting[Random.Range(0, fitting.Count)].Copy();
    }

    private static int OtherLetter(ModelWord word)
    {
        int letter;
        do
        {
            letter = Random.Range(1, 27);
        } while (word.Letters.Contains(letter));

        return letter;
    }
}
