using UnityEngine;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// The editing area of the editor view: the screen below its tool bar.
	/// </summary>
	public class OneLineEditorViewInput : MonoBehaviour
	{
		/// <summary>
		/// height in pixels of the tool bar along the top of the screen
		/// </summary>
		[SerializeField]
		private float m_ToolBarHeight = 200f;

		public bool IsPositionValid(Vector3 screenPosition)
		{
			return screenPosition.x >= 0f && screenPosition.x < Screen.width
				&& screenPosition.y >= 0f && screenPosition.y < Screen.height - m_ToolBarHeight;
		}
	}
}
