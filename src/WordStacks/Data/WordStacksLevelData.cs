using System;
using WordStacks.Core.Logic.Grid;

namespace WordStacks.Data
{
    /// <summary>
    /// One level as read by JsonUtility from a "Levels" text asset: its words, the grid size, the
    /// precomputed placement of every letter and the name of its picture under "Titles".
    /// </summary>
    [Serializable]
    public class WordStacksLevelData
    {
        public string TitleImageName;

        public WordStacksGridCoordinate2D Bounds;

        public WordStacksIntString[] Words;

        public WordStacksCellData[] LevelGenerationData;

        [Serializable]
        public class WordStacksCellData
        {
            public WordStacksGridCoordinate2D Coordinate;

            public int CharIndex;

            public WordStacksIntString Owner;
        }
    }

    /// <summary>
    /// Level data helpers; the game view imports it statically.
    /// </summary>
    public static class WordStacksLevelDataUtil
    {
    }
}
