/*
 * Grows its object from zero to full scale over Duration seconds, then removes only this
 * component.
 */
using UnityEngine;

public class WordSearchAppearer : MonoBehaviour
{
    public float Duration = 1f;
    private float time;

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        float persentage = time / Duration;
        persentage = 1f - (1f - persentage) * (1f - persentage); // ease-out
        // Clamping stops the curve from falling back once time passes Duration. At half of
        // Duration the scale is 0.75.
        transform.localScale = Vector3.one * Mathf.Clamp01(persentage);
        if (time > Duration)
        {
            transform.localScale = Vector3.one;
            Destroy(this);
        }
    }
}
