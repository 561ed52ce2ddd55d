/*
 * Builds a rectangular grid of letter cells from level data, sizes the cells so the grid fits a
 * target width and height, and turns pointer drags over those cells into a selected word. The grid
 * subscribes to each cell's down, enter and release delegates when it creates the cell. Down and
 * enter add the cell to the current selection and mark which cells the drag may reach next.
 * Release broadcasts the selection through OnWordCellsSelected and then clears every highlight.
 * UpdateGrid then drops and slides the remaining cells through MoveCell, which updates both the
 * lookup and the tweened position.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WordStacks.Core.Game.Generation;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;

namespace WordStacks.Core.Game
{
    public class WordStacksGrid : WordStacksRectGrid2D<WordStacksGridCell>
    {
        public delegate void WordStacksGridEvent(WordStacksGrid grid);
        public delegate void WordStacksGridEvent<T>(WordStacksGrid grid, T value);

        /// <summary>
        /// Raised on release with the cells picked during the drag, in selection order. The list is
        /// the grid's own and is cleared as soon as the handlers return, so a handler that keeps it
        /// must copy it.
        /// </summary>
        public WordStacksGridEvent<List<WordStacksGridCell>> OnWordCellsSelected;

        /// <summary>
        /// World-space width the whole grid must fit inside. Together with the target height it
        /// bounds CellSize, and it is drawn as a wire box by the gizmos.
        /// </summary>
        [SerializeField]
        private float m_TargetWidth = 1.0f;

        [SerializeField]
        private float m_TargetHeight = 1.0f;

        [Header("- Word Stacks Grid")]
        [SerializeField]
        private WordStacksGridCell m_CellPrefab;

        [SerializeField]
        private WordStacksSpriteCollection m_SpriteCollection;

        /// <summary>
        /// Backing list for CurrentWordLookup, created on demand by its getter.
        /// </summary>
        private List<WordStacksGridCell> m_CurrentWordLookup;

        /// <summary>
        /// Gets the cell prefab that we're going to instance from.
        /// </summary>
        private WordStacksGridCell CellPrefab => m_CellPrefab;

        public override int CellsHorizontal { get; protected set; }

        public override int CellsVertical { get; protected set; }

        public override float CellSize { get; protected set; }
        private WordStacksSpriteCollection SpriteCollection => m_SpriteCollection;

        /// <summary>
        /// Does nothing, because the base initialisation runs from GenerateGridFromGenerationData
        /// on every rebuild instead.
        /// </summary>
        public override void Init()
        {
            

        }

        /// <summary>
        /// Cached by GenerateGridFromLevelData. RefenerateGrid needs it for the level's bounds and
        /// returns early while it is null.
        /// </summary>
        private WordStacksLevelData CurrentLevelData { get; set; }

        public void RefenerateGrid(WordStacksIntString[] remainingWords)
        {
            if (CurrentLevelData == null)
            {
                Debug.Log("No Level Data cached, can't regenerate");
                return;
            }

            // The generator reads its bounds from this static property, so it must be set before
            // GenerateLevel. The bounds are then read back from the generator for sizing and
            // layout.
            WordStacksLevelGenerator.Bounds = CurrentLevelData.Bounds;

            var data = WordStacksLevelGenerator.GenerateLevel(remainingWords);
            var bounds = WordStacksLevelGenerator.Bounds;

            // Example: with a 1 by 1 target and bounds of 5 by 4, val is min(0.2, 0.25) = 0.2.
            // Taking the minimum with the old CellSize means regeneration can shrink cells but
            // never grow them.
            var val = Mathf.Min(m_TargetWidth / bounds.X, m_TargetHeight / bounds.Y);

            CellSize = Mathf.Min(CellSize, val);

            GenerateGridFromGenerationData(data, bounds.X, bounds.Y);
        }

        /// <summary>
        /// Generates a grid from level data, sizing the cells to fit the target width and height.
        /// </summary>
        public void GenerateGridFromLevelData(WordStacksLevelData data)
        {
            CurrentLevelData = data;
            var bounds = data.Bounds;

            // Picks the size at which the limiting side fits. For example, a 1 by 1 target with
            // bounds of 4 by 8 gives min(0.25, 0.125) = 0.125, so the tall side fits and cells
            // stay square.
            CellSize = Mathf.Min(m_TargetWidth / bounds.X, m_TargetHeight / bounds.Y);

            GenerateGridFromGenerationData(data.LevelGenerationData.ToList(), bounds.X, bounds.Y);
        }

        /// <summary>
        /// Unsubscribing before Destroy stops retired cells from calling back into the grid before
        /// Unity removes them at the end of the frame. The rename marks them in the hierarchy until
        /// then.
        /// </summary>
        public void GenerateGridFromGenerationData(List<WordStacksLevelData.WordStacksCellData> data, int width, int height)
        {
            // Destroy everything that was there before if need be
            if (GridLookup != null)
            {
                var collection = GridLookup.FetchAll();

                foreach (var item in collection)
                {
                    item.OnInputDown -= OnCellInputDown;
                    item.OnInputReleased -= OnCellInputReleased;
                    item.OnInputEnter -= OnCellInputEnter;
                    item.transform.name = $"cell ({item.Coordinate.X} {item.Coordinate.Y}) ({item.Char}) (retired)";
                    Destroy(item.gameObject);
                }
            }

            base.Init();

            CellsHorizontal = width;
            CellsVertical = height;

            GridLookup = new WordStacksRectGrid2DLookup<WordStacksGridCell>();

            foreach (var cellData in data)
            {
                var instance = Instantiate(m_CellPrefab, cellData.Coordinate);
 
                instance.Char = cellData.CharIndex;
                instance.Owner = cellData.Owner;

                // Cells start at zero scale and tween up to CellSize over 0.15 s. Their collider
                // is resized to 0.9 local units only when the tween completes.
                instance.transform.localScale = Vector3.zero;

                instance.transform.DOScale(Vector3.one * CellSize, 0.15f).OnComplete(() =>
                {
                    instance.GetComponent<BoxCollider2D>().size = Vector2.one * 0.9f;
                });

                // Char is treated as 1-based, so Char 1 fetches sprite index 0. If no sprite is
                // found, the miss is only logged and the child renderer keeps the prefab's sprite.
                var sprite = SpriteCollection.Fetch(instance.Char - 1);

                if (sprite != null)
                {
                    instance.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sprite;
                }
                else
                {
                    Debug.Log($"no sprite at inedx {cellData.CharIndex - 1}, found in {SpriteCollection.name}");
                } 

                // Do last step
                instance.OnInputDown += OnCellInputDown;
                instance.OnInputReleased += OnCellInputReleased;
                instance.OnInputEnter += OnCellInputEnter;
                instance.transform.name = $"cell ({cellData.Owner}) ({cellData.Coordinate.X} {cellData.Coordinate.Y}) ({cellData.CharIndex})";
            }
        }

        /// <summary>
        /// Most recently selected cell of the current drag. It is null between drags, which is how
        /// SetCurrent tells the first cell from later ones.
        /// </summary>
        private WordStacksGridCell Current { get; set; }

        /// <summary>
        /// Cells chosen during the current drag, in order of selection. The getter replaces a null
        /// backing field with an empty list.
        /// </summary>
        private List<WordStacksGridCell> CurrentWordLookup
        {
            get
            {
                if (m_CurrentWordLookup == null)
                {
                    m_CurrentWordLookup = new List<WordStacksGridCell>();
                }

                return m_CurrentWordLookup;
            }
            set
            {
                m_CurrentWordLookup = value;
            }
        }

        /// <summary>
        /// Broadcast from a cell when input goes down on it.
        /// </summary>
        /// <param name="cell"></param>
        private void OnCellInputDown(WordStacksGridCell cell)
        {
            SetCurrent(cell);
        }

        /// <summary>
        /// Cells raise this only while their Potential flag is set, so a drag can extend only onto
        /// cells that SetCurrent marked.
        /// </summary>
        private void OnCellInputEnter(WordStacksGridCell cell)
        {
            SetCurrent(cell);
        }

        private void SetCurrent(WordStacksGridCell cell)
        {
            // For the first cell of a drag, every cell returned by BidrectionalNeighbors becomes
            // potential, so the drag may continue towards any of them.
            if (Current == null)
            {
                var neighbors = BidrectionalNeighbors(cell);

                foreach (var item in neighbors)
                {
                    item.Potential = true;
                }
            }
            else
            {
                // For later cells, potential is cleared from the previous cell's neighbours,
                // except cells already selected. Then only the next cell along the drag direction
                // is marked.
                var neighbors = BidrectionalNeighbors(Current);

                foreach (var item in neighbors)
                {
                    if (item.Selected)
                    {
                        continue;
                    }

                    item.Potential = false;
                    item.RenderUnselected();
                }

                // The direction is the sign of the step from Current to the new cell. For example,
                // Current at (2,3) and a new cell at (3,4) give dx = -1 and dy = -1, so direction
                // becomes (1,1) and the cell at (4,5) is fetched.
                var direction = WordStacksGridCoordinate2D.None;

                var dy = Current.Coordinate.Y - cell.Coordinate.Y;
                var dx = Current.Coordinate.X - cell.Coordinate.X;

                if (dx > 0)
                {
                    direction.X = -1;
                }
                if (dx < 0)
                {
                    direction.X = 1;
                }
                if (dy > 0)
                {
                    direction.Y = -1;
                }
                if (dy < 0)
                {
                    direction.Y = 1;
                }

                // The fetch fails at the grid edge or over a gap. In that case no cell becomes
                // potential and the drag cannot go further in that direction.
                if (GridLookup.TryFetch(cell.Coordinate + direction, out var newPotential))
                {
                    newPotential.Potential = true;
                }
            }

            // Current is replaced only after the branch above has read the previous value.
            Current = cell;
            Current.RenderSelected();

            CurrentWordLookup.Add(Current);
        }

        /// <summary>
        /// The selection is broadcast before anything is reset, so handlers see the full list.
        /// Afterwards every cell loses its potential flag and selected look, and the drag state is
        /// cleared.
        /// </summary>
        private void OnCellInputReleased(WordStacksGridCell cell)
        {
            BroadcastWordStacksGridEvent(OnWordCellsSelected, CurrentWordLookup);

            foreach (var item in GridLookup.FetchAll())
            {
                item.Potential = false;
                item.RenderUnselected();
            }
            Current = null;
            CurrentWordLookup.Clear();
        }

        /// <summary>
        /// Indexes CurrentWordLookup[0], so it needs a non-empty selection. One case is a call from
        /// an OnWordCellsSelected handler, which runs before the release clears the list.
        /// </summary>
        public void UpdateGrid(WordStacksGridCoordinate2D direction)
        {
            var horizontal = true;
            var diff = 1;
            var offDir = WordStacksGridCoordinate2D.Left;

            if (CurrentWordLookup[0].Coordinate.X > (CellsHorizontal - 1) / 2)
            {
                offDir = WordStacksGridCoordinate2D.Right;
            }

            // diff is how far cells above the word drop: 1 when direction.X is non-zero, otherwise
            // the word's length. For example, a three-letter word with direction.X of 0 drops the
            // cells above it by 3.
            if (direction.X == 0)
            {
                diff = CurrentWordLookup.Count;
            }

            // Order ascending
            CurrentWordLookup = CurrentWordLookup.OrderBy(x => x.Coordinate.X).ToList();

            if (horizontal)
            {
                var hStart = CurrentWordLookup[0].Coordinate.X;

                // For each column the word spans, every cell above the first entry's row moves
                // down by diff.
                for (int i = hStart; i <= CurrentWordLookup[CurrentWordLookup.Count - 1].Coordinate.X; ++i)
                {
                    // Up start entry
                    for (int j = CurrentWordLookup[0].Coordinate.Y + 1; j < CellsVertical; ++j)
                    {
                        if (GridLookup.TryFetch(i, j, out var cell))
                        {
                            MoveCell(cell, new WordStacksGridCoordinate2D(i, j - diff));
                        }
                    }
                }
            }

            // Is there an entry in the last row (which would be the first row)
            for (int i = 0; i < CellsHorizontal; ++i)
            {
                if (GridLookup.TryFetch(i, 0) == false)
                {
                    continue;
                }

                // Example: with 6 columns and i = 4, relLeft = clamp(2, 0, 3) = 2 and relRight =
                // clamp(3, 0, 3) = 3. Since relLeft is smaller, only a left shift can happen, and
                // only if the cell to the left is missing.
                var relLeft = Mathf.Clamp(Mathf.Abs(i - CellsHorizontal), 0, CellsHorizontal / 2);
                var relRight = Mathf.Clamp(Mathf.Abs(1 - i), 0, CellsHorizontal / 2);

                // Only the out values matter here. left and right are compared with null below to
                // find a gap beside this bottom-row cell.
                if (GridLookup.TryFetch(i - 1, 0, out var left))
                {

                }

                if (GridLookup.TryFetch(i + 1, 0, out var right))
                {

                }

                // My right fella is missing and closer to right
                if (relRight < relLeft && right == null)
                {
                    ShiftRight(i);
                }

                // My left fella is missing 
                if (relLeft < relRight && left == null)
                {
                    ShiftLeft(i);
                }
            }
        }

        /// <summary>
        /// Counts the empty bottom-row columns left of start, stopping at the first occupied column
        /// or below the middle column. It then moves every cell in column start and beyond left by
        /// that count. Example: with 8 columns, start 6 and empty columns 5 and 4, the count stops
        /// at i = 3 with diff = 2.
        /// </summary>
        private void ShiftLeft(int start)
        {
            var diff = 0;

            // Which one to we use if this is the biggest move
            for (int i = start - 1; i > 0; i--)
            {
                if (i < CellsHorizontal / 2)
                {
                    break;
                }

                if (GridLookup.TryFetch(i, 0))
                {
                    break;
                }

                diff = Mathf.Abs(i - start);
            }

            for (int i = start; i <= CellsHorizontal; i++)
            {
                for (int j = 0; j < CellsVertical; j++)
                {
                    if (GridLookup.TryFetch(i, j, out var cell))
                    {
                        MoveCell(cell, new WordStacksGridCoordinate2D(i - diff, j));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of ShiftLeft: counts empty bottom-row columns right of start, up to the middle
        /// column. Example: with 8 columns, start 1 and empty columns 2 and 3, diff = 2, so columns
        /// 1 and 0 move right by 2, rightmost first.
        /// </summary>
        private void ShiftRight(int start)
        {
            var diff = 0;

            // Which one to we use if this is the biggest move
            for (int i = start + 1; i < CellsHorizontal; i++)
            {
                if (i >= CellsHorizontal / 2)
                {
                    break;
                }

                if (GridLookup.TryFetch(i, 0))
                {
                    break;
                }

                diff = Mathf.Abs(i - start);
            }

            for (int i = start; i >= 0; i--)
            {
                for (int j = 0; j < CellsVertical; j++)
                {
                    if (GridLookup.TryFetch(i, j, out var cell))
                    {
                        MoveCell(cell, new WordStacksGridCoordinate2D(i + diff, j));
                    }
                }
            }
        }

        /// <summary>
        /// Removing the cell from its old slot before storing it at the new one keeps it from being
        /// held under two coordinates. The transform then tweens to the new world position over
        /// 0.15 s.
        /// </summary>
        public void MoveCell(WordStacksGridCell cell, WordStacksGridCoordinate2D coord)
        {
            GridLookup.RemoveCell(cell);
            GridLookup[coord] = cell;
            cell.OnCellPlaced(this, coord);
            cell.transform.DOMove(PositionAt(coord), 0.15f);
        }

        /// <summary>
        /// Draws the target area, a cyan marker on each occupied coordinate and a red one on each
        /// empty coordinate. It also draws a line from each cell's logical slot to its transform,
        /// which shows cells still mid-tween.
        /// </summary>
        protected override void OnDrawGizmos()
        {
            base.OnDrawGizmos();

            Gizmos.DrawWireCube(transform.position, new Vector2(m_TargetWidth, m_TargetHeight));

            if (GridLookup == null)
            {
                return;
            }

            for (int i = 0; i < CellsHorizontal; i++)
            {
                for (int j = 0; j < CellsVertical; j++)
                {
                    if (GridLookup.TryFetch(new WordStacksGridCoordinate2D(i, j), out var cell))
                    {
                        Gizmos.color = new Color(0, 1, 1, 0.3f);
                    }
                    else
                    {
                        Gizmos.color = new Color(1, 0, 0, 0.3f);
                    }

                    Gizmos.DrawCube(PositionAt(i, j), Vector3.one * CellSize / 2);
                }
            }

            var lookup = GridLookup.FetchAll();

            foreach (var item in lookup)
            {
                Gizmos.DrawLine(PositionAt(item.Coordinate), item.transform.position);
            }
        }

        private void BroadcastWordStacksGridEvent(WordStacksGridEvent evnt)
        {
            evnt?.Invoke(this);
        }

        /// <summary>
        /// The null-conditional invoke means a broadcast with no subscribers does nothing.
        /// </summary>
        private void BroadcastWordStacksGridEvent<T>(WordStacksGridEvent<T> evnt, T value)
        {
            evnt?.Invoke(this, value);
        }
    }
}
