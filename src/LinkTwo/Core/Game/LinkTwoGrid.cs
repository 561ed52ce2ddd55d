using System.Collections.Generic;
using LinkTwo.Core.Data;
using LinkTwo.Core.Logic.Grid;
using UnityEngine;

namespace LinkTwo.Core.Game
{
    /// <summary>
    /// The board. Every slot always holds a cell: removing a tile leaves an empty cell in its
    /// place.
    /// </summary>
    public class LinkTwoGrid : LinkTwoRectGrid2D<LinkTwoCell>
    {
        [SerializeField] private LinkTwoCell m_CellEmptyPrefab;
        [SerializeField] private LinkTwoCell m_CellStaticPrefab;
        [SerializeField] private LinkTwoCell m_CellExteriorPrefab;
        [SerializeField] private LinkTwoCell m_CellGamePrefab;

        /// <summary>
        /// Tiles still waiting for a partner while pictures are handed out.
        /// </summary>
        public List<LinkTwoCell> PairList { get; private set; }
        public int PairsSatisfied { get; set; }
        public LinkTwoSpriteCollection Sprites { get; private set; }

        /// <summary>
        /// Fills a width by height board from the level rows (Grid[y][x]) and gives the tiles their
        /// pictures in pairs.
        /// </summary>
        public List<LinkTwoCell> Generate(LinkTwoSpriteCollection sprites, string[] grid, int width, int height)
        {
            m_CellsHorizontal = width;
            m_CellsVertical = height;
            Init();
            Sprites = sprites;
            PairList = new List<LinkTwoCell>();
            PairsSatisfied = 0;

            var cells = new List<LinkTwoCell>();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    cells.Add(Instantiate(PrefabFor(grid[y][x]), x, y));
                }
            }

            int count = cells.FindAll(x => x is LinkTwoCellGame).Count;
            foreach (var cell in cells)
            {
                cell.Init(sprites, this, count);
            }

            return cells;
        }

        private LinkTwoCell PrefabFor(char code)
        {
            switch (code)
            {
                case LinkTwoLevelInput.CellGame: return m_CellGamePrefab;
                case LinkTwoLevelInput.CellStatic: return m_CellStaticPrefab;
                case LinkTwoLevelInput.CellExterior: return m_CellExteriorPrefab;
                default: return m_CellEmptyPrefab;
            }
        }

        /// <summary>
        /// Hides the cell (it stays readable for whoever still holds it) and puts an empty cell in
        /// its slot.
        /// </summary>
        public void RemoveCell(LinkTwoCell cell)
        {
            GridLookup.RemoveCell(cell);
            cell.gameObject.SetActive(false);
            Instantiate(m_CellEmptyPrefab, cell.Coordinate);
        }

        /// <summary>
        /// Swaps the cell with the one at the destination.
        /// </summary>
        public void MoveCell(LinkTwoCell cell, LinkTwoGridCoordinate2D destination)
        {
            var origin = cell.Coordinate;
            var other = GridLookup.Fetch(destination);
            ApplyModification(new LinkTwoRectGrid2DMoveModification<LinkTwoCell> { Cell = cell, Destination = destination });
            ApplyModification(new LinkTwoRectGrid2DMoveModification<LinkTwoCell> { Cell = other, Destination = origin });
        }
    }
}
