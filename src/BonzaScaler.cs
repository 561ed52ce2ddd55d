using UnityEngine;

public class BonzaScaler : MonoBehaviour {

    public float Speed = 1;
    public float Amount = 0.1f;

	// Update is called once per frame
	void Update () {
        // Scale pulses between 1 - Amount and 1 + Amount; Speed 1 gives a period of about 6.28
        // seconds.
        transform.localScale = Vector3.one * (1 + Mathf.Sin(Time.time * Speed) * Amount);
	}
}
