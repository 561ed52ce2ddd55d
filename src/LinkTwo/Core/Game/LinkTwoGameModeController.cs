using System;
using System.Linq;
using LinkTwo.Core.Data;
using LinkTwo.Core.UI;
using UnityEngine;

namespace LinkTwo.Core.Game
{
    /// <summary>
    /// Builds a game mode from a level's text, choosing the mode prefab the level names, and tears
    /// it down again.
    /// </summary>
    public class LinkTwoGameModeController : MonoBehaviour
    {
        private static LinkTwoGameModeController m_Instance;

        [SerializeField] private LinkTwoUIViewController m_ViewControllerGame;

        [SerializeField] private LinkTwoGameMode[] m_GameModePrefabs;

        public LinkTwoUIViewController ViewConrollerGame { get { return m_ViewControllerGame; } }

        public static LinkTwoGameModeController Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<LinkTwoGameModeController>();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// A level of mode "gravity" gets the gravity mode; any other the main mode.
        /// </summary>
        public LinkTwoGameMode Create(string levelText)
        {
            var input = LinkTwoLevelInput.Parse(levelText);
            Type modeType = input.Mode == "gravity" ? typeof(LinkTwoGameModeGravity) : typeof(LinkTwoGameModeMain);
            var prefab = m_GameModePrefabs.First(x => x.GetType() == modeType);

            var mode = Instantiate(prefab.gameObject, Vector3.zero, Quaternion.identity).GetComponent<LinkTwoGameMode>();
            mode.name = prefab.name;
            mode.transform.SetParent(transform);
            mode.gameObject.SetActive(true);

            mode.OnGameModeLoaded(this);
            mode.GenerateLevelFromLevelInput(input);
            return mode;
        }

        public void Unload(LinkTwoGameMode game)
        {
            game.OnGameModeUnloaded();
            Destroy(game.gameObject);
        }
    }
}
