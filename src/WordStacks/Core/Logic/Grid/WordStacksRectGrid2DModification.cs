namespace WordStacks.Core.Logic.Grid
{
    /// <summary>
    /// A change that a grid applies to itself through ApplyModification.
    /// </summary>
    public interface WordStacksRectGrid2DModification<T> where T : WordStacksRectGrid2DCell
    {
        void Apply(WordStacksRectGrid2D<T> grid);
    }
}
