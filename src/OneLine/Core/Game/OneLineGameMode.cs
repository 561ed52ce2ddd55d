/*
 * Base for the game modes the controller spawns and notifies on load and unload.
 */
using UnityEngine;

namespace OneLine.Core.Game
{
	public abstract class OneLineGameMode : MonoBehaviour
	{
		public abstract void OnGameModeLoaded(OneLineGameModeController controller);	

		public abstract void OnGameModeUnloaded();
	}
}
