using LinkTwo.Core.Game;
using UnityEngine;

namespace LinkTwo.Core.Rendering
{
    /// <summary>
    /// Draws the link between a matched pair as a line through the path's cells, then removes
    /// itself after a moment.
    /// </summary>
    public class LinkTwoMatchRenderer : MonoBehaviour
    {
        private const float Duration = 0.5f; // seconds

        public static LinkTwoMatchRenderer Create()
        {
            return new GameObject("match renderer").AddComponent<LinkTwoMatchRenderer>();
        }

        public void SetPath(LinkTwoCell[] path, LinkTwoGrid grid)
        {
            var line = gameObject.AddComponent<LineRenderer>();
            line.positionCount = path.Length;
            for (int i = 0; i < path.Length; i++)
            {
                line.SetPosition(i, grid.PositionAt(path[i].Coordinate));
            }

            Destroy(gameObject, Duration);
        }
    }
}
