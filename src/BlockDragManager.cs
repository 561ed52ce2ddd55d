/*
 * Lets the player drag one block at a time with the mouse or a single touch. A press picks the
 * block under the pointer, unless the pointer is over UI or the block is still animating. Holding
 * moves the block with the pointer, kept inside a clamped play area. Release hands the block to
 * BonzaBlock.OnDropped, which snaps it to the grid or sends it back. The picked block is kept in
 * draggingBlock between frames.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BlockDragManager : MonoBehaviour
{

	public Camera MainCamera;

	private BonzaBlock draggingBlock = null;
	private Vector3 offsetFromMouse;

	private Camera mainCamera;
	private const float Padding = 0.1f;

	/// <summary>
	/// Static and only ever incremented, so each picked block sorts above every block picked before
	/// it, across all managers.
	/// </summary>
	private static int nextOrderIndex = 1;

	// Use this for initialization
	private void Start ()
	{
		mainCamera = Camera.main;
		Input.multiTouchEnabled = false;
	}
	
	// Update is called once per frame
	private void Update ()
	{

		if(Input.GetMouseButtonDown(0) && !Utils.IsPointerOverUiObject())
		{
			Vector3 mousePositionInWorld = MainCamera.ScreenToWorldPoint(Input.mousePosition);
			Collider2D collider = Physics2D.OverlapPoint(mousePositionInWorld);

			if(collider == null) return;

			// The hit collider sits on a child tile, so the block component is looked up on that
			// tile's parent.
			BonzaBlock foundDraggingBlock = collider.transform.parent.GetComponent<BonzaBlock>();

			if(foundDraggingBlock == null) return;
			if(foundDraggingBlock.IsAnimating) return;

			draggingBlock = foundDraggingBlock;
			foundDraggingBlock.DragStartPosition = foundDraggingBlock.transform.position;
			// Keeping this offset stops the block's pivot from jumping to the pointer when the
			// drag starts.
			offsetFromMouse = foundDraggingBlock.transform.position - mousePositionInWorld;

			// Change sorting order
			foundDraggingBlock.GetComponent<SortingGroup>().sortingOrder = nextOrderIndex++;


		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(draggingBlock != null)
			{
				draggingBlock.OnDropped();
				draggingBlock = null;
			}
		}
		else if(Input.GetMouseButton(0) && draggingBlock != null)
		{
			Vector3 draggingTargetPosition = MainCamera.ScreenToWorldPoint(Input.mousePosition);
			draggingTargetPosition += offsetFromMouse;

			// These are the half-extents of the area the block's centre may reach. Width uses
			// orthographic size times aspect, height uses 0.74 of the orthographic size, and each
			// shrinks by the block's half-size and the padding. For example, size 5 at 720x1280
			// gives 5*0.5625 - extents.x - 0.1.
			float xSize = mainCamera.orthographicSize * Screen.width / Screen.height - draggingBlock.Bounds.extents.x - Padding;
			float ySize = mainCamera.orthographicSize * 0.74f - draggingBlock.Bounds.extents.y - Padding;

			Vector3 center = draggingBlock.Bounds.center;
			// Bounds.center is relative to the pivot, so the block's real centre is the target
			// plus center, and each clamp subtracts center back out.
			if(draggingTargetPosition.x + center.x < -xSize)
			{
				draggingTargetPosition.x = -xSize - center.x;
			}
			else if(draggingTargetPosition.x + center.x > xSize)
			{
				draggingTargetPosition.x = xSize - center.x;
			}

			if(draggingTargetPosition.y + center.y < -ySize)
			{
				draggingTargetPosition.y = -ySize - center.y;
			}
			else if(draggingTargetPosition.y + center.y > ySize)
			{
				draggingTargetPosition.y = ySize - center.y;
			}

			draggingBlock.transform.position = new Vector3(draggingTargetPosition.x, draggingTargetPosition.y, 0f);
		}

	}
}
