/*
 * Shows the saved BubblesLevel, which is 1 when none is saved. Its buttons load the game scene or
 * the game-select scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BubblesHomeManager : MonoBehaviour
{
    public Text LevelNumText;

    void Start()
    {
        int bubblesLevel = PlayerPrefs.GetInt("BubblesLevel", 1);
        if (LevelNumText != null)
        {
            LevelNumText.text = "Level: " + bubblesLevel;
        }
    }

    public void StartGame()
    {
        SceneManager.LoadScene("BubblesGame");
    }

    public void GoBack()
    {
        SceneManager.LoadScene("SelectGame");
    }
}
