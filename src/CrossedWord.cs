using System;
using System.Collections.Generic;

/// <summary>
/// A word of letter ids placed on the generator's grid: letter i sits at StartingPosition plus i
/// along X (Horizontal) or along Y (Vertical). Words sort by Size.
/// </summary>
public class CrossedWord : IComparable<CrossedWord>
{
    public enum Direction { Horizontal, Vertical }

    public int[] Word;
    public Direction WordDirection = Direction.Horizontal;
    public BonzaTile StartingPosition = new BonzaTile(0, 0);

    public int Size { get { return Word.Length; } }

    public CrossedWord(int[] word)
    {
        Word = word;
    }

    public CrossedWord(CrossedWord other)
    {
        Word = other.Word;
        WordDirection = other.WordDirection;
        StartingPosition = new BonzaTile(other.StartingPosition.X, other.StartingPosition.Y);
    }

    public int CompareTo(CrossedWord other)
    {
        return Size.CompareTo(other.Size);
    }

    private BonzaTile TileAt(int i)
    {
        return WordDirection == Direction.Horizontal
            ? new BonzaTile(StartingPosition.X + i, StartingPosition.Y)
            : new BonzaTile(StartingPosition.X, StartingPosition.Y + i);
    }

    /// <summary>
    /// For each letter of other, by its index there, the tiles of this word holding the same letter.
    /// </summary>
    public List<BonzaTile>[] SimilarLetterTiles(CrossedWord other)
    {
        var result = new List<BonzaTile>[other.Size];
        for (int id = 0; id < other.Size; id++)
        {
            result[id] = new List<BonzaTile>();
            for (int i = 0; i < Size; i++)
            {
                if (Word[i] == other.Word[id])
                    result[id].Add(TileAt(i));
            }
        }

        return result;
    }

    /// <summary>
    /// -1 when other overlaps this word along it, puts a different letter on a shared tile, or
    /// touches it side by side or end on; otherwise the number of tiles where they cross (0 when
    /// they don't meet).
    /// </summary>
    public int CanAccept(CrossedWord other)
    {
        var shared = new HashSet<(int, int)>();
        for (int i = 0; i < Size; i++)
        {
            for (int j = 0; j < other.Size; j++)
            {
                BonzaTile a = TileAt(i);
                BonzaTile b = other.TileAt(j);
                if (a.X == b.X && a.Y == b.Y)
                {
                    if (WordDirection == other.WordDirection || Word[i] != other.Word[j])
                        return -1;
                    shared.Add((a.X, a.Y));
                }
            }
        }

        for (int i = 0; i < Size; i++)
        {
            for (int j = 0; j < other.Size; j++)
            {
                BonzaTile a = TileAt(i);
                BonzaTile b = other.TileAt(j);
                if (shared.Contains((a.X, a.Y)) || shared.Contains((b.X, b.Y)))
                    continue;
                if (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) == 1)
                    return -1;
            }
        }

        return shared.Count;
    }
}
