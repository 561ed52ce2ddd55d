/*
 * A traversable cell that handles clicks like the base cell; during gravity, falling tiles pass
 * over it.
 */
using LinkTwo.Core.Logic.Grid;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LinkTwo.Core.Game
{
    public class LinkTwoCellStatic : LinkTwoCell
    {
        public LinkTwoCellStatic() { }

        public override string CellNameFormat { get { return "cell ({0}, {1}) (static)"; } }
        public override bool Traversable { get { return true; } }
    }
}
