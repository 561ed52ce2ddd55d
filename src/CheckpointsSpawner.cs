/*
 * Spawns a checkpoint every CheckpointsDistance units this object climbs, labelling each with the
 * distance saved in PlayerPrefs plus its own height.
 */
using UnityEngine;

public class CheckpointsSpawner : MonoBehaviour
{
	public Checkpoint CheckpointPrefab;
	public int CheckpointsDistance = 100;

	private int prevCheckpointDistance;
	private int loadedDistance;

	private void Start()
    {
		loadedDistance = PlayerPrefs.GetInt("DistanceSaved", 0);

		// A resumed run gets a checkpoint at the origin that shows the saved distance.
		if (loadedDistance > 0)
		{
			var checkpoint = Instantiate(CheckpointPrefab, Vector3.zero, Quaternion.identity);
			checkpoint.Initialize(loadedDistance);
		}
	}

    private void Update()
    {
        if (transform.position.y > prevCheckpointDistance + CheckpointsDistance)
        {
			prevCheckpointDistance += CheckpointsDistance;

			var checkpoint = Instantiate(CheckpointPrefab, new Vector3(0, prevCheckpointDistance), Quaternion.identity);
			// For example, with 200 saved and a step of 100, the checkpoint at y 100 reads 300.
			checkpoint.Initialize(loadedDistance + prevCheckpointDistance);
		}
    }
}
