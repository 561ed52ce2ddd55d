/*
 * Holds a pickup's points and extra-life flag, showing the points on an optional label.
 */
using UnityEngine;
using TMPro;

public class Collectable : MonoBehaviour
{
    public int Points = 10;
    public bool ExtraLive;
    public TextMeshPro PointsText;

    private void Start()
    {
        if (PointsText != null)
        {
            PointsText.SetText(Points.ToString());
        }
    }
}
