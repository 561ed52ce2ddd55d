/*
 * Grows its object from zero to full scale over Duration seconds along an ease-out curve, then
 * pins the scale at one and removes this component.
 */
using UnityEngine;

public class BonzaAppearer : MonoBehaviour {

    public float Duration = 1;

    private float time = 0;

    void Update()
    {
            time += Time.deltaTime;

            float t = time / Duration;
            t = 1 - (1 - t) * (1 - t);

            this.transform.localScale = Vector3.one * Mathf.Clamp01(t);

            if (time > Duration)
            {
                this.transform.localScale = Vector3.one;
                Destroy(this);
            }
    }
}
