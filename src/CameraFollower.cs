/*
 * Each frame copies the target's y onto this transform, leaving x and z unchanged.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
	public Transform Target;

	private void Start()
	{
	}

    private void Update()
    {
		var newPosition = transform.position;
		newPosition.y = Target.position.y;
		transform.position = newPosition;
    }
}
