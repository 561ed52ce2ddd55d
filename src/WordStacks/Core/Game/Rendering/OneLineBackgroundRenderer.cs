/*
 * Sizes a sprite to cover the main camera's orthographic view. In edit mode it refits every frame;
 * in play mode ScaleToFitScreen runs only when called. Tiled and sliced sprites get a new draw
 * size, while other modes reset the size and scale the transform instead.
 */
using UnityEngine;

namespace WordStacks.Core.Game.Rendering
{
    [RequireComponent(typeof(SpriteRenderer))]
    [ExecuteInEditMode]
    public class OneLineBackgroundRenderer : MonoBehaviour
    {
        private SpriteRenderer m_BackgroundRenderer;

        [SerializeField] private SpriteDrawMode m_DrawMode = SpriteDrawMode.Tiled;

        /// <summary>
        /// Looks up the component once, then reuses it.
        /// </summary>
        public SpriteRenderer BackgroundRenderer
        {
            get
            {
                if (m_BackgroundRenderer == null)
                {
                    m_BackgroundRenderer = GetComponent<SpriteRenderer>();
                }
                return m_BackgroundRenderer;
            }
        }

        private void Update()
        {
            if (Application.isPlaying == false)
            {
                ScaleToFitScreen();
            }
        }

        public void ScaleToFitScreen()
        {
            if (BackgroundRenderer == null)
            {
                Debug.LogError("no sprite renderer component found");
                return;
            }

            // Reapplies the serialized draw mode on each call, so a mode changed elsewhere is put
            // back.
            if (BackgroundRenderer.drawMode != m_DrawMode)
            {
                BackgroundRenderer.drawMode = m_DrawMode;
            }

            var spriteWidth = BackgroundRenderer.sprite.bounds.size.x;
            var spriteHeight = BackgroundRenderer.sprite.bounds.size.y;

            var worldScreenHeight = Camera.main.orthographicSize * 2f;
            // For example, orthographicSize 5 gives a height of 10, and a 1920x1080 screen gives a
            // width of 10 / 1080 * 1920 ≈ 17.78.
            var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            if (BackgroundRenderer.drawMode == SpriteDrawMode.Tiled || BackgroundRenderer.drawMode == SpriteDrawMode.Sliced)
            {
                BackgroundRenderer.size = new Vector2(worldScreenWidth, worldScreenHeight);
            }

            else
            {
                BackgroundRenderer.size = Vector2.one;
                // For example, a 4x2 sprite on that 17.78x10 view gets a scale of about 4.44 by 5.
                transform.localScale = new Vector3(worldScreenWidth / spriteWidth, worldScreenHeight / spriteHeight, 1f);
            }
        }
    }
}
