/*
 * Spawns game modes from prefabs looked up by their component type. Create clones the matching
 * prefab, parents it under this object, activates it and calls OnGameModeLoaded with this
 * controller before returning it. Unload reverses this by calling OnGameModeUnloaded and
 * destroying the object. The static Instace accessor lets game modes reach the scene's controller
 * without holding a reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OneLine.Core.Data;
using OneLine.Core.Editor;
using OneLine.Core.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OneLine.Core.Game
{
	public class OneLineGameModeController : MonoBehaviour
	{
		private static OneLineGameModeController m_Instance;

		[SerializeField]
		private OneLineGameViewController m_ViewControllerGame;

		[SerializeField]
		private OneLineEditorViewController m_ViewControllerEditor;

		[SerializeField]
		private OneLineGameMode[] m_GameModePrefabs;

		private Dictionary<Type, OneLineGameMode> GameModePrefabLookup { get; set; }

		public OneLineEditorViewController EditorViewController
		{
			get { return m_ViewControllerEditor; }
		}

		public OneLineGameViewController GameViewController
		{
			get { return m_ViewControllerGame; }
		}

		public static OneLineGameModeController Instace
		{
			get
			{
				// The result is cached once found; if no controller exists the lookup repeats on
				// each access.
				if (m_Instance == null)
				{
					m_Instance = FindObjectOfType<OneLineGameModeController>();
				}
				
				return m_Instance;
			}
		}

		private void Awake()
		{
			PopulateGameModePrefabLookup();
		}

		private void PopulateGameModePrefabLookup()
		{
			// Keys are the exact runtime type of each prefab, so Create<T> finds only a prefab
			// whose component is exactly T; two prefabs of one type make ToDictionary throw.
			GameModePrefabLookup = m_GameModePrefabs.ToDictionary(x => x.GetType(), x => x);
		}

		public OneLineEditor CreateEditor()
		{
			return Create<OneLineEditor>();
		}

		public OneLineGameModeMain CreateGameInstance(OneLineLevelData level)
		{
			var game = Create<OneLineGameModeMain>();
			game.GenerateLevel(level);
			return game;
		}

		private T Create<T>() where T : OneLineGameMode
		{
			// Covers Create being called before Awake has built the lookup.
			if (GameModePrefabLookup == null)
			{
				PopulateGameModePrefabLookup();
			}

			Type gameModeType = typeof(T);
			if (!GameModePrefabLookup.ContainsKey(gameModeType))
			{
				Debug.LogError(string.Format("{0} OneLineGameModeController does not contain a game mode prefab for type {1} make sure you've assigned it to m_GameModePrefabs", name, gameModeType));
				return null;
			}

			// GetComponent<T> is needed because the clone is a GameObject, not the component.
			var gameModeInstance = Instantiate(GameModePrefabLookup[gameModeType].gameObject, Vector3.zero, Quaternion.identity).GetComponent<T>();
			gameModeInstance.transform.name = GameModePrefabLookup[gameModeType].name;
			gameModeInstance.transform.SetParent(transform);
			// Activated so a prefab stored inactive still runs on the clone.
			gameModeInstance.gameObject.SetActive(true);

			// Runs before the caller gets the instance, so CreateGameInstance's GenerateLevel sees
			// a mode whose view already exists.
			gameModeInstance.OnGameModeLoaded(this);

			return gameModeInstance.GetComponent<T>();
		}

		public void Unload(OneLineGameMode game)
		{
			game.OnGameModeUnloaded();
			// Unity destroys the object at the end of the frame, not immediately.
			Destroy(game.gameObject);
		}
	}
}
