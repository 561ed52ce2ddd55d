/*
 * A tool with no behaviour of its own: Create only makes a named GameObject under the editor
 * singleton, so every input hook keeps OneLineEditorTool's handling.
 */
namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorDefaultTool : OneLineEditorTool
    {
        public static OneLineEditorDefaultTool Create()
        {
            var gameObject = OneLine.Utils.GameObjectUtils.Create("OneLineEditorDefaultTool", UnityEngine.Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorDefaultTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }
    }
}
