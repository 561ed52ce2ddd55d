/*
 * A draggable point marked as a selectable editor object, with no added behaviour.
 */
using UnityEngine;
using OneLine.Core.Editor.Tools;

namespace OneLine.Core.Editor
{
	public class OneLineEditorControlPointHandle : OneLineEditorDraggablePoint, IOneLineEditorSelectableObject
	{
	}
}
