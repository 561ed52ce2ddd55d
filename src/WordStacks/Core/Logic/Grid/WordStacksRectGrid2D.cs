/*
 * Generic rectangular grid component. Subclasses supply the width, height and cell size, and the
 * grid lays out cells of type T around its transform, anchored by two pivot fractions. Awake runs
 * Init, which builds the coordinate lookup. Instantiate then places prefab copies, modifications
 * move them, and the neighbour queries read the lookup. PositionAt maps grid coordinates to world
 * space for placement, moves and gizmos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace WordStacks.Core.Logic.Grid
{
    public abstract class WordStacksRectGrid2D<T> : MonoBehaviour where T : WordStacksRectGrid2DCell
    {
        public WordStacksRectGrid2DLookup<T> GridLookup
        {
            get;
            protected set;
        }

        /// <summary>
        /// Instantiate refuses to run until Init sets this flag.
        /// </summary>
        protected bool InitializationComplete
        {
            get;
            set;
        }

        [SerializeField]
        [Range(0, 1)]
        private float m_PivotHorizontal = 0.5f;

        [SerializeField]
        [Range(0, 1)]
        private float m_PivotVertical = 0.5f;
        
        /// <summary>
        /// Init reads these during Awake, so subclasses must have the values ready by then.
        /// </summary>
        public abstract int CellsHorizontal { get; protected set; }

        public abstract int CellsVertical { get; protected set; }
        
        public abstract float CellSize { get; protected set; }

        [Header("- DEBUG")]
        [SerializeField]
        protected bool m_RenderGridOutline = true;

        [SerializeField]
        protected Color m_GridOutlineColor = Color.white;
     
        protected virtual void Awake()
        {
            Init();
        }

        public virtual void Init()
        {
            GridLookup = new WordStacksRectGrid2DLookup<T>();

            for (int x = 0; x < CellsHorizontal; x++)
            {
                for (int y = 0; y < CellsVertical; y++)
                {
                    // Every coordinate in range is registered with a null cell, so the lookup's
                    // key set covers the whole grid before any cell is placed.
                    GridLookup.AddCell(null, new WordStacksGridCoordinate2D(x, y));
                }
            }

            InitializationComplete = true;
        }
        
        public virtual T Instantiate(T prefab, WordStacksGridCoordinate2D coordinate)
        {
            if (!InitializationComplete)
            {
                throw new Exception("grid is not been initialized, make sure to call Init before grid use");
            }

            return Instantiate(prefab, coordinate.X, coordinate.Y);
        }
        
        public virtual T Instantiate(T prefab, int x, int y)
        {
            if (!InitializationComplete)
            {
                throw new Exception("grid is not been initialized, make sure to call Init before grid use");
            }

            // Throws if the lookup already returns a cell here, so one coordinate can't hold two
            // instances.
            if (GridLookup.TryFetch(x, y, out _))
            {
                throw new Exception($"grid already contains a cell at GridCoordinate ({x}, {y})");
            }

            // This four-argument call resolves to UnityEngine.Object.Instantiate, not to this
            // class's overloads. The clone becomes a child of the grid and is positioned right
            // after.
            T instance = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform);
            instance.transform.name = string.Format(prefab.CellNameFormat, x, y);
            instance.transform.position = PositionAt(x, y);
            instance.transform.localScale = Vector3.one * CellSize;
            // The cell learns its coordinate and grid before it is added to the lookup.
            instance.OnCellPlaced(this, new WordStacksGridCoordinate2D(x, y));
            GridLookup.AddCell(instance, new WordStacksGridCoordinate2D(x, y));
            return instance;
        }

        public virtual void ApplyModification<U>(U modification) where U : WordStacksRectGrid2DModification<T>
        {
            // The generic constraint lets struct modifications be passed without boxing.
            modification.Apply(this);
        }

        public virtual Vector3 PositionAt(int x, int y)
        {
            // The offsets are added to the pivot, which is the centre of cell (0,0), so each
            // coordinate maps to its cell's centre.
            float cellOffestX = x * CellSize;
            float cellOffsetY = y * CellSize;
            return Pivot() + new Vector3(cellOffestX, cellOffsetY);
        }
        
        public virtual Vector3 PositionAt(WordStacksGridCoordinate2D coordinate)
        {
            return PositionAt(coordinate.X,  coordinate.Y);
        }
        
        public HashSet<T> BidrectionalNeighbors(WordStacksGridCoordinate2D coodinate)
        {
            // A missing cell is only logged, and the overload below then returns an empty set for
            // it.
            if (GridLookup.Fetch(coodinate) == null)
            {
                Debug.Log("no cell?");
            }
            return BidrectionalNeighbors(GridLookup.Fetch(coodinate));
        }

        public HashSet<T> BidrectionalNeighbors(T cell)
        {
            HashSet<T> neighboors = new HashSet<T>();
   
            // A null cell yields an empty set rather than an exception.
            if (cell == null)
            {
                Debug.Log("cell is null .. ");
                return neighboors;
            }

            // Only the four orthogonal neighbours inside the bounds are checked, so a corner cell
            // can get at most two. The cell's own Coordinate field is used, not its lookup
            // position.
            if (cell.Coordinate.X + 1 < CellsHorizontal) // right
            {
                if (GridLookup.TryFetch(new WordStacksGridCoordinate2D(cell.Coordinate.X + 1, cell.Coordinate.Y), out T n))
                {
                    neighboors.Add(n);
                }
            }
            
            if (cell.Coordinate.X - 1 >= 0) // left
            {
                if (GridLookup.TryFetch(new WordStacksGridCoordinate2D(cell.Coordinate.X - 1, cell.Coordinate.Y), out T n))
                {
                    neighboors.Add(n);
                }
            }
            
            if (cell.Coordinate.Y + 1 < CellsVertical) // top
            {
                if (GridLookup.TryFetch(new WordStacksGridCoordinate2D(cell.Coordinate.X, cell.Coordinate.Y + 1), out T n))
                {
                    neighboors.Add(n);
                }
            }
            
            if (cell.Coordinate.Y - 1 >= 0) // bottom
            {
                if (GridLookup.TryFetch(new WordStacksGridCoordinate2D(cell.Coordinate.X, cell.Coordinate.Y - 1), out T n))
                {
                    neighboors.Add(n);
                }
            }

            return neighboors;
        }

        /// <summary>
        /// Returns correct grid position
        /// </summary>
        private Vector3 Pivot()
        {
            // For example, CellSize 1 on a 4x6 grid with both pivots at 0.5 and the transform at
            // the origin gives (2 - 0.5, 3 - 0.5), so the pivot is (-1.5, -2.5) and the grid is
            // centred. With pivots at 0, the pivot is (0.5, 0.5) and the grid's bottom-left corner
            // sits on the transform.
            float cellSize = CellSize / 2;
            float paddingY = CellSize * CellsVertical * m_PivotVertical;
            float paddingX = CellSize * CellsHorizontal * m_PivotHorizontal;
            return transform.position - new Vector3(paddingX - cellSize, paddingY - cellSize);
        }

        protected virtual void OnDrawGizmos()
        {
            // Draws a wire square for every coordinate, whether or not it holds a cell, so the
            // layout shows in the scene view.
            if (!m_RenderGridOutline) return;
            Gizmos.color = m_GridOutlineColor;
            for (int i = 0; i < CellsHorizontal; i++)
            {
                for (int j = 0; j < CellsVertical; j++)
                {
                    Gizmos.DrawWireCube(PositionAt(i, j), Vector2.one * CellSize);
                }
            }
        }
    }
}
