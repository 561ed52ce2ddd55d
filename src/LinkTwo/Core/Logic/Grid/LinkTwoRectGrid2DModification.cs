/*
 * Grid edits are objects applied through ApplyModification. The move edit relocates a cell in the
 * lookup and in world space, then updates its stored coordinate.
 */
using UnityEngine;

namespace LinkTwo.Core.Logic.Grid
{
    public interface LinkTwoRectGrid2DModification<T> where T : LinkTwoRectGrid2DCell
    {
        void Apply(LinkTwoRectGrid2D<T> grid);
    }

    public struct LinkTwoRectGrid2DMoveModification<T> : LinkTwoRectGrid2DModification<T> where T : LinkTwoRectGrid2DCell
    {
        public T Cell { get; set; }
        public LinkTwoGridCoordinate2D Destination { get; set; }

        public void Apply(LinkTwoRectGrid2D<T> grid)
        {
            // This must run before OnCellPlaced, which overwrites the Cell.Coordinate used here to
            // find the old slot.
            grid.GridLookup.RemoveCellAt(Cell, Cell.Coordinate);
            grid.GridLookup.AddCell(Cell, Destination);

            Cell.transform.position = grid.PositionAt(Destination);
            Cell.name = string.Format("Cell ({0}, {1})", Destination.X, Destination.Y);
            Cell.OnCellPlaced(grid, Destination);
        }
    }
}
