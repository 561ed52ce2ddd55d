/*
 * Shows a distance label and saves the distance and snake length to PlayerPrefs the first time the
 * snake passes it. It destroys itself once the snake is 10 units beyond.
 */
using TMPro;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	private SnakeMovement player;
	private int distance;
	private bool usedUp;

	private void Start()
    {
		player = FindObjectOfType<SnakeMovement>();
	}

	/// <summary>
	/// Called right after Instantiate, so before Start.
	/// </summary>
	public void Initialize(int distance)
    {
		this.distance = distance;

		GetComponentInChildren<TextMeshPro>().SetText(distance + " m");
	}

    private void Update()
    {
		var snakeY = player.transform.position.y;

		if (snakeY > transform.position.y + 10f)
        {
			Destroy(gameObject);
        }

        if (!usedUp && snakeY > transform.position.y)
        {
			PlayerPrefs.SetInt("DistanceSaved", distance);
			PlayerPrefs.SetInt("LengthSaved", player.Length);

			usedUp = true;
		}
    }
}
