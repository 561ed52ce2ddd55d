/*
 * A static cell that changes only the name format the grid uses when it creates one.
 */
using LinkTwo.Core.Logic.Grid;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LinkTwo.Core.Game
{
    public class LinkTwoCellExterior : LinkTwoCellStatic
    {
        public LinkTwoCellExterior() { }

        public override string CellNameFormat { get { return "cell ({0}, {1}) (exterior)"; } }
    }
}
