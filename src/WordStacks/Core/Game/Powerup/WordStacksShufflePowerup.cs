/*
 * Keeps the game mode from Init and, when performed, rebuilds the grid from an array of the words
 * still left in Game.Words.
 */
using System.Linq;
using UnityEngine;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;
using Random = UnityEngine.Random;

namespace WordStacks.Core.Game.Powerup
{
    public class WordStacksShufflePowerup : WordStacksPowerup
    {
        private WordStacksGameModeMain Game { get; set; }

        public override void Init(WordStacksGameModeMain game)
        {
            Game = game;
        }

        public override void Perform()
        {
            Game.Grid.RefenerateGrid(Game.Words.ToArray());
        }
    }
}
