using UnityEngine;

namespace LinkTwo.Core.Data
{
    public static class LinkTwoProgression
    {
        public static TextAsset CurrentLevel { get; private set; }

        public static int CurrentLevelIndex { get; private set; }

        public static TextAsset[] Levels { get; private set; }

        /// <summary>
        /// Indices at or beyond the level count are rejected, leaving the current level unchanged.
        /// </summary>
        public static void SetCurrentLevel(int levelIndex)
        {
            if (levelIndex >= Levels.Length)
            {
                Debug.Log(string.Format("level {0} isn't available", levelIndex));
                return;
            }

            PlayerPrefs.SetInt("LT_SDATA_LEVEL", levelIndex);
            CurrentLevelIndex = levelIndex;
            CurrentLevel = Levels[levelIndex];
        }

        /// <summary>
        /// Levels come from a Resources folder in the order LoadAll returns them; the saved level
        /// becomes the current one.
        /// </summary>
        public static void Load()
        {
            Levels = Resources.LoadAll<TextAsset>("LinkTwo_Levels");

            SetCurrentLevel(PlayerPrefs.GetInt("LT_SDATA_LEVEL", 0));
        }
    }
}
