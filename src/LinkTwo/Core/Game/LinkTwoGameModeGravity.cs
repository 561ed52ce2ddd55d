/*
 * Gravity variant of the main mode: after each removal, game tiles in the affected column slide
 * along Down until they reach another game tile or an exterior cell. It hooks in through
 * OnCellsRemoved, which the main mode calls once cells have left the grid.
 */
using System.Collections.Generic;
using LinkTwo.Core.Logic.Grid;
using UnityEngine;

namespace LinkTwo.Core.Game
{
    public class LinkTwoGameModeGravity : LinkTwoGameModeMain
    {
        public LinkTwoGameModeGravity() { }

        public override void OnGameModeLoaded(LinkTwoGameModeController controller)
        {
            base.OnGameModeLoaded(controller);
            // Assignment replaces any earlier handler rather than adding to it.
            OnCellsRemoved = UpdateCells;
        }

        private void UpdateCells(LinkTwoCell a, LinkTwoCell b)
        {
            DropCells(a);
            DropCells(b);
        }

        private void DropCells(LinkTwoCell source)
        {
            var cells = new List<LinkTwoCell>();
            // Collects the game tiles from the source's row up to CellsVertical - 2 in ascending Y
            // order, and moves each in that order.
            for (int y = source.Coordinate.Y; y < Grid.CellsVertical - 1; y++)
            {
                var cell = Grid.GridLookup.Fetch(source.Coordinate.X, y);
                if (cell.GetType() == typeof(LinkTwoCellGame))
                {
                    cells.Add(cell);
                }
            }

            while (cells.Count > 0)
            {
                var source1 = cells[0];
                var last = source1;
                var cord = source1.Coordinate;
                // Walks along Down while Y stays above 0. Static cells are passed over, a game or
                // exterior cell ends the walk, and any other cell becomes the landing slot. A tile
                // followed by two empty cells and then a game tile lands on the second empty cell.
                while (cord.Y > 0)
                {
                    cord += LinkTwoGridCoordinate2D.Down;
                    var cell = Grid.GridLookup.Fetch(cord);
                    if (cell.GetType() == typeof(LinkTwoCellStatic))
                    {
                        continue;
                    }

                    if (cell.GetType() == typeof(LinkTwoCellGame))
                    {
                        break;
                    }

                    if (cell.GetType() == typeof(LinkTwoCellExterior))
                    {
                        break;
                    }

                    last = cell;
                }

                if( last != source1 )
                {
                    Grid.MoveCell(source1, last.Coordinate);
                }
                
                cells.Remove(source1);
            }
        }
    }
}
