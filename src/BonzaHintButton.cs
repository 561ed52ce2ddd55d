/*
 * Shows the saved hint count, which starts at 10 when nothing is stored, and disables the button
 * once it reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonzaHintButton : MonoBehaviour
{

    public Text HintsLeft;

    private void Start()
    {
        int hintsLeft = PlayerPrefs.GetInt("BonzaHints", 10);
        HintsLeft.text = hintsLeft.ToString();

        if (hintsLeft <= 0)
            GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Spends one hint, saves the new count, and disables the button whatever count remains.
    /// </summary>
    public void RemoveHint()
    {
        int hintsLeft = PlayerPrefs.GetInt("BonzaHints", 10);
        hintsLeft--;
        PlayerPrefs.SetInt("BonzaHints", hintsLeft);

        HintsLeft.text = hintsLeft.ToString();

        GetComponent<Button>().interactable = false;
    }
}
