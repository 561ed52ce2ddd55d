/*
 * Menu actions that load either the game scene or the game-selection scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BonzaHomeManager : MonoBehaviour {

    public Text CurrentLevel;


    void Start () {
	
	}

    public void PlayGame()
    {
        SceneManager.LoadScene("BonzaGame");
    }

    public void Back()
    {
        SceneManager.LoadScene("SelectGame");
    }

}
