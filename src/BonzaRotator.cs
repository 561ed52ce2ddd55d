/*
 * Spins the object around the z axis at Speed degrees per second.
 */
using UnityEngine;

public class BonzaRotator : MonoBehaviour
{
    public float Speed;

    private void Update()
    {
        transform.Rotate(0f, 0f, Speed * Time.deltaTime);
    }
}
