/*
 * Maps tool bar buttons to editor tools and raises OnToolBarItemSelected on a click; zoom buttons
 * raise OnZoomInput with 1 or -1, and a cursor image is moved to the mouse every frame. Tools are
 * bound with RegisterToolWithButton, which has to come before enabling, disabling or colouring
 * that tool's button, because those look the tool up with the dictionary indexer and throw for an
 * unregistered one.
 */
using System.Collections.Generic;
using OneLine.Core.Editor.Tools;
using OneLine.Core.UI;
using UnityEngine;
using UnityEngine.UI;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// The editor's tool bar: one button per tool, zoom buttons and a cursor image that follows the
	/// pointer.
	/// </summary>
	public class OneLineEditorView : OneLineUIView
	{
		public delegate void OneLineEditorViewToolEvent(OneLineEditorTool tool);
		public delegate void OneLineEditorViewZoomEvent(int direction);

		public OneLineEditorViewToolEvent OnToolBarItemSelected;

		/// <summary>
		/// 1 zooms in one step, -1 out
		/// </summary>
		public OneLineEditorViewZoomEvent OnZoomInput;

		private Dictionary<OneLineEditorTool, Button> ToolButtons { get; } = new Dictionary<OneLineEditorTool, Button>();

		private Image Cursor { get; set; }

		public override void OnViewLoaded(OneLineUIViewController controller)
		{
			base.OnViewLoaded(controller);

			GetChild<Button>("button (zoom in)").onClick.AddListener(() => OnZoomInput?.Invoke(1));
			GetChild<Button>("button (zoom out)").onClick.AddListener(() => OnZoomInput?.Invoke(-1));
			Cursor = GetChild<Image>("image (cursor)");
		}

		private void Update()
		{
			// Input.mousePosition is in screen pixels, which matches UI positions on a
			// screen-space overlay canvas.
			Cursor.transform.position = Input.mousePosition;
		}

		public void RegisterToolWithButton(OneLineEditorTool tool, string buttonName)
		{
			Button button = GetChild<Button>(buttonName);
			// Registering a tool again replaces its stored button, while the listener added to the
			// earlier button stays attached.
			ToolButtons[tool] = button;
			button.onClick.AddListener(() => SelectEditorTool(tool));
		}

		public void EnableToolButton(OneLineEditorTool tool)
		{
			ToolButtons[tool].interactable = true;
		}

		public void DisableToolButton(OneLineEditorTool tool)
		{
			ToolButtons[tool].interactable = false;
		}

		public void SelectEditorTool(OneLineEditorTool tool)
		{
			OnToolBarItemSelected?.Invoke(tool);
		}

		public void SetToolButtonColor(OneLineEditorTool tool, Color color)
		{
			ToolButtons[tool].GetComponent<Image>().color = color;
		}

		public void SetCursor(Sprite icon, Color color, Vector2 size)
		{
			Cursor.sprite = icon;
			Cursor.color = color;
			Cursor.rectTransform.sizeDelta = size;
		}
	}
}
