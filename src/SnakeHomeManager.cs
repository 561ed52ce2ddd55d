/*
 * Drives the home screen. It shows the saved distance when a Text is assigned, and its button
 * handlers load the game scene or the game-selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SnakeHomeManager : MonoBehaviour
{
    public Text DistanceText;

	void Start ()
	{
        if (DistanceText != null)
        {
            DistanceText.text = PlayerPrefs.GetInt("DistanceSaved", 0).ToString();
        }
	}
	
	public void PlayGame()
	{
		SceneManager.LoadScene("SnakeGame");
	}

	public void Back()
	{
		SceneManager.LoadScene("SelectGame");
	}
}
