/*
 * Generic rectangular grid component. It lays cells out in world space around its own transform,
 * keeps them in a coordinate lookup, and finds the orthogonal neighbours of a cell. Init, which
 * Awake calls, must run before Instantiate; Instantiate spawns a prefab copy under the grid,
 * positions and scales it, tells it where it was placed and records it. Modifications go through
 * ApplyModification, and an optional editor gizmo outlines each slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LinkTwo.Core.Logic.Grid
{
    public class LinkTwoRectGrid2D<T> : MonoBehaviour where T : LinkTwoRectGrid2DCell
    {
        [SerializeField] protected int m_CellsHorizontal = 5;
        [SerializeField] protected int m_CellsVertical = 5;
        [SerializeField] protected float m_CellSize = 1.0f;
        /// <summary>
        /// These are the fractions of the grid's width and height at which the transform sits; 0.5
        /// on both centres the grid on it.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)] private float m_PivotHorizontal = 0.5f;
        [SerializeField, Range(0.0f, 1.0f)] private float m_PivotVertical = 0.5f;

        [Header("- DEBUG"), SerializeField] protected bool m_RenderGridOutline = true;

        [SerializeField] protected Color m_GridOutlineColor = Color.white;

        public virtual int CellsHorizontal { get { return m_CellsHorizontal; } }
        public virtual int CellsVertical { get { return m_CellsVertical; } }
        public float CellSize { get { return m_CellSize; } }
        public LinkTwoRectGrid2DLookup<T> GridLookup { get; private set; }
        protected bool InitializationComplete { get; set; }

        protected virtual void Awake()
        {
            Init();
        }

        public void Init()
        {
            // Every slot starts as null, so the lookup's bounds already span the whole grid and
            // Instantiate can fill any slot. Calling Init again replaces the lookup.
            GridLookup = new LinkTwoRectGrid2DLookup<T>();

            for (int x = 0; x < CellsHorizontal; x++)
            {
                for (int y = 0; y < CellsVertical; y++)
                {
                    GridLookup.AddCell(null, new LinkTwoGridCoordinate2D(x, y));
                }
            }

            InitializationComplete = true;
        }

        public virtual T Instantiate(T prefab, LinkTwoGridCoordinate2D coordinate)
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

            T existing;
            // TryFetch reports false for a slot holding null, so only an occupied slot throws.
            bool success = GridLookup.TryFetch(x, y, out existing);
            if (success)
            {
                throw new Exception(string.Format("grid already contains a cell at GridCoordinate ({0}, {1})", x, y));
            }

            // With four arguments the call resolves to UnityEngine.Object.Instantiate, not to the
            // overloads here, and creates the copy as a child of this grid.
            T cell = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform);
            // The name comes from the prefab's format; a game tile at (2, 3) gets "cell (2, 3)
            // (game)".
            cell.name = string.Format(prefab.CellNameFormat, x, y);
            cell.transform.position = PositionAt(x, y);
            cell.transform.localScale = Vector3.one * CellSize;
            // OnCellPlaced stores the coordinate on the cell before the cell is recorded in the
            // lookup.
            cell.OnCellPlaced(this, new LinkTwoGridCoordinate2D(x, y));

            GridLookup.AddCell(cell, new LinkTwoGridCoordinate2D(x, y));

            return cell;
        }

        public virtual void ApplyModification<U>(U modification) where U : LinkTwoRectGrid2DModification<T>
        {
            modification.Apply(this);
        }

        public virtual Vector3 PositionAt(int x, int y)
        {
            float cx = x * CellSize;
            float cy = y * CellSize;
            // Slot (x, y) lies x and y cell sizes away from Pivot, which is the centre of slot (0,
            // 0).
            return Pivot() + new Vector3(cx, cy);
        }

        public virtual Vector3 PositionAt(LinkTwoGridCoordinate2D coordinate)
        {
            return PositionAt(coordinate.X, coordinate.Y);
        }
        
        public HashSet<T> BidrectionalNeighbors(LinkTwoGridCoordinate2D coodinate)
        {
            // An empty slot is logged but still passed on, and the cell overload then returns an
            // empty set.
            if(GridLookup.Fetch(coodinate) == null)
            {
                Debug.Log("no cell?");
            }

            return BidrectionalNeighbors(GridLookup.Fetch(coodinate));
        }

        public HashSet<T> BidrectionalNeighbors(T cell)
        {
            var result = new HashSet<T>();
            if(cell == null)
            {
                Debug.Log("cell is null .. ");
                return result;
            }
            
            // Every in-bounds neighbour slot is added even if it holds null; the set keeps
            // duplicate nulls as one entry.
            if (cell.Coordinate.X + 1 < CellsHorizontal) { result.Add(GridLookup.Fetch(new LinkTwoGridCoordinate2D(cell.Coordinate.X + 1, cell.Coordinate.Y))); }
            if (cell.Coordinate.X - 1 >= 0) { result.Add(GridLookup.Fetch(new LinkTwoGridCoordinate2D(cell.Coordinate.X - 1, cell.Coordinate.Y))); }

            if (cell.Coordinate.Y + 1 < CellsVertical) { result.Add(GridLookup.Fetch(new LinkTwoGridCoordinate2D(cell.Coordinate.X, cell.Coordinate.Y + 1))); }
            if (cell.Coordinate.Y - 1 >= 0) { result.Add(GridLookup.Fetch(new LinkTwoGridCoordinate2D(cell.Coordinate.X, cell.Coordinate.Y - 1))); }

            return result;
        }

        private Vector3 Pivot()
        {
            // Returns the centre of slot (0, 0). For a 5×5 grid of size 1 with both pivots at 0.5,
            // cx and cy are 2.5. Subtracting (2.0, 2.0) puts slot (0, 0) at the transform minus
            // (2, 2) and slot (4, 4) at the transform plus (2, 2).
            float scale = CellSize / 2.0f;

            float cy = CellSize * CellsVertical * m_PivotVertical;
            float cx = CellSize * CellsHorizontal * m_PivotHorizontal;

            return transform.position - new Vector3(cx - scale, cy - scale);
        }

        protected virtual void OnDrawGizmos()
        {
            if (m_RenderGridOutline)
            {
                Gizmos.color = m_GridOutlineColor;

                // This uses only the size settings, not the lookup, so it draws without Init.
                for (int x = 0; x < CellsHorizontal; x++)
                {
                    for (int y = 0; y < CellsVertical; y++)
                    {
                        Gizmos.DrawWireCube(PositionAt(x, y), Vector2.one * CellSize);
                    }
                }
            }
        }
    }
}
