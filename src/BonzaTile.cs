/// <summary>
/// A cell of the crossword grid being generated; CrosswordsGenerator moves X and Y in place.
/// </summary>
public class BonzaTile
{
    public int X;
    public int Y;

    public BonzaTile(int x, int y)
    {
        X = x;
        Y = y;
    }
}
