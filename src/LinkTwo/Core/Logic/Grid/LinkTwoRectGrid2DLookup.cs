/*
 * Coordinate-keyed dictionary of grid cells that also records the largest X and Y ever added.
 * Slots are emptied by storing null instead of removing the key, so a cleared coordinate stays
 * known to Fetch and TryFetch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LinkTwo.Core.Logic.Grid
{
    public class LinkTwoRectGrid2DLookup<T> : Dictionary<LinkTwoGridCoordinate2D, T> where T : LinkTwoRectGrid2DCell
    {
        public LinkTwoRectGrid2DLookup() { }

        /// <summary>
        /// These are the largest X and Y among added keys; both start at 0 and never shrink.
        /// </summary>
        private int LookupBoundsX { get; set; }
        private int LookupBoundsY { get; set; }

        public void AddCell(T cell, int x, int y)
        {
            AddCell(cell, new LinkTwoGridCoordinate2D(x, y));
        }

        public void AddCell(T cell, LinkTwoGridCoordinate2D coordinate)
        {
            // Overwriting an existing key leaves the bounds unchanged.
            if (ContainsKey(coordinate))
            {
                this[coordinate] = cell;
                return;
            }

            if (coordinate.X > LookupBoundsX)
            {
                LookupBoundsX = coordinate.X;
            }

            if (coordinate.Y > LookupBoundsY)
            {
                LookupBoundsY = coordinate.Y;
            }

            Add(coordinate, cell);
        }

        public void RemoveCellAt(T cell, LinkTwoGridCoordinate2D coordinate)
        {
            // The slot is cleared only if it still holds this cell, so a different cell that has
            // since taken it is kept.
            if (this[coordinate] == cell)
            {
                this[coordinate] = null;
            }
        }

        public void RemoveCell(T cell)
        {
            if (cell == null)
            {
                Debug.LogError("cell instance is null");
            }

            // The key is the cell's own Coordinate, which must still match where the cell sits.
            this[cell.Coordinate] = null;
        }

        public T Fetch(int x, int y)
        {
            return Fetch(new LinkTwoGridCoordinate2D(x, y));
        }

        public T Fetch(LinkTwoGridCoordinate2D coordinate)
        {
            // Out-of-bounds coordinates are only logged; the indexer then throws
            // KeyNotFoundException for any key that was never added.
            if (coordinate.X < 0)
            {
                Debug.LogError("no cell at coordinate: " + coordinate);
            }

            if (coordinate.X > LookupBoundsX)
            {
                Debug.LogError("no cell at coordinate: " + coordinate);
            }

            if (coordinate.Y < 0)
            {
                Debug.LogError("no cell at coordinate: " + coordinate);
            }

            if (coordinate.Y > LookupBoundsY)
            {
                Debug.LogError("no cell at coordinate: " + coordinate);
            }

            return this[coordinate];
        }

        public bool TryFetch(LinkTwoGridCoordinate2D coordinate, out T output)
        {
            output = null;
            if (coordinate.X < 0) { return false; }
            if (coordinate.Y < 0) { return false; }

            if (!ContainsKey(coordinate))
            {
                return false;
            }

            output = this[coordinate];
            // A known coordinate holding null also reports false, and Instantiate relies on this
            // to accept empty slots.
            return output == null ? false : true;
        }

        public bool TryFetch(int x, int y, out T output)
        {
            return TryFetch(new LinkTwoGridCoordinate2D(x, y), out output);
        }
    }
}
