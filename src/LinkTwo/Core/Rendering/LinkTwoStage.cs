using UnityEngine;

namespace LinkTwo.Core.Rendering
{
    /// <summary>
    /// The backdrop behind the board; game modes scale its renderer to fit the grid.
    /// </summary>
    public class LinkTwoStage : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer m_StageRenderer;

        public static LinkTwoStage Instance { get; private set; }

        public SpriteRenderer StageRenderer { get { return m_StageRenderer; } }

        private void Awake()
        {
            Instance = this;
        }
    }
}
