/*
 * Prepares a hint by picking a random remaining level word and finding the grid cell where it
 * starts; performing the powerup highlights that cell.
 */
using UnityEngine;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;

namespace WordStacks.Core.Game.Powerup
{
    public class WordStacksHintPowerup : WordStacksPowerup
    {
        private WordStacksGridCell HintedCell { get; set; }

        public override void Init(WordStacksGameModeMain game)
        {
            var words = game.Words;
            var targetWord = words[Random.Range(0, words.Count)];
            foreach (var cell in game.Grid.GridLookup.FetchAll())
            {
                // A cell qualifies only if the chosen word owns it and it holds that word's first
                // character. The scan stops at the first match, so HintedCell stays null when
                // nothing qualifies.
                if (cell.Owner == targetWord && cell.Char == targetWord[0])
                {
                    HintedCell = cell;
                    break;
                }
            }
        }

        public override void Perform()
        {
            if (HintedCell == null)
            {
                Debug.LogError("HintedCell == null");
                return;
            }

            HintedCell.RenderHinted();
        }
    }
}
