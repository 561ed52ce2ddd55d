/*
 * Searches the board for two tiles with the same ImageID that LinkTwoPathfinder can join,
 * highlights both through RenderHinted and raises completion; completion is raised whether or not
 * such a pair exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LinkTwo.Core.Game
{
    /// <summary>
    /// Marks the first pair of tiles with the same picture that the link rule joins.
    /// </summary>
    public class HintPowerup : LinkTwoPowerup
    {
        public override void Perform()
        {
            var tiles = Game.Grid.GridLookup.Values.OfType<LinkTwoCellGame>().ToList();
            for (int i = 0; i < tiles.Count; i++)
            {
                // Starting j at i + 1 tests each unordered pair once, in list order, so the first
                // joinable pair met is the one marked.
                for (int j = i + 1; j < tiles.Count; j++)
                {
                    List<LinkTwoCell> path;
                    // The cheap ImageID comparison runs first, so the pathfinder is only asked
                    // about matching pictures.
                    if (tiles[i].ImageID == tiles[j].ImageID && LinkTwoPathfinder.FindPath(tiles[i], tiles[j], Game.Grid, out path))
                    {
                        tiles[i].RenderHinted(true);
                        tiles[j].RenderHinted(true);
                        OnComplete();
                        return;
                    }
                }
            }

            Debug.Log("no linkable pair left");
            OnComplete();
        }
    }
}
