using System.Collections.Generic;
using LinkTwo.Core.Logic.Grid;

namespace LinkTwo.Core.Game
{
    /// <summary>
    /// The link rule: two tiles join when a line of at most three straight segments (two turns)
    /// runs between them through cells that can be crossed.
    /// </summary>
    public static class LinkTwoPathfinder
    {
        private const int MaxSegments = 3;

        private static readonly LinkTwoGridCoordinate2D[] Directions =
        {
            LinkTwoGridCoordinate2D.Up, LinkTwoGridCoordinate2D.Down, LinkTwoGridCoordinate2D.Left, LinkTwoGridCoordinate2D.Right
        };

        /// <summary>
        /// Searches segment by segment, so each cell is first reached with the fewest segments. The
        /// path holds the two tiles and the corners between them.
        /// </summary>
        public static bool FindPath(LinkTwoCell a, LinkTwoCell b, LinkTwoGrid grid, out List<LinkTwoCell> path)
        {
            path = null;
            var segmentStart = new Dictionary<LinkTwoCell, LinkTwoCell>();
            var frontier = new List<LinkTwoCell> { a };
            a.PathSource = b.PathSource = true;
            a.Visited = true;

            for (int segment = 0; segment < MaxSegments && !b.Visited; segment++)
            {
                var next = new List<LinkTwoCell>();
                foreach (var from in frontier)
                {
                    foreach (var direction in Directions)
                    {
                        LinkTwoCell cell;
                        for (var c = from.Coordinate + direction; grid.GridLookup.TryFetch(c, out cell) && cell.Traversable; c += direction)
                        {
                            if (cell.Visited) { continue; }

                            cell.Visited = true;
                            segmentStart[cell] = from;
                            next.Add(cell);
                        }
                    }
                }

                frontier = next;
            }

            bool found = b.Visited;
            if (found)
            {
                path = new List<LinkTwoCell> { b };
                while (path[0] != a)
                {
                    path.Insert(0, segmentStart[path[0]]);
                }
            }

            foreach (var cell in grid.GridLookup.Values)
            {
                cell.Visited = false;
            }

            a.PathSource = b.PathSource = false;
            return found;
        }
    }
}
