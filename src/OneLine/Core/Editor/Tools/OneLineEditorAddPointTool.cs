/*
 * Places new control points. A click on a valid view position deselects every existing point,
 * instantiates the control point prefab at the clicked world position under the control point
 * canvas, and reports it through OnControlPointCreated. While the tool is active, the cursor icon
 * is white over valid positions and fully transparent elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using OneLine.Core.Editor;
using OneLine.Core.Curve;

namespace OneLine.Core.Editor.Tools
{
	public class OneLineEditorAddPointTool : OneLineEditorTool
	{
		public delegate void OneLineEditorAddPointToolEvent(OneLineEditorAddPointTool tool, OneLineEditorControlPoint point);
		public OneLineEditorAddPointToolEvent OnControlPointCreated;
		
		const int CURSOR_SIZE = 30;
		
		private OneLineEditorControlPoint ControlPointPrefab { get; set; }
		private Canvas ControlPointCanvas { get; set; }
		
		/// <summary>
		/// Takes the prefab to clone and the canvas that new points are parented to;
		/// OnMouseInputDown needs both.
		/// </summary>
		public static OneLineEditorAddPointTool Create(OneLineEditorControlPoint controlPointPrefab, Canvas controlPointCanvas)
		{
			var editor = Utils.GameObjectUtils.Create("OneLineEditorAddPointTool", Vector3.zero).AddComponent<OneLineEditorAddPointTool>();
			editor.transform.SetParent(OneLineEditor.Instance.transform);
			editor.ControlPointPrefab = controlPointPrefab;
			editor.ControlPointCanvas = controlPointCanvas;
			return editor;
		}
		
		private Sprite CursorIcon { get; set; }
		
		private void Start()
		{
			var icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (add)");
			CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one/2);
		}
		
		public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
		{
			base.OnToolBecameActive (editor, view);
			
			EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
		}
		
		public override void OnMouseInputMove (Vector3 input)
		{
			if(!IsToolActive)
				return;

            Color cursorColor = Color.white;
			// Color.clear hides the cursor without removing it while the pointer is outside the
			// valid area.
			if(!EditorView.GetComponent<OneLineEditorViewInput>().IsPositionValid(input))
			{
				cursorColor = Color.clear;
			}

			EditorView.SetCursor(CursorIcon, cursorColor, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
		}
		
		public override void OnMouseInputDown (Vector3 input)
		{
			if(!EditorView.GetComponent<OneLineEditorViewInput>().IsPositionValid(Input.mousePosition))
				return;
			
			Vector3 position = Camera.main.ScreenToWorldPoint(input);
            // z is forced to 0 so each new point lies on the z = 0 plane, whatever depth the
            // conversion returned.
            position.z = 0;
			
			// Existing points are deselected before the new one is created, which hides their
			// handles and resets their anchor colors.
			foreach(var existingPoint in Editor.ControlPoints)
				existingPoint.OnDeselected();
			
			var controlPoint = GameObject.Instantiate(ControlPointPrefab.gameObject, position, Quaternion.identity, ControlPointCanvas.transform).GetComponent<OneLineEditorControlPoint>();
			
			if(OnControlPointCreated != null)
				OnControlPointCreated(this, controlPoint);
		}
	}
}
