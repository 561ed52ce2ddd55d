/*
 * Keeps the visible width fixed by scaling orthographic size against the current aspect. At
 * 720x1280 the size stays unchanged; on a wider screen it shrinks.
 */
using UnityEngine;

public class BonzaCameraConstWidth : MonoBehaviour {
    public Vector2 DefaultResolution = new Vector2(720, 1280);

    private Camera componentCamera;

	private float initialSize;
	private float targetAspect;

	private void Start(){
        componentCamera = GetComponent<Camera>();
		initialSize = componentCamera.orthographicSize;
		targetAspect = DefaultResolution.x / DefaultResolution.y;
	}

	private void Update(){
		componentCamera.orthographicSize = initialSize * (targetAspect / componentCamera.aspect);
	}
}
