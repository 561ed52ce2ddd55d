using UnityEngine;

public class ScoreDisplay : MonoBehaviour {
    public UnityEngine.UI.Text t;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Reads the score every frame, so it shows changes with no event wiring.
        t.text = "Score: " + GameController.obj.Score;
	}
}
