/*
 * Scales a sprite so it fills the main orthographic camera's view. ScaleToFitScreen first applies
 * the serialized draw mode. It then sizes sliced or tiled sprites through SpriteRenderer.size and
 * stretches simple sprites through the transform scale. Update calls it only outside play mode, so
 * in the editor the background follows the view, while at runtime it runs only when called.
 */
using UnityEngine;

namespace OddOneOut.Core.Rendering
{
    [RequireComponent(typeof(SpriteRenderer))]
    [ExecuteInEditMode]
    public class OddOneOutBackgroundRenderer : MonoBehaviour
    {
        /// <summary>
        /// Cached on first access through BackgroundRenderer.
        /// </summary>
        private SpriteRenderer m_BackgroundRenderer;

        [SerializeField]
        private SpriteDrawMode m_DrawMode;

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
            if (!Application.isPlaying)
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

            if (BackgroundRenderer.drawMode != m_DrawMode)
            {

                BackgroundRenderer.drawMode = m_DrawMode;
            }
            float spriteWidth = BackgroundRenderer.sprite.bounds.size.x;
            float spriteHeight = BackgroundRenderer.sprite.bounds.size.y;

            // Visible height is twice the orthographic size, and the width follows the screen's
            // aspect. A size of 5 on a 1920 by 1080 screen gives 10 by about 17.8 units.
            float screenHeight = Camera.main.orthographicSize * 2;
            float screenWidth = screenHeight / Screen.height * Screen.width;
            if (BackgroundRenderer.drawMode == SpriteDrawMode.Sliced || BackgroundRenderer.drawMode == SpriteDrawMode.Tiled)
            {
                // Sliced and tiled sprites grow through size, in world units, which keeps borders
                // and tiles unscaled.
                BackgroundRenderer.size = new Vector2(screenWidth, screenHeight);
            }
            else   // SpriteDrawMode.Simple
            {
                // The size is reset to one and the scale is set per axis. On that view, a 4 by 2
                // unit sprite is scaled by about 4.44 and 5.
                BackgroundRenderer.size = Vector2.one;
                transform.localScale = new Vector3(screenWidth / spriteWidth, screenHeight / spriteHeight, 1f);
            }
        }
    }
}
