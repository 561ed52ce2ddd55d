using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;
using WordStacks.Extensions;

namespace WordStacks.Core.Game.Generation
{
    /// <summary>
    /// generator for a word stacks level
    /// </summary>
    public static class WordStacksLevelGenerator
    {
        /// <summary>
        /// grid bounds
        /// </summary>
        private static WordStacksGridCoordinate2D m_Bounds = WordStacksGridCoordinate2D.None;

        /// <summary>
        /// cell grid coordinate lookup table
        /// </summary>
        private static WordStacksLevelGeneratorGridLookup GridLookup { get; set; }

        /// <summary>
        /// expand grid bounds
        /// </summary>
        private static bool m_ExpandBounds = true;

        /// <summary>
        /// grid bounds
        /// </summary>
        public static WordStacksGridCoordinate2D Bounds
        {
            // Bounds is static and GenerateLevel never resets it, so it only grows and each level
            // starts from the previous level's size.
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        /// <summary>
        /// expand bounds when placing words on the grid
        /// </summary>
        public static bool ExpandBounds
        {
            get { return m_ExpandBounds; }
            set { m_ExpandBounds = value; }
        }

        /// <summary>
        /// generate level
        /// </summary>
        /// <returns></returns>
        public static List<WordStacksLevelData.WordStacksCellData> GenerateLevel(WordStacksIntString[] input)
        {
            // create level generator grid lookup table
            GridLookup = new WordStacksLevelGeneratorGridLookup();

            // create a shuffled word list
            var wordlist = input.Shuffle_WordStacks().ToList();

            // while there are words in the wordlist to place on the grid
            while (wordlist.Count > 0)
            {
                // get next word
                var nextword = wordlist[0];

                // vertically or horizontally?
                if (Random.value > 0.4f)
                {
                    // get a free coordinate on the grid
                    var xcoordinate = GetFreeXCoordinate(nextword.Length);

                    // place each char in word along the x coordinate
                    for (var x = 0; x < nextword.Length; x++)
                    {
                        // move all chars up if there is already a char where we're placing the input
                        if (GridLookup.TryFetch(xcoordinate))
                        {
                            // This inserts the char under an existing stack: cells from this row
                            // upward first move up one row, then ResolveCoordinateVertically drops
                            // the char onto whatever lies below.
                            ShiftCellsUp(xcoordinate);
                        }

                        // place next char
                        PlaceChar(nextword, nextword[x], ResolveCoordinateVertically(xcoordinate));

                        // move to next column
                        xcoordinate += WordStacksGridCoordinate2D.Right;
                    }
                }
                else
                {
                    // get random start coordinate
                    var ycoordinate = GetFreeYCoordinate(nextword.Length);

                    // place each char in word upwards in y coordinate
                    for (var x = 0; x < nextword.Length; x++)
                    {
                        // place next char
                        if (GridLookup.TryFetch(ycoordinate))
                        {
                            // An occupied target is only logged here, and AddCell then replaces
                            // that cell, so its word loses a char and the word check below reports
                            // it.
                            Debug.Log("???");
                        }

                        // Vertical words rise one row per char, and PlaceChar raises Bounds.Y
                        // whenever the top char goes past it.
                        PlaceChar(nextword, nextword[x], ycoordinate);

                        // move up to next row
                        ycoordinate += WordStacksGridCoordinate2D.Up;
                    }
                }

                // remove next word from shuffled word list
                wordlist.RemoveAt(0);
            }

            // Closes gaps between columns from left to right, judged on row 0 only. Column 0
            // cannot move, and earlier columns are already packed by the time later ones are
            // checked.
            for (var x = 1; x < Bounds.X; x++)
            {
                var coord = new WordStacksGridCoordinate2D(x, 0);

                if (!GridLookup.TryFetch(coord))
                {
                    continue;
                }

                if (!GridLookup.TryFetch(coord + WordStacksGridCoordinate2D.Left))
                {
                    // Example: with (0,0) occupied and (1,0), (2,0) empty, the column at x=3 moves
                    // to x=1.
                    var newcoord = ResolveCoordinateHorizontally(coord);
                    // Every row below Bounds.Y moves to the new x, so the whole column keeps its
                    // stacking.
                    for (var y = 0; y < Bounds.Y; y++)
                    {
                        WordStacksLevelGeneratorCharCell output;

                        // grab cell
                        if (GridLookup.TryFetch(x, y, out output))
                        {
                            // The remove has to come first, because RemoveCell looks up the cell's
                            // current Coordinate and AddCell then overwrites it.
                            GridLookup.RemoveCell(output);
                            GridLookup.AddCell(output, new WordStacksGridCoordinate2D(newcoord.X, output.Coordinate.Y));
                        }
                    }
                }
            }

            // word check
            var check = input.ToDictionary(key => key, value => new List<int>());

            // check!
            foreach (var cell in GridLookup.FetchAll())
            {
                // Every owner is a key here because all owners come from input, so this gives the
                // count of placed chars for each word.
                check[cell.Owner].Add(cell.Char);
            }

            // attempt to find words that weren't placed
            foreach (var c in check)
            {
                // A word with fewer placed cells than letters lost a cell to an overwrite in
                // AddCell.
                if (c.Value.Count != c.Key.Length)
                {
                    Debug.Log($"<color=red>Failed to place {c.Key}, regenerating</color>");
                }
            }

            var celldata = new List<WordStacksLevelData.WordStacksCellData>();
            foreach (var cell in GridLookup.FetchAll())
            {
                celldata.Add(new WordStacksLevelData.WordStacksCellData
                {
                    Coordinate = cell.Coordinate,
                    CharIndex = cell.Char,
                    Owner = cell.Owner
                });

                // Bounds grows to cover every placed cell; for example, a cell at (6,3) makes it
                // at least 7 by 4.
                Bounds.X = Mathf.Max(Bounds.X, cell.Coordinate.X + 1);
                Bounds.Y = Mathf.Max(Bounds.Y, cell.Coordinate.Y + 1);
            }

            return celldata;
        }

        /// <summary>
        /// place a char on the grid
        /// </summary>
        /// <param name="word"></param>
        /// <param name="chr"></param>
        /// <param name="coord"></param>
        private static void PlaceChar(WordStacksIntString word, int chr, WordStacksGridCoordinate2D coord)
        {
            // expand bounds dynamically
            Bounds.Y = Mathf.Max(Bounds.Y, coord.Y + 1);

            // place char on grid
            GridLookup.AddCell(new WordStacksLevelGeneratorCharCell
            {
                Coordinate = coord,
                Owner = word,
                Char = chr
            }, coord);
        }

        /// <summary>
        /// get a free coordinate for the grid
        /// </summary>
        /// <returns></returns>
        private static WordStacksGridCoordinate2D GetFreeXCoordinate(int wlength)
        {
            // find random free coordinate on grid
            var x = Random.Range(0, Bounds.X - wlength); // we've assumed that the word lengths cannot exceed this size (for now, no safeguards)
            // Random.Range with ints excludes the max. With Bounds.X 8 and a word of length 3, x
            // is 0..4, so the last letter lands at column 6 or lower.
            var y = Random.Range(0, Bounds.Y);          //  > rows on grid

            // test lookup table at coordinate
            var res = new WordStacksGridCoordinate2D(x, y);
            if (GridLookup.TryFetch(res))
            {
                // Each retry picks new random values until it hits an empty cell.
                return GetFreeXCoordinate(wlength); // recursion!
            }

            // if coordinate is not zero, resolve
            return y != 0 ? ResolveCoordinateVertically(res) : res;
        }

        /// <summary>
        /// get free coord in Y axis
        /// </summary>
        /// <param name="wlength"></param>
        /// <returns></returns>
        private static WordStacksGridCoordinate2D GetFreeYCoordinate(int wlength)
        {
            // find random free coordinate on grid
            var x = Random.Range(0, Bounds.X);
            var y = Random.Range(0, Bounds.Y); // free space in bounds
            // With expansion off, the start row leaves room for the word below Bounds.Y; with it
            // on, any row is allowed and PlaceChar grows Bounds.Y.
            if (!ExpandBounds)
            {
                y = Random.Range(0, Bounds.Y - wlength);
            }

            // test lookup table at coordinate
            var res = new WordStacksGridCoordinate2D(x, y);
            if (GridLookup.TryFetch(res))
            {
                return GetFreeYCoordinate(wlength); // recursion!
            }

            // if coordinate is not zero, resolve
            return y != 0 ? ResolveCoordinateVertically(res) : res;
        }

        /// <summary>
        /// get the first free space above the provided cell
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        private static WordStacksGridCoordinate2D ResolveCoordinateVertically(WordStacksGridCoordinate2D coord)
        {
            var gridcoord = new WordStacksGridCoordinate2D(coord.X, coord.Y);

            // Walks down from coord and stops at the first occupied cell, returning the lowest
            // free row above it. Example: with cells at y 0 and 1, y=5 resolves to y=2. An
            // occupied coord comes back unchanged.
            for (var y = coord.Y; y >= 0; y--)
            {
                if (GridLookup.TryFetch(coord.X, y))
                {
                    break;
                }

                gridcoord.Y = y;
            }

            return gridcoord;
        }

        /// <summary>
        /// get first free space in horizontal from the provided cell
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        private static WordStacksGridCoordinate2D ResolveCoordinateHorizontally(WordStacksGridCoordinate2D coord)
        {
            // get y coordinate
            var gridcoord = coord;
            for (var x = coord.X; x >= 0; x--)
            {
                // check if there's a word
                gridcoord.X = x;
                // Stops once the cell to the left is occupied; with nothing to the left it reaches
                // x=0, since TryFetch reports x=-1 as empty.
                if (GridLookup.TryFetch(x - 1, coord.Y))
                {
                    break;
                }
            }

            return gridcoord;
        }

        /// <summary>
        /// shift all cells up
        /// </summary>
        private static void ShiftCellsUp(WordStacksGridCoordinate2D start)
        {
            var next = new WordStacksGridCoordinate2D(start.X, start.Y);
            // Only the 21 rows from start.Y to start.Y+20 are moved. FetchRange returns them
            // bottom to top, so their order is kept.
            var shifted = GridLookup.FetchRange(start, start + new WordStacksGridCoordinate2D(0, 20));
            foreach (var c in shifted)
            {
                // All old keys are cleared before re-adding, so no moved cell lands on one that is
                // still waiting to move.
                GridLookup.Remove(next);
                next += WordStacksGridCoordinate2D.Up;
            }

            // shift rows up from y
            next = start;
            foreach (var cell in shifted)
            {
                // Cells are re-added one row higher and packed together; for example, cells at y
                // 2, 3 and 4 end up at y 3, 4 and 5.
                GridLookup.AddCell(cell, next + WordStacksGridCoordinate2D.Up);
                next += WordStacksGridCoordinate2D.Up;

                // expand bounds over the raised cells too, so closing the column gaps moves them
                Bounds.Y = Mathf.Max(Bounds.Y, next.Y + 1);
            }
        }

        /// <summary>
        /// wrapper class that contains level generator cell data
        /// </summary>
        public class WordStacksLevelGeneratorCharCell
        {
            public WordStacksIntString Owner;
            public int Char;
            /// <summary>
            /// This always equals the cell's key in the lookup, because AddCell sets it, and
            /// RemoveCell relies on that.
            /// </summary>
            public WordStacksGridCoordinate2D Coordinate;
        }

        /// <summary>
        /// grid lookup table
        /// </summary>
        private sealed class WordStacksLevelGeneratorGridLookup : Dictionary<WordStacksGridCoordinate2D, WordStacksLevelGeneratorCharCell>
        {
            /// <summary>
            /// add a cell to dictionary
            /// </summary>
            public void AddCell(WordStacksLevelGeneratorCharCell cell, int x, int y)
            {
                AddCell(cell, new WordStacksGridCoordinate2D(x, y));
            }

            /// <summary>
            /// add a cell to dictionary
            /// </summary>
            public void AddCell(WordStacksLevelGeneratorCharCell cell, WordStacksGridCoordinate2D coordinate)
            {
                // if coordinate occupied
                WordStacksLevelGeneratorCharCell output;
                // The conflict is logged before Coordinate is updated, so the message shows the
                // cell's previous coordinate.
                if (TryFetch(coordinate, out output))
                {
                    Debug.Log($"conflict, trying to place {cell.Char} at {cell.Coordinate}, but {output.Char} already occupies");
                }

                // set cell coordinate
                cell.Coordinate = coordinate;

                // add cell
                if (ContainsKey(coordinate))
                {
                    // Dictionary.Add throws on an existing key, so the old entry is removed first
                    // and the new cell replaces it.
                    Remove(coordinate);
                }

                Add(coordinate, cell);
            }

            public void RemoveCell(WordStacksLevelGeneratorCharCell cell)
            {
                if (cell == null)
                {
                    Debug.LogError("cell instance is null");
                }

                // This nulls the entry instead of deleting the key; TryFetch and FetchAll treat a
                // null value as empty.
                this[cell.Coordinate] = null;
            }

            /// <summary>
            /// get cell at coordinate
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public WordStacksLevelGeneratorCharCell Fetch(int x, int y)
            {
                return Fetch(new WordStacksGridCoordinate2D(x, y));
            }

            /// <summary>
            /// get cell at coordinate
            /// </summary>
            /// <param name="coordinate"></param>
            /// <returns></returns>
            public WordStacksLevelGeneratorCharCell Fetch(WordStacksGridCoordinate2D coordinate)
            {
                if (coordinate.X < 0)
                {
                    Debug.LogError($"no cell at coordinate: {coordinate}");
                }

                if (coordinate.Y < 0)
                {
                    Debug.LogError($"no cell at coordinate: {coordinate}");
                }

                // Negative coordinates are only logged here, and the indexer throws
                // KeyNotFoundException for an absent key.
                return this[coordinate];
            }

            /// <summary>
            /// get all cells
            /// </summary>
            /// <returns></returns>
            public IEnumerable<WordStacksLevelGeneratorCharCell> FetchAll()
            {
                // loop through cells, copy data
                var buffer = new List<WordStacksLevelGeneratorCharCell>();
                foreach (var cell in this)
                {
                    if (cell.Value == null)
                    {
                        continue;
                    }

                    buffer.Add(cell.Value);
                }

                // Returns a new list, so callers can add or remove cells while they iterate over
                // it.
                return buffer;
            }

            /// <summary>
            /// fetch range of cells
            /// </summary>
            /// <returns></returns>
            public WordStacksLevelGeneratorCharCell[] FetchRange(WordStacksGridCoordinate2D start, WordStacksGridCoordinate2D end)
            {
                var dir = end - start;
                // Clamping turns the offset into a unit step; for example, (2,1) to (2,21) steps
                // (0,1) and visits 21 coordinates.
                dir.X = Mathf.Clamp(dir.X, -1, 1);
                dir.Y = Mathf.Clamp(dir.Y, -1, 1);

                if (dir.X != 0 && dir.Y != 0)
                {
                    Debug.LogError("start and end cell must be horizontal or vertical to each other");
                    // Diagonal ranges get null, while straight ranges always reach end.
                    return null;
                }

                var buffer = new List<WordStacksLevelGeneratorCharCell>();

                // loop through range
                var next = start;
                while (next != end)
                {
                    // try getting cell at next coordinate
                    WordStacksLevelGeneratorCharCell cell;
                    if (TryFetch(next, out cell))
                    {
                        buffer.Add(cell);
                    }

                    // move to next
                    next += dir;
                }

                // get last char (where loop ends)
                WordStacksLevelGeneratorCharCell maybe;
                // The loop stops before end, so end is checked here; when start equals end, only
                // that cell is fetched.
                if (TryFetch(end, out maybe))
                {
                    buffer.Add(maybe);
                }

                return buffer.ToArray();
            }

            /// <summary>
            /// try getting cell at coordinate
            /// </summary>
            /// <param name="coordinate"></param>
            /// <param name="output"></param>
            /// <returns></returns>
            public bool TryFetch(WordStacksGridCoordinate2D coordinate, out WordStacksLevelGeneratorCharCell output)
            {
                output = null;

                // validate coordinate
                if (coordinate.X < 0)
                {
                    return false;
                }

                if (coordinate.Y < 0)
                {
                    return false;
                }

                if (!ContainsKey(coordinate))
                {
                    return false;
                }

                // set output
                output = this[coordinate];
                // A nulled entry still has its key but counts as empty.
                return output != null;
            }

            /// <summary>
            /// try getting cell at coordinate
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="output"></param>
            /// <returns></returns>
            public bool TryFetch(int x, int y, out WordStacksLevelGeneratorCharCell output)
            {
                return TryFetch(new WordStacksGridCoordinate2D(x, y), out output);
            }

            /// <summary>
            /// try fetching cell with key
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public bool TryFetch(int x, int y)
            {
                return TryFetch(new WordStacksGridCoordinate2D(x, y));
            }

            /// <summary>
            /// try fetching cell with
            /// </summary>
            /// <param name="coordinate"></param>
            /// <returns></returns>
            public bool TryFetch(WordStacksGridCoordinate2D coordinate)
            {
                // validate coordinate
                if (coordinate.X < 0)
                {
                    // Negative coordinates are never stored, so they report empty without a
                    // lookup.
                    return false;
                }

                if (coordinate.Y < 0)
                {
                    return false;
                }

                if (!ContainsKey(coordinate))
                {
                    return false;
                }

                return this[coordinate] != null;
            }
        }
    }
}
