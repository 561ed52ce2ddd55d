/*
 * Moves this object with the scaled mouse position and forwards its trigger enter and exit events
 * to VRInputModule. On left click it submits the last entered collider.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
	{
		public float xSens;
		public float ySens;

		private Collider currentCollider;

		private void Update()
		{
			Vector3 newPos;

			newPos.x = Input.mousePosition.x * xSens;
			newPos.y = Input.mousePosition.y * ySens - 1;
			newPos.z = transform.position.z;

			transform.position = newPos;

			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0) && currentCollider)
			{
				VRInputModule.PointerSubmit(currentCollider.gameObject);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}

		private void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			// Leaving an older overlap keeps the newer target.
			if (currentCollider == other)
				currentCollider = null;
		}
	}
}
