/*
 * Provides one editable point of a curve in a UI canvas. This object is the anchor, and two
 * draggable handles sit around it, each with a thin image line drawn to the anchor. Awake wires
 * the handle drag starts and builds the lines and anchor image. OnEnable wires the handle drag
 * moves, which reposition the opposite handle according to HandlePositioningBehaviour, redraw the
 * lines and raise OnControlPointMoved. The anchor itself only follows drags after OnSelected has
 * run. ControlPointReferences records which curves use this point and at which index, and
 * SetScale, SetLinear and the selection calls change sizes, colors and handle visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using OneLine.Core.Curve;
using OneLine.Utils;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// OneLine editor control point.
	/// </summary>
	public class OneLineEditorControlPoint : OneLineEditorDraggablePoint,  Tools.IOneLineEditorSelectableObject
	{
		/// <summary>
		/// Sent when the control point's position, left handle position
		/// or the right handle position changes.
		/// </summary>
		public OneLineEditorControlPointEvent OnControlPointMoved;
        /// <summary>
        /// Serialized handle objects; Awake and OnEnable subscribe to their drag events straight
        /// away, so both must be assigned before the object wakes.
        /// </summary>
        [SerializeField]
        private OneLineEditorDraggablePoint m_HandleLeft;
        [SerializeField]
        private OneLineEditorDraggablePoint m_HandleRight;
        
        /// <summary>
        /// Built in Awake: one line image per handle plus the anchor image, all parented under this
        /// point.
        /// </summary>
        private Image HandleLineLeft, HandleLineRight;
        private Image AnchorRenderer;
		private const int LINE_RENDERING_THICKNESS = 3;
		/// <summary>
		/// Base pixel sizes for the anchor image and the handle images; SetScale multiplies both by
		/// Scale, so a scale of 1.5 gives a 30x30 anchor and 60x60 handles.
		/// </summary>
		private int SIZE_ANCHOR = 20;
		private int SIZE_HANDLE = 40;
		
		/// <summary>
		/// Each handle's anchoredPosition length, captured when the opposite handle starts
		/// dragging, so in Aligned mode this handle keeps that length for the whole drag while only
		/// its direction follows.
		/// </summary>
		private float RightDistance;
		private float LeftDistance;
		
		/// <summary>
		/// Gets one entry per RegisterCurve call, pairing a curve with this point's index in it;
		/// duplicates are not checked.
		/// </summary>
		public List<OneLineEditorControlPointReference> ControlPointReferences = new List<OneLineEditorControlPointReference>();

		/// <summary>
		/// Reads the world position as a Vector2, dropping z.
		/// </summary>
		public Vector2 Anchor { get { return this.transform.position; } }
        public Vector2 HandleLeft
        {
            get { return m_HandleLeft.transform.position; }
            // Moving a handle through these setters redraws the lines but applies no mirroring and
            // raises no OnControlPointMoved.
            set { m_HandleLeft.transform.position = value; UpdateHandleLines(); }
        }
        public Vector2 HandleRight
        {
            get { return m_HandleRight.transform.position; }
            set { m_HandleRight.transform.position = value; UpdateHandleLines(); }
        }

		/// <summary>
		/// Gates anchor dragging in OnDrag; set only by OnSelected and OnDeselected.
		/// </summary>
		private bool Selected { get; set; }
		
		/// <summary>
		/// Gets the color of the handle.
		/// </summary>
		/// <value>The color of the control point renderer handle.</value>
		protected Color ControlPointRendererColorHandle { get { return new Color(0f, 0f, 0f, 1f); } }
		
		/// <summary>
		/// Gets the color of the line.
		/// </summary>
		/// <value>The color of the control point renderer line.</value>
		protected Color ControlPointRendererColorLine { get { return new Color(0f, 0f, 0f, 1f); } }
		
		/// <summary>
		/// Shared by every control point; the align tool restores a tinted anchor to
		/// AnchorColorDefault.
		/// </summary>
		public static Color AnchorColorDefault = new Color(0f, 0f, 0f, 1f);
		public static Color AnchorColorSelected = new Color(1f, 0f, 0f, 1f);
		
		/// <summary>
		/// A delegate method for when a control point is created, moved, or removed. 
		/// </summary>
		public delegate void OneLineEditorControlPointEvent (OneLineEditorControlPoint point);
		
		/// <summary>
		/// The handle positioning behaviour.
		/// </summary>
		public enum HandlePositionBehaviour
		{
			/// <summary>
			/// The handle on the opposite side of the will also be moved.
			/// </summary>
			Mirrored, 
			/// <summary>
			/// The opposite handle won't be moved.
			/// </summary>
			Broken,
			/// <summary>
			/// The handle will be moved in alignment with the other handle.
			/// </summary>
			Aligned
		}
		
		/// <summary>
		/// Not serialized, so each new instance starts as Mirrored, the enum's first value, until
		/// the property is set.
		/// </summary>
		OneLineEditorControlPoint.HandlePositionBehaviour m_HandlePositioningBehaviour;
		/// <summary>
		/// Gets or sets the handle positioning behaviour.
		/// </summary>
		/// <value>The handle positioning behaviour.</value>
		public OneLineEditorControlPoint.HandlePositionBehaviour HandlePositioningBehaviour { get { return m_HandlePositioningBehaviour; } set { m_HandlePositioningBehaviour = value; } }
		
		/// <summary>
		/// Hooks up handle drag starts (OnEnable the moves) before any input can arrive, then builds the handle lines and the
		/// anchor image as children of this point.
		/// </summary>
		private void Awake()
		{
			// Each drag start records the opposite handle's current length for Aligned mode before
			// any move of that drag arrives.
			m_HandleLeft.OnDragStart += OnHandleLeftDragStart;
			
			m_HandleRight.OnDragStart += OnHandleRightDragStart;
			
			// Control Points
            m_HandleLeft.GetComponent<Image>().color = ControlPointRendererColorHandle;
            m_HandleRight.GetComponent<Image>().color = ControlPointRendererColorHandle;

            // Line renderer
            HandleLineLeft = CreateLine(m_HandleLeft.transform.position, "handle_line (left)");
            HandleLineRight = CreateLine(m_HandleRight.transform.position, "handle_line (right)");

            // The anchor image is created at the anchor's world position, then parented and reset
            // to local zero and unit scale so it sits centred on the point whatever the parent's
            // scale.
            AnchorRenderer = Utils.GameObjectUtils.Create("anchor_renderer", this.transform.position).AddComponent<Image>();
			AnchorRenderer.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ANCHOR, SIZE_ANCHOR);
            AnchorRenderer.color = AnchorColorDefault;
            AnchorRenderer.transform.SetParent(transform);
            AnchorRenderer.transform.localPosition = Vector3.zero;
            AnchorRenderer.transform.localScale = Vector3.one;
        }

        private void OnHandleLeftDragStart(OneLineEditorDraggablePoint point , Vector3 position)
		{
			RightDistance = m_HandleRight.GetComponent<RectTransform>().anchoredPosition.magnitude;
		}
		
		private void OnHandleRightDragStart(OneLineEditorDraggablePoint point , Vector3 position)
		{
			LeftDistance = m_HandleLeft.GetComponent<RectTransform>().anchoredPosition.magnitude;
		}
		
		private void OnHandleLeftDrag(OneLineEditorDraggablePoint point , Vector3 position)
		{
			var offset = m_HandleLeft.transform.localPosition;
			
			// With the left handle at local (3,4), Mirrored puts the right handle at (-3,-4);
			// Aligned with a RightDistance of 10 puts it at (-6,-8); Broken matches neither branch
			// and leaves it in place.
			if(HandlePositioningBehaviour == HandlePositionBehaviour.Mirrored)
			    m_HandleRight.transform.localPosition = -offset;
			
			if(HandlePositioningBehaviour == HandlePositionBehaviour.Aligned)
				m_HandleRight.transform.localPosition = -offset.normalized * RightDistance;

			// Listeners are told before the lines are redrawn, and both see the handle positions
			// already updated above.
			BroadcastControlPointUpdatedEvent();

			UpdateHandleLines();
		}
		
		private void OnHandleRightDrag(OneLineEditorDraggablePoint point , Vector3 position)
		{
			var offset = m_HandleRight.transform.localPosition;
			
			// Same rules as the left-handle drag with the roles swapped, using the LeftDistance
			// captured when this drag started.
			if(HandlePositioningBehaviour == HandlePositionBehaviour.Mirrored)
				m_HandleLeft.transform.localPosition = -offset;
			
			if(HandlePositioningBehaviour == HandlePositionBehaviour.Aligned)
				m_HandleLeft.transform.localPosition = -offset.normalized *LeftDistance;
			
			BroadcastControlPointUpdatedEvent();

			UpdateHandleLines();
		}
		
		/// <summary>
		/// Fits each line image between its handle and the anchor. It is centred at their midpoint
		/// and rotated so its local up axis points from the anchor to the handle. Its height is
		/// their screen-space distance times Scale, so points 100 pixels apart at Scale 0.5 give a
		/// 3x50 image.
		/// </summary>
		private void UpdateHandleLines()
		{
            // RIGHT
            float lineRenderHeight = Vector3.Distance(Camera.main.WorldToScreenPoint(m_HandleRight.transform.position), Camera.main.WorldToScreenPoint(this.transform.position)) * Scale;
            HandleLineRight.transform.position = Vector3.Lerp(m_HandleRight.transform.position, this.transform.position, 0.5f);
            HandleLineRight.transform.rotation = Quaternion.LookRotation(Vector3.forward, m_HandleRight.transform.position - this.transform.position);
            HandleLineRight.GetComponent<RectTransform>().sizeDelta = new Vector2(LINE_RENDERING_THICKNESS, lineRenderHeight);

            // LEFT
            lineRenderHeight = Vector3.Distance(Camera.main.WorldToScreenPoint(m_HandleLeft.transform.position), Camera.main.WorldToScreenPoint(this.transform.position)) * Scale;
            HandleLineLeft.transform.position = Vector3.Lerp(m_HandleLeft.transform.position, this.transform.position, 0.5f);
            HandleLineLeft.transform.rotation = Quaternion.LookRotation(Vector3.forward, m_HandleLeft.transform.position - this.transform.position);
            HandleLineLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(LINE_RENDERING_THICKNESS, lineRenderHeight);
        }
		
		/// <summary>
		/// Places one line image the same way UpdateHandleLines does, but with an unscaled height;
		/// it ignores UI raycasts so pointer input reaches the handles and anchor instead.
		/// </summary>
		private Image CreateLine(Vector3 handle, string name = "handle_line_renderer")
		{
			// Line
			var lineRenderer = Utils.GameObjectUtils.Create(name, Vector3.zero).AddComponent<Image>();
			lineRenderer.color = ControlPointRendererColorLine;
			lineRenderer.raycastTarget = false;
			lineRenderer.transform.SetParent(this.transform);
            lineRenderer.transform.localScale = Vector3.one;
            lineRenderer.transform.position = Vector3.Lerp(handle, this.transform.position, 0.5f);
            lineRenderer.transform.rotation = Quaternion.LookRotation(Vector3.forward, handle - this.transform.position);
            float height = Vector3.Distance(Camera.main.WorldToScreenPoint(handle), Camera.main.WorldToScreenPoint(transform.position));
            lineRenderer.GetComponent<RectTransform>().sizeDelta = new Vector2(LINE_RENDERING_THICKNESS, height);
            return lineRenderer;
		}
		
		public override void OnDrag (PointerEventData eventData)
		{
			// Drags on an unselected point are ignored entirely, so the base class neither moves
			// it nor raises OnDragMove.
			if(!Selected)
				return;
			
			base.OnDrag (eventData);
			
			BroadcastControlPointUpdatedEvent();
		}
		
		private float m_Scale = 1.0f;
		public float Scale { get{ return m_Scale; } private set{ m_Scale = value; } }
		
		private bool Linear { get; set; }
		
		public void RegisterCurve(OneLineCurve curve, int controlPointIndex)
		{
			ControlPointReferences.Add(new OneLineEditorControlPointReference { Curve = curve, ControlPointIndex = controlPointIndex });
		}
		
		public void RemoveCurve(OneLineCurve curve)
		{
			int indexToDelete = 0;
			// Only the first entry whose Curve matches is removed; a curve registered twice keeps
			// its other entry.
			for(int i=0;i<ControlPointReferences.Count;i++)
			{
				if(ControlPointReferences[i].Curve == curve)
				{
					indexToDelete = i;
					break;
				}
			}
			
			ControlPointReferences.RemoveAt(indexToDelete);
		}
		
		public void SetPosition(Vector3 position)
		{
			// Moves the anchor directly; the line and anchor images are children and travel with
			// it, and listeners are notified.
			transform.position = position;
			
			BroadcastControlPointUpdatedEvent();
		}
		
		public void OnSelected()
		{
			Selected = true;
			SetAnchorColor(AnchorColorSelected);
            
			// In linear mode the handles and lines stay hidden, so selection changes only the
			// anchor color.
			if(Linear)
				return;
			
			m_HandleLeft.gameObject.SetActive(true);
			m_HandleRight.gameObject.SetActive(true);
			HandleLineLeft.gameObject.SetActive(true);
			HandleLineRight.gameObject.SetActive(true);
		}
		
		public void OnDeselected()
		{
			Selected = false;
			SetAnchorColor(AnchorColorDefault);
			
			if(Linear)
				return;
			
			m_HandleLeft.gameObject.SetActive(false);
			m_HandleRight.gameObject.SetActive(false);
			HandleLineLeft.gameObject.SetActive(false);
			HandleLineRight.gameObject.SetActive(false);
		}
		
		public void SetAnchorColor(Color color)
		{
			AnchorRenderer.color = color;
		}
		
		public void SetScale(float scale)
		{
			Scale = scale;
			
			AnchorRenderer.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_ANCHOR, SIZE_ANCHOR) * Scale;
			m_HandleLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_HANDLE, SIZE_HANDLE) * Scale;
			m_HandleRight.GetComponent<RectTransform>().sizeDelta = new Vector2(SIZE_HANDLE, SIZE_HANDLE) * Scale;
            // The point's collider uses the handle size rather than the anchor size, so its
            // clickable area is twice as wide as the drawn anchor.
            GetComponent<BoxCollider2D>().size = new Vector2(SIZE_HANDLE, SIZE_HANDLE) * Scale;

			UpdateHandleLines();
		}
		
		public void SetLinear()
		{
			// Linear is only ever set to true here, so after this call OnSelected and OnDeselected
			// no longer show or hide the handles.
			Linear = true;
			
			m_HandleLeft.gameObject.SetActive(false);
			m_HandleRight.gameObject.SetActive(false);
			HandleLineLeft.gameObject.SetActive(false);
			HandleLineRight.gameObject.SetActive(false);
		}
		
		private void BroadcastControlPointUpdatedEvent()
		{
			// The delegate is null when nobody has subscribed.
			if(OnControlPointMoved != null)
				OnControlPointMoved(this);
		}
		
		/// <summary>
		/// The move events are hooked up while the point is enabled; the drag-start subscriptions
		/// made in Awake stay attached.
		/// </summary>
		void OnEnable()
		{
			m_HandleLeft.OnDragMove += OnHandleLeftDrag;
			m_HandleRight.OnDragMove += OnHandleRightDrag;
		}
		
		/// <summary>
		/// Removing the move handlers mirrors OnEnable, so repeated enable cycles do not stack
		/// duplicate subscriptions.
		/// </summary>
		void OnDisable()
		{				
			// Handles
			m_HandleLeft.OnDragMove -= OnHandleLeftDrag;
			m_HandleRight.OnDragMove -= OnHandleRightDrag;
		}
	}
}
