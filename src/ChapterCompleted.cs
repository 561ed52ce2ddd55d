using UnityEngine;

/// <summary>The level scene's chapter (pack) completed panel; opening its gift shows what is inside.</summary>
public class ChapterCompleted : MonoBehaviour
{
    public void OpenGift()
    {
        transform.Find("Gift").gameObject.SetActive(true);
    }
}
