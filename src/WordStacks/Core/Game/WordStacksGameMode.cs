/*
 * Base component for a game mode. A controller loads it and it keeps that controller so it can
 * later ask to be unloaded. It provides no-op load and unload hooks for subclasses and null-safe
 * helpers that raise game mode events with the instance as sender.
 */
using UnityEngine;
using UnityEngine.U2D;
using WordStacks.Core.Logic.Grid;
using WordStacks.Core.UI;
using WordStacks.Data;


namespace WordStacks.Core.Game
{
    public class WordStacksGameMode : MonoBehaviour
    {
        public delegate void WordStacksGameModeEvent(WordStacksGameMode gameInstance);

        public delegate void WordStacksGameModeEvent<T>(WordStacksGameMode gameInstance, T value);

        public WordStacksGameModeController Controller { get; private set; }

        /// <summary>
        /// Overrides must call this base so that Controller is set before they use it.
        /// </summary>
        public virtual void OnGameModeLoaded(WordStacksGameModeController controller)
        {
            Controller = controller;
        }

        public virtual void OnGameModeUnloaded()
        {
        }

        protected void BroadcastWordStacksGameModeEvent(WordStacksGameModeEvent evnt)
        {
            evnt?.Invoke(this);
        }

        protected void BroadcastWordStacksGameModeEvent<T>(WordStacksGameModeEvent<T> evnt, T value)
        {
            evnt?.Invoke(this, value);
        }
    }
}
