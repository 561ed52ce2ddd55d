/*
 * Stores a word as letter numbers, where 1 maps to 'A', and gives it value equality with a
 * matching hash.
 */
using System.Linq;
using UnityEngine;

public class ModelWord
{
    public int[] Letters;

    public ModelWord(int[] letters)
    {
        Letters = letters;
    }

    public int Length {
        get { return Letters.Length; }
    }

    public ModelWord Copy()
    {
        return new ModelWord((int[])Letters.Clone());
    }

    public void InsertLetter(int num, int letter)
    {
        // Rebuilds the array through a list. A num equal to Length appends the letter at the end.
        var list = Letters.ToList();
        list.Insert(num, letter);

        Letters = list.ToArray();
    }

    public void ReplaceLetter(int num, int letter)
    {
        // Changes the array in place. Copy() clones the array, so a copy keeps its own letters.
        Letters[num] = letter;
    }

    public override string ToString()
    {
        string sum = string.Empty;

        foreach (var letter in Letters)
        {
            // Shifts the number so that 1 becomes 'A' and 3 becomes 'C'.
            sum += ((char) (letter - 1 + 'A'));
        }

        return sum;
    }

    protected bool Equals(ModelWord other)
    {
        // The first test covers the same array or both arrays null. Otherwise the words are equal
        // when their letters match element by element.
        return Equals(Letters, other.Letters) || Letters != null && other.Letters != null && Letters.SequenceEqual(other.Letters);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((ModelWord) obj);
    }

    public override int GetHashCode()
    {
        // Folds the letters with 17 and 31. For [1, 2] this gives (17*31+1)*31+2 = 16370, so equal
        // sequences get equal hashes.
        return Letters != null ? Letters.Aggregate(17, (hash, letter) => hash * 31 + letter) : 0;
    }
}
