using UnityEngine;

namespace WordStacks.Core.Logic.Grid
{
    /// <summary>
    /// Generic cell class for WordStacksRectGrid2D grid. Inherit from this class to craete your own cell class to
    /// be used in the WordStacksRectGrid2D grid.
    /// </summary>
    public class WordStacksRectGrid2DCell : MonoBehaviour
    {
        /// <summary>
        /// The grid the cell was placed in, held as a component since its cell type argument varies.
        /// </summary>
        protected MonoBehaviour Grid
        {
            get;
            set;
        }

        public WordStacksGridCoordinate2D Coordinate;
        
        public virtual string CellNameFormat => "cell ({0}, {1})";
        
        public virtual void OnCellPlaced<T>(WordStacksRectGrid2D<T> grid, WordStacksGridCoordinate2D coordinate) where T : WordStacksRectGrid2DCell
        {
            Coordinate = coordinate;
            Grid = grid;
        }
    }
}
