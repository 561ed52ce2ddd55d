using UnityEngine;

public class TutorialTimer : MonoBehaviour {

	// Use this for initialization
	public float Timer;
    private GameController GC;

	void Start () {

        GC = GetComponent<GameController>();

	}
	
	// Update is called once per frame
	void Update () {

        // Counts down only during play. When the timer runs out, it shows the tutorial once and
        // removes itself.
        if (!GC.IsGameOver)
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                GC.ShowTutorial();
                Destroy(this);
            }
        }
	}
}
