/*
 * Keeps the current level as static state: Load finds every level text asset under the Resources
 * folder, reads the saved index from PlayerPrefs and parses that level through SetCurrentLevel, so
 * Load must run before SetCurrentLevel.
 */
using UnityEngine;

namespace OneLine.Core.Data
{
	public static class OneLineProgression
	{
		public static OneLineLevelData CurrentLevel { get; private set; }

		public static int CurrentLevelIndex { get; private set; }

		public static TextAsset[] Levels { get; private set; }

		public static void SetCurrentLevel(int levelIndex)
		{
			// An index past the end only logs, leaving the saved index and CurrentLevel unchanged.
			if (levelIndex >= OneLineProgression.Levels.Length)
			{
				Debug.Log(string.Format("level {0} isn't available", levelIndex));
				return;
			}
			// Saved before parsing so the next Load resumes at this level.
			PlayerPrefs.SetInt("OL_SDATA_LEVEL", levelIndex);
            CurrentLevelIndex = levelIndex;
			CurrentLevel = JsonUtility.FromJson<OneLineLevelData>(OneLineProgression.Levels[levelIndex].text);
		}

		public static void Load()
		{
			OneLineProgression.Levels = Resources.LoadAll<TextAsset>("OneLine_Levels");

			int cachLevelIndex = PlayerPrefs.GetInt("OL_SDATA_LEVEL", 0);

            SetCurrentLevel(cachLevelIndex);
        }
	}
}
