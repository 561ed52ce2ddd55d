/*
 * Holds the level assets and the parsed current level. Load must run before SetCurrentLevel, since
 * Levels stays null until then.
 */
using UnityEngine;

namespace WordStacks.Data
{
    /// <summary>
    /// The level list from Resources "Levels" and the level the player is on, kept in PlayerPrefs.
    /// </summary>
    public static class WordStacksProgression
    {
        public static WordStacksLevelData CurrentLevel { get; private set; }

        public static int CurrentLevelIndex { get; private set; }

        public static TextAsset[] Levels { get; private set; }

        public static void SetCurrentLevel(int levelIndex)
        {
            // An index at or past the end only logs, keeping the previous level and saved index;
            // at first Load, a saved index past the list leaves CurrentLevel null.
            if (levelIndex >= Levels.Length)
            {
                Debug.Log(string.Format("level {0} isn't available", levelIndex));
                return;
            }

            // The index is stored before the level text is parsed.
            PlayerPrefs.SetInt("WS_SDATA_LEVEL", levelIndex);
            CurrentLevelIndex = levelIndex;
            CurrentLevel = JsonUtility.FromJson<WordStacksLevelData>(Levels[levelIndex].text);
        }

        public static void Load()
        {
            Levels = Resources.LoadAll<TextAsset>("Levels");

            SetCurrentLevel(PlayerPrefs.GetInt("WS_SDATA_LEVEL", 0));
        }
    }
}
