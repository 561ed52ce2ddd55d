using UnityEngine;
using UnityEngine.UI;

public class LivesDisplay : MonoBehaviour {

    public Text t;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Rebuilt every frame from the shared count, so changes show up without any notification.
        t.text = "Lives: " + ConstVariables.Lifes;
	}
}
