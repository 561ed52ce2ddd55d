/*
 * Lets the user pick two control points in turn and reports them as a pair through
 * OnSelectedControlPointForMerger. Each click casts a 2D physics ray at the clicked world position
 * and only counts when the hit object carries a control point component. The first pick is tinted
 * yellow, and the second restores its color before the event fires. Becoming active deselects the
 * editor's selected point and drops any pending first pick.
 */
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
	public class OneLineEditorAlignPointsTool : OneLineEditorTool
	{
		/// <summary>
		/// P0 is the first point clicked and P1 the second; clicking the same point twice reports
		/// it as both.
		/// </summary>
		public delegate void OneLineEditorAlignPointsToolEvent(OneLineEditorControlPoint P0, OneLineEditorControlPoint P1);
		public OneLineEditorAlignPointsToolEvent OnSelectedControlPointForMerger;
		
		const int CURSOR_SIZE = 15;
		
		public static OneLineEditorAlignPointsTool Create()
		{
			var editor = Utils.GameObjectUtils.Create("OneLineEditorMergePointsTool", Vector3.zero).AddComponent<OneLineEditorAlignPointsTool>();
			editor.transform.SetParent(OneLineEditor.Instance.transform);
			return editor;
		}
		
		private Sprite CursorIcon { get; set; }
		
		private void Start()
		{
			var icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (select)");
			CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one/2);
		}
		
		public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
		{
			base.OnToolBecameActive (editor, view);
			
			if(editor.SelectedControlPoint != null)
				editor.SelectedControlPoint.OnDeselected();
			
			PointToMove = null;
			
			EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
		}

		public override void OnMouseInputDown(Vector3 input)
        {            
            Vector3 position = Camera.main.ScreenToWorldPoint(input);
            position.z = 0;
            
            // A zero-direction raycast hits only a collider overlapping the click position, such
            // as the BoxCollider2D that SetScale sizes on each control point.
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
			if (hit.transform != null)		// found one
            {				
				OneLineEditorControlPoint controlPoint;
				if(SelectedControlPoint(hit.transform.gameObject, out controlPoint))
				{
					OnSelectedControlPoint(controlPoint);
				}
			}
		}
		
		private OneLineEditorControlPoint PointToMove { get; set; }
		private void OnSelectedControlPoint(OneLineEditorControlPoint controlpoint)
		{
			// The first click marks the point yellow; the second reports the pair and clears
			// PointToMove, so a later click starts a new pair.
			if(PointToMove == null)
			{
				PointToMove = controlpoint;
				PointToMove.SetAnchorColor(Color.yellow);
			}
			else
			{
				PointToMove.SetAnchorColor(OneLineEditorControlPoint.AnchorColorDefault);
				if(OnSelectedControlPointForMerger != null)
					OnSelectedControlPointForMerger(PointToMove, controlpoint);
				PointToMove = null;
			}
		}
		
		/// <summary>
		/// Only a control point component on the hit object itself counts; objects without one
		/// report false and leave the pending pick unchanged.
		/// </summary>
		private bool SelectedControlPoint (GameObject hit, out OneLineEditorControlPoint point)
		{
            OneLineEditorControlPoint controlPoint = hit.GetComponent<OneLineEditorControlPoint>();
			if(controlPoint != null)
			{
				point = controlPoint;
				return true;
			}
			point = null;
			return false;
		}
	}
}
