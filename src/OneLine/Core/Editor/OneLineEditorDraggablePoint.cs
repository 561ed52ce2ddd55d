using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// A simpe implementaion of IDragHandler, used by anchor and control points.
	/// </summary>
	public class OneLineEditorDraggablePoint : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// A method to handle dragging events on the control point.
		/// </summary>
		public delegate void OneLineEditorDraggablePointEvent(OneLineEditorDraggablePoint point, Vector3 position);
		/// <summary>
		/// Sent when the point first starts being dragged on screen
		/// </summary>
		public OneLineEditorDraggablePointEvent OnDragStart;
		/// <summary>
		/// Sent while the point is being dragged on screen.
		/// </summary>
		public OneLineEditorDraggablePointEvent OnDragMove;
		/// <summary>
		/// Called when the point has stopped being dragged on screen.
		/// </summary>
		public OneLineEditorDraggablePointEvent OnDragEnd;
		
		/// <summary>
		/// Gets or sets the offset position between the canvas pixel input position
		/// and the world position of the point.
		/// </summary>
		/// <value>The offset.</value>
		protected Vector3 Offset { get; set; }
		
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			// The grab offset is stored so the point does not jump its centre to the cursor when
			// the drag starts.
			Offset = Camera.main.ScreenToWorldPoint(eventData.position) - this.transform.position;

			if(OnDragStart != null)
				OnDragStart(this, Camera.main.ScreenToWorldPoint(eventData.position) - Offset);
		}
		
		public virtual void OnDrag (PointerEventData eventData)
		{
			// Applying the stored offset keeps the point at the same distance from the cursor
			// throughout the drag.
			Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position) - Offset;
			this.transform.position = position;
			
			if(OnDragMove != null)
				OnDragMove(this, position);
		}
		
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if(OnDragEnd != null)
				OnDragEnd(this, Camera.main.ScreenToWorldPoint(eventData.position) - Offset);
		}
	}
}
