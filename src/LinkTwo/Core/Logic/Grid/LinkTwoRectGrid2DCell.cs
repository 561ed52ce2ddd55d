using UnityEngine;

namespace LinkTwo.Core.Logic.Grid
{
    public class LinkTwoRectGrid2DCell : MonoBehaviour
    {
        public LinkTwoRectGrid2DCell() { }

        public virtual string CellNameFormat { get { return "cell ({0}, {1})"; } }
        public LinkTwoGridCoordinate2D Coordinate { get; private set; }
        /// <summary>
        /// The cast yields null unless the grid's type argument is exactly LinkTwoRectGrid2DCell.
        /// </summary>
        protected LinkTwoRectGrid2D<LinkTwoRectGrid2DCell> Grid { get; set; }

        public virtual void OnCellPlaced<T>(LinkTwoRectGrid2D<T> grid, LinkTwoGridCoordinate2D coordinate) where T : LinkTwoRectGrid2DCell
        {
            Coordinate = coordinate;
            Grid = grid as LinkTwoRectGrid2D<LinkTwoRectGrid2DCell>;
        }
    }
}
