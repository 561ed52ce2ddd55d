/*
 * Each frame, shows the current distance from DifficultyManager as a whole number in the attached
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceText : MonoBehaviour
{

	private Text componentText;

	void Start ()
	{
		componentText = GetComponent<Text>();
	}
	
	void Update () {
		componentText.text = ((int)DifficultyManager.Instance.GetDistance()).ToString();
	}
}
