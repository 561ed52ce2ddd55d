using System.Collections.Generic;
using UnityEngine;

namespace WordStacks.Core.Logic.Grid
{
    /// <summary>
    /// Map from grid coordinate to cell; an emptied slot keeps its key with a null value.
    /// </summary>
    public class WordStacksRectGrid2DLookup<T> : Dictionary<WordStacksGridCoordinate2D, T> where T : WordStacksRectGrid2DCell
    {
        public void AddCell(T cell, WordStacksGridCoordinate2D coordinate)
        {
            this[coordinate] = cell;
        }

        /// <summary>
        /// Clears the slot only if it still holds this cell.
        /// </summary>
        public void RemoveCellAt(T cell, WordStacksGridCoordinate2D coordinate)
        {
            if (TryGetValue(coordinate, out var current) && current == cell)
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

            this[cell.Coordinate] = null;
        }

        public T Fetch(WordStacksGridCoordinate2D coordinate)
        {
            if (coordinate.X < 0 || coordinate.Y < 0)
            {
                Debug.LogError($"no cell at coordinate: {coordinate}");
            }

            return this[coordinate];
        }

        /// <summary>
        /// Every cell present, copied to a new list so callers may change the lookup meanwhile.
        /// </summary>
        public IEnumerable<T> FetchAll()
        {
            var buffer = new List<T>();
            foreach (var cell in Values)
            {
                if (cell != null)
                {
                    buffer.Add(cell);
                }
            }

            return buffer;
        }

        public bool TryFetch(WordStacksGridCoordinate2D coordinate, out T output)
        {
            output = null;
            if (coordinate.X < 0 || coordinate.Y < 0 || !ContainsKey(coordinate))
            {
                return false;
            }

            output = this[coordinate];
            return output != null;
        }

        public bool TryFetch(int x, int y, out T output)
        {
            return TryFetch(new WordStacksGridCoordinate2D(x, y), out output);
        }

        public bool TryFetch(int x, int y)
        {
            return TryFetch(x, y, out _);
        }
    }
}
