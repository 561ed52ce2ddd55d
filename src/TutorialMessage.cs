using UnityEngine;

/// <summary>
/// A tutorial hint of the Snake game. Its hint shows while a word that teaches it is on the way;
/// SnakeBlock saves the tutorial's key and calls SuccessMessage when the player gets it right.
/// </summary>
public class TutorialMessage : MonoBehaviour
{
    public string Key;
    public GameObject Hint;
    public GameObject Success;
    public float SuccessTime = 2f;

    private bool succeeded;

    private void Start()
    {
        Hint.SetActive(false);
        Success.SetActive(false);
    }

    /// <summary>
    /// The scene's message for the tutorial saved under key, with its hint shown; null once that
    /// tutorial is passed.
    /// </summary>
    public static TutorialMessage Pending(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return null;
        }

        foreach (var message in FindObjectsOfType<TutorialMessage>())
        {
            if (message.Key == key)
            {
                if (!message.succeeded)
                {
                    message.Hint.SetActive(true);
                }

                return message;
            }
        }

        return null;
    }

    public void SuccessMessage()
    {
        // Words spawned before the first success still carry the message; it shows once.
        if (succeeded)
        {
            return;
        }

        succeeded = true;
        Hint.SetActive(false);
        Success.SetActive(true);
        Invoke("HideSuccess", SuccessTime);
    }

    private void HideSuccess()
    {
        Success.SetActive(false);
    }
}
