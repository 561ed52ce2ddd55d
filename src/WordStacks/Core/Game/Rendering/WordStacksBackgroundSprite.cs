/*
 * Sizes a background sprite to fill the main orthographic camera's view. In the editor it refits
 * on every Update, while play mode relies on a caller to invoke ScaleToFitScreen. Tiled and sliced
 * sprites are resized directly, and other sprites are stretched through the transform's scale.
 */
using UnityEngine;

namespace WordStacks.Core.Game.Rendering
{
    [RequireComponent(typeof(SpriteRenderer))]
    [ExecuteInEditMode]
    public class WordStacksBackgroundSprite : MonoBehaviour
    {
        private SpriteRenderer m_BackgroundRenderer;

        [SerializeField] 
        private SpriteDrawMode m_DrawMode = SpriteDrawMode.Tiled;
        
        /// <summary>
        /// Looks up the SpriteRenderer lazily and caches it. RequireComponent keeps one on the
        /// object, so a null result is unexpected.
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

        /// <summary>
        /// ExecuteInEditMode makes Update run in the editor, and this guard limits the refit to
        /// edit mode.
        /// </summary>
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
            
            // The draw mode from the inspector is forced onto the renderer on every call, and the
            // branch below depends on it.
            if (BackgroundRenderer.drawMode != m_DrawMode)
            {
                BackgroundRenderer.drawMode = m_DrawMode;
            }
            
            float spriteWidth = BackgroundRenderer.sprite.bounds.size.x;
            float spriteHeight = BackgroundRenderer.sprite.bounds.size.y;
            float worldScreenHeight = Camera.main.orthographicSize * 2f;
            // Converts the screen aspect into world units. For example, orthographicSize 5 on a
            // 1080x1920 screen gives height 10 and width 10 / 1920 * 1080 = 5.625.
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
            
            if (BackgroundRenderer.drawMode == SpriteDrawMode.Tiled || BackgroundRenderer.drawMode == SpriteDrawMode.Sliced)
            {
                BackgroundRenderer.size = new Vector2(worldScreenWidth, worldScreenHeight);
            }
            else
            {
                BackgroundRenderer.size = Vector2.one;
                // Simple mode ignores size, so the scale stretches the sprite instead. For
                // example, a 2x4 sprite with a 5.625x10 view gets scale (2.8125, 2.5).
                transform.localScale = new Vector3(worldScreenWidth / spriteWidth, worldScreenHeight / spriteHeight, 1);
            }
        }
    }
}
