/*
 * A traversable board cell that overrides the click to do nothing, so clicking it never reaches
 * the game mode's OnCellSelected handler.
 */
using LinkTwo.Core.Logic.Grid;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LinkTwo.Core.Game
{
    public class LinkTwoCellEmpty : LinkTwoCell
    {
        public LinkTwoCellEmpty() { }

        public override string CellNameFormat { get { return "cell ({0}, {1}) (empty)"; } }
        public override bool Traversable { get { return true; } }

        public override void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
