using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour {

    public string MapFilePath;

   public Text txt;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void INPUT_OnClick()
    {
        // A static value survives the scene load, so the new scene can read which map to play.
        GameController.MapPath = MapFilePath;
        SceneManager.LoadScene("scene");
    }

    public void SetUp(string name,string path)
    {
        txt.text = name;
        MapFilePath = path;
    }
}
