/*
 * Places a UI Image under a canvas to show a template sprite, with setters for its sprite, uniform
 * scale and alpha that Create applies once each. The image ignores raycasts, so it does not block
 * pointer input to the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// Shows a template picture behind the level being edited, to trace shapes from.
	/// </summary>
	public class OneLineEditorTemplateRenderer : MonoBehaviour
	{
		public Image TemplateRenderer { get; private set; }

		public static OneLineEditorTemplateRenderer Create(Canvas canvas, Sprite image, float scale, float alpha)
		{
			var renderer = Utils.GameObjectUtils.Create("OneLineEditorTemplateRenderer", canvas.transform.position).AddComponent<OneLineEditorTemplateRenderer>();
			renderer.TemplateRenderer = renderer.gameObject.AddComponent<Image>();
			renderer.TemplateRenderer.raycastTarget = false;
			renderer.transform.SetParent(canvas.transform);
			renderer.SetImage(image);
			renderer.SetScale(scale);
			renderer.SetAlpha(alpha);
			return renderer;
		}

		public void SetImage(Sprite image)
		{
			TemplateRenderer.sprite = image;
			if (image != null)
			{
				// Sized to the sprite's pixel rect, so SetScale multiplies the picture's native
				// size; a null sprite keeps the previous size.
				TemplateRenderer.rectTransform.sizeDelta = new Vector2(image.rect.width, image.rect.height);
			}
		}

		public void SetScale(float scale)
		{
			transform.localScale = new Vector3(scale, scale, 1f);
		}

		public void SetAlpha(float alpha)
		{
			// Color is a struct, so it is copied, changed and assigned back.
			Color color = TemplateRenderer.color;
			color.a = alpha;
			TemplateRenderer.color = color;
		}
	}
}
