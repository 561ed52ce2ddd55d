using UnityEngine;

namespace LinkTwo.Core.Logic.Grid
{
    public class LinkTwoRectGrid2DCell : MonoBehaviour
    {
        public LinkTwoRectGrid2DCell() { }

        public virtual string CellNameFormat { get { return "cell ({0}, {1})"; } }
        public LinkTwoGridCoordinate2D Coordinate { get; private set; }
        /// <summary>
        /// The grid the cell was placed in, held as a component since its cell type argument varies.
        /// </summary>
        protected MonoBehaviour Grid { get; set; }

        public virtual void OnCellPlaced<T>(LinkTwoRectGrid2D<T> grid, LinkTwoGridCoordinate2D coordinate) where T : LinkTwoRectGrid2DCell
        {
            Coordinate = coordinate;
            Grid = grid;
        }
    }
}
