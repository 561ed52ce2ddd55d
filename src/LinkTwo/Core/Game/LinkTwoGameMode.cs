/*
 * Base for game modes. The controller passed to OnGameModeLoaded is kept for subclasses, each mode
 * must build its level from a LinkTwoLevelInput, and win and lose are reported through public
 * delegate fields that receive the mode itself.
 */
using LinkTwo.Core.Data;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace LinkTwo.Core.Game
{
    public abstract class LinkTwoGameMode : MonoBehaviour
    {
        protected LinkTwoGameModeController Controller { get; set; }

        public virtual void OnGameModeLoaded(LinkTwoGameModeController controller)
        {
            Controller = controller;
        }

        public virtual void OnGameModeUnloaded()
        {
        }

        public abstract void GenerateLevelFromLevelInput(LinkTwoLevelInput input);

        public LinkTwoGameMode.GameModeEvent OnGameModeWin;
        public LinkTwoGameMode.GameModeEvent OnGameModeLose;

        public delegate void GameModeEvent(LinkTwoGameMode game);
    }
}
