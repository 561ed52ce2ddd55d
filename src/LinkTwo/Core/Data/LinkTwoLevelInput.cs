using System.Collections.Generic;

namespace LinkTwo.Core.Data
{
    /// <summary>
    /// A level as read from its text: an optional "mode: NAME" line, then one line per board row,
    /// top row first, one character per cell: 'X' a tile, '.' empty, '#' static, 'E' exterior.
    /// </summary>
    public class LinkTwoLevelInput
    {
        public const char CellGame = 'X';
        public const char CellEmpty = '.';
        public const char CellStatic = '#';
        public const char CellExterior = 'E';

        public string Mode { get; private set; }
        /// <summary>
        /// Rows bottom first, so Grid[y][x] is the cell at coordinate (x, y).
        /// </summary>
        public string[] Grid { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public static LinkTwoLevelInput Parse(string levelText)
        {
            var input = new LinkTwoLevelInput { Mode = "main" };
            var rows = new List<string>();

            foreach (var raw in levelText.Split('\n'))
            {
                var line = raw.Trim();
                if (line.StartsWith("mode:"))
                {
                    input.Mode = line.Substring(5).Trim();
                }
                else if (line.Length > 0)
                {
                    rows.Insert(0, line);
                }
            }

            input.Grid = rows.ToArray();
            input.Height = rows.Count;
            input.Width = rows.Count > 0 ? rows[0].Length : 0;
            return input;
        }
    }
}
