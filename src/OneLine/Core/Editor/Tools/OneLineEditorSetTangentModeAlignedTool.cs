/*
 * Acts as a one-shot command rather than a lasting tool. Activating it sets the editor's selected
 * control point to Aligned handle behaviour and at once hands control back to the select tool. On
 * deactivation it colours its own toolbar button yellow and the broken and mirrored buttons white,
 * so the three buttons show which mode was applied last. A control point must already be selected
 * when this tool is activated.
 */
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorSetTangentModeAlignedTool : OneLineEditorTool
    {
        public delegate void OneLineEditorTangentToolEvent();
        public OneLineEditorTangentToolEvent OnControlPointTangentModeSet;

        public static OneLineEditorSetTangentModeAlignedTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorSetTangentModeAlignedTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorSetTangentModeAlignedTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            // The selected point is used without a null check, so it must exist before this runs.
            editor.SelectedControlPoint.HandlePositioningBehaviour = OneLineEditorControlPoint.HandlePositionBehaviour.Aligned;
            view.SelectEditorTool(editor.GetTool<OneLineEditorSelectTool>());
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            // Yellow marks this mode as the current one, and the other two tangent buttons are
            // reset to white.
            EditorView.SetToolButtonColor(this, Color.yellow);
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeBrokenTool>(), Color.white);
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeMirroredTool>(), Color.white);
        }
    }
}
