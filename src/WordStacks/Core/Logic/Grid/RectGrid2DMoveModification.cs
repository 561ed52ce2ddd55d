/*
 * A grid modification that moves one existing cell to a new coordinate, updating the lookup, its
 * world position, its name and its own stored coordinate.
 */
namespace WordStacks.Core.Logic.Grid
{
    public struct RectGrid2DMoveModification<T> : WordStacksRectGrid2DModification<T> where T : WordStacksRectGrid2DCell
    {
        public T Cell { get; set; }

        public WordStacksGridCoordinate2D Destination { get; set; }
        
        public void Apply(WordStacksRectGrid2D<T> grid)
        {
            // The cell is removed at its old Coordinate before OnCellPlaced overwrites that field,
            // so changing this order would remove the wrong entry.
            grid.GridLookup.RemoveCellAt(Cell, Cell.Coordinate);
            grid.GridLookup.AddCell(Cell, Destination);
            Cell.transform.position = grid.PositionAt(Destination);
            Cell.transform.name = string.Format("Cell ({0}, {1})", Destination.X, Destination.Y);
            Cell.OnCellPlaced(grid, Destination);
        }
    }
}
