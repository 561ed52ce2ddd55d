/*
 * Creates game modes by looking up a prefab by the concrete type asked for, then instantiating it
 * under this transform and announcing the load to it; unloading announces the unload, then
 * destroys the object. The type-to-prefab lookup is built in Awake, or on the first Create if that
 * runs before Awake. Instance is found with FindObjectOfType once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WordStacks.Core.Game
{
    /// <summary>
    /// Creates game modes from m_GameModePrefabs, one prefab per concrete type, as children of this
    /// transform, and unloads them.
    /// </summary>
    public class WordStacksGameModeController : MonoBehaviour
    {
        private static WordStacksGameModeController m_Instance;

        [SerializeField]
        private WordStacksGameMode[] m_GameModePrefabs;

        private Dictionary<Type, WordStacksGameMode> GameModePrefabLookup { get; set; }

        public static WordStacksGameModeController Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<WordStacksGameModeController>();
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
            // Keys are each prefab component's runtime type, so Create<T> finds only a prefab
            // whose component is exactly T; two prefabs of one type make ToDictionary throw.
            GameModePrefabLookup = m_GameModePrefabs.ToDictionary(x => x.GetType(), x => x);
        }

        public WordStacksGameModeMain CreateGameMode()
        {
            return Create<WordStacksGameModeMain>();
        }

        public void UnloadGameMode(WordStacksGameMode game)
        {
            // The mode is told first, while its object still exists; Destroy itself takes effect
            // at the end of the frame.
            game.OnGameModeUnloaded();
            Destroy(game.gameObject);
        }

        private T Create<T>() where T : WordStacksGameMode
        {
            if (GameModePrefabLookup == null)
            {
                PopulateGameModePrefabLookup();
            }

            Type gameModeType = typeof(T);
            if (!GameModePrefabLookup.ContainsKey(gameModeType))
            {
                Debug.LogError($"{name} WordStacksGameModeController does not contain a game mode prefab for type {gameModeType} make sure you've assigned it to m_GameModePrefabs");
                // Callers get null here, so CreateGameMode returns null when no
                // WordStacksGameModeMain prefab is assigned.
                return null;
            }

            var prefab = GameModePrefabLookup[gameModeType];
            var gameModeInstance = Instantiate(prefab.gameObject, Vector3.zero, Quaternion.identity, transform).GetComponent<T>();
            // Drops the "(Clone)" suffix Unity adds to instantiated names.
            gameModeInstance.transform.name = prefab.name;
            gameModeInstance.gameObject.SetActive(true);
            // The instance is active before this call, so its own Awake and OnEnable have already
            // run.
            gameModeInstance.OnGameModeLoaded(this);

            return gameModeInstance;
        }
    }
}
