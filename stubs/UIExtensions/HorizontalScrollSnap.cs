// Stand-in for the UI Extensions' HorizontalScrollSnap: pages side by side across the content,
// the first at its left edge, one page shown at a time. SlideScroll(page) (1-based) moves the
// content so that page is centred, and reports the scroll as a 0 to 1 fraction through
// onValueChanged, as the scroll rect would.
namespace UnityEngine.UI
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public RectTransform _screensContainer;
        public float PageWidth = 1080;
        /// <summary>The page shown, 0-based.</summary>
        public int CurrentPage;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        public void SlideScroll(int page)
        {
            CurrentPage = page - 1;
            _screensContainer.anchoredPosition = new Vector2(_screensContainer.rect.width / 2 - (CurrentPage + 0.5f) * PageWidth, _screensContainer.anchoredPosition.y);
            int pages = _screensContainer.childCount;
            onValueChanged.Invoke(pages > 1 ? CurrentPage / (float)(pages - 1) : 0);
        }
    }
}
