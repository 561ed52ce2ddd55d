/*
 * Rescales an orthographic camera each frame so its visible width stays the same as at the design
 * resolution.
 */
using UnityEngine;

public class CameraConstantWidth : MonoBehaviour
{
    public Vector2 DefaultResolution = new Vector2(720f, 1280f);

    private Camera componentCamera;
    private float initialSize;
    private float targetAspect;

    private void Start()
    {
        componentCamera = GetComponent<Camera>();
        initialSize = componentCamera.orthographicSize;

        targetAspect = DefaultResolution.x / DefaultResolution.y;
    }

    private void Update()
    {
        // For example, size 5 with a design aspect of 0.5625 on a 0.75 screen gives 3.75.
        componentCamera.orthographicSize = initialSize * (targetAspect / componentCamera.aspect);
    }
}
