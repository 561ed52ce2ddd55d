/*
 * Picks a random remaining word at Init and, when performed, reveals that word's first character
 * in the game view's progress window instead of on the grid.
 */
using UnityEngine;
using WordStacks.Core.UI;
using WordStacks.Data;

namespace WordStacks.Core.Game.Powerup
{
    public class WordStacksTipPowerup : WordStacksPowerup
    {
        private WordStacksGameViewProgressWindow ProgressWindow { get; set; }

        private WordStacksIntString WordToReveal { get; set; }

        public override void Init(WordStacksGameModeMain game)
        {
            ProgressWindow = game.GameView.ProgressWindow;
            WordToReveal = game.Words[Random.Range(0, game.Words.Count)];
        }

        public override void Perform()
        {
            ProgressWindow.RevealChar(WordToReveal, WordToReveal[0]);
        }
    }
}
