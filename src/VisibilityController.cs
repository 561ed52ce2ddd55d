using UnityEngine;

/// <summary>Shows or hides a panel through its CanvasGroup, so the panel keeps running while hidden.</summary>
[RequireComponent(typeof(CanvasGroup))]
public class VisibilityController : MonoBehaviour
{
    public void StartShowing()
    {
        SetVisible(true);
    }

    public void StartHiding()
    {
        SetVisible(false);
    }

    void SetVisible(bool Visible)
    {
        CanvasGroup Group = GetComponent<CanvasGroup>();
        Group.alpha = Visible ? 1 : 0;
        Group.blocksRaycasts = Visible;
        Group.interactable = Visible;
    }
}
