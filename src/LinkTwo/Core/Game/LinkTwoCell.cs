/*
 * Abstract base for the board's cells. It adds an image ID, traversal and visited flags and a
 * partner link to the grid cell, and passes pointer clicks to OnCellSelected so the game mode can
 * react. Subclasses override Traversable, CellNameFormat and Init.
 */
using LinkTwo.Core.Data;
using LinkTwo.Core.Logic.Grid;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LinkTwo.Core.Game
{
    public abstract class LinkTwoCell : LinkTwoRectGrid2DCell, IPointerClickHandler
    {
        public delegate void LinkTwoCellEvent(LinkTwoCell cell);

        public bool PathSource;
        public LinkTwoCellEvent OnCellSelected;

        protected LinkTwoCell() { }

        public override string CellNameFormat { get { return "cell ({0}, {1}) (default)"; } }
        public int ImageID { get; protected set; }

        /// <summary>
        /// By default a path may cross the cell; the game tile overrides this with PathSource.
        /// </summary>
        public virtual bool Traversable { get { return true; } }
        public bool Visited { get; set; }

        public LinkTwoCellGame Partner { get; set; }

        public override void OnCellPlaced<T>(LinkTwoRectGrid2D<T> grid, LinkTwoGridCoordinate2D coordinate)
        {
            base.OnCellPlaced(grid, coordinate);
        }

        public virtual void Init(LinkTwoSpriteCollection sprites, LinkTwoGrid grid, int count) { }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // With no handler attached, a click does nothing.
            if(OnCellSelected != null)
            {
                OnCellSelected(this);
            }
        }
    }
}
