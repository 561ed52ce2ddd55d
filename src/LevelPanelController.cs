/// <summary>
/// The daily calendar's level panel: its back button is announced to the calendar panel, which
/// shows itself again.
/// </summary>
public class LevelPanelController : UnityEngine.MonoBehaviour
{
    public delegate void BackClicked();
    public static event BackClicked onBackClicked;

    public void OnClickBack()
    {
        if (onBackClicked != null)
        {
            onBackClicked();
        }
    }
}
