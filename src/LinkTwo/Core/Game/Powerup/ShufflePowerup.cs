/*
 * Empties the grid's pair list and satisfied count, then re-runs Init on every remaining tile with
 * the grid's sprites, and raises completion at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace LinkTwo.Core.Game
{
    /// <summary>
    /// Hands the remaining tiles new pictures, again in pairs.
    /// </summary>
    public class ShufflePowerup : LinkTwoPowerup
    {
        public override void Perform()
        {
            var grid = Game.Grid;
            List<LinkTwoCellGame> tiles = grid.GridLookup.Values.OfType<LinkTwoCellGame>().ToList();
            // Reset before the Init loop; each Init is given tiles.Count, the number of tiles
            // still on the board.
            grid.PairList.Clear();
            grid.PairsSatisfied = 0;
            foreach (var tile in tiles)
            {
                tile.Init(grid.Sprites, grid, tiles.Count);
            }

            OnComplete();
        }
    }
}
