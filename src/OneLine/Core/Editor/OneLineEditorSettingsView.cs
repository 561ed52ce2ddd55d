/*
 * Wires the editor settings panel to events: the close button, left and right cycling through
 * textures loaded from Resources "Templates", scale and alpha fields that re-raise the whole
 * template configuration, and line width and alpha fields raised as single values. OnViewLoaded
 * must run first, since it loads the template list the other methods index into and fills the
 * fields with defaults. Field text is written and parsed with the invariant culture, so values
 * read back the same on any locale.
 */
using System.Globalization;
using OneLine.Core.UI;
using UnityEngine;
using UnityEngine.UI;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// Editor settings: the template picture (picked from Resources "Templates"), its scale and
	/// alpha, and the width and alpha of the rendered lines. Each change is raised at once.
	/// </summary>
	public class OneLineEditorSettingsView : OneLineUIView
	{
		public delegate void OneLineEditorSettingsViewEvent();
		public delegate void OneLineEditorSettingsViewImageEvent(Sprite image, float scale, float alpha);
		public delegate void OneLineEditorSettingsViewValueEvent(float value);

		public OneLineEditorSettingsViewEvent OnCloseButtonPress;
		public OneLineEditorSettingsViewImageEvent OnImageConfigured;
		public OneLineEditorSettingsViewValueEvent OnLineWidthConfigured;
		public OneLineEditorSettingsViewValueEvent OnLineAlphaConfigured;

		private Texture2D[] Templates { get; set; }

		/// <summary>
		/// -1 means no template is chosen; cycling right from it asks SetTemplate for index 0,
		/// cycling left asks for -2, which is ignored.
		/// </summary>
		private int TemplateIndex { get; set; } = -1;

		private Sprite TemplateImage { get; set; }

		private float ImageScale { get; set; } = 1f;

		private float ImageAlpha { get; set; } = 1f;

		public override void OnViewLoaded(OneLineUIViewController controller)
		{
			base.OnViewLoaded(controller);

			Templates = Resources.LoadAll<Texture2D>("Templates");

			GetChild<Button>("button (close)").onClick.AddListener(() => OnCloseButtonPress?.Invoke());
			GetChild<Button>("button (template cycle) (left)").onClick.AddListener(() => SetTemplate(TemplateIndex - 1));
			GetChild<Button>("button (template cycle) (right)").onClick.AddListener(() => SetTemplate(TemplateIndex + 1));

			ListenToValue("input field (template scale)", value => { ImageScale = value; BroadcastImageConfigured(); });
			ListenToValue("input field (template alpha)", value => { ImageAlpha = value; BroadcastImageConfigured(); });
			ListenToValue("input field (line width)", value => OnLineWidthConfigured?.Invoke(value));
			ListenToValue("input field (line alpha)", value => OnLineAlphaConfigured?.Invoke(value));

			// Writing field text does not fire the onEndEdit listeners, so these defaults are
			// shown without being raised.
			SetImageDefaults(null, ImageScale, ImageAlpha);
			SetLineRenderingDefaults(0.1f, 1f);
		}

		public void SetImageDefaults(Sprite image, float scale, float alpha)
		{
			TemplateImage = image;
			ImageScale = scale;
			ImageAlpha = alpha;
			// A sprite whose name matches no loaded template gives -1 from FindIndex, so the next
			// right cycle starts again at index 0.
			TemplateIndex = image == null ? -1 : System.Array.FindIndex(Templates, x => x.name == image.name);
			GetChild<Text>("label (template name)").text = image == null ? "none" : image.name;
			SetValue("input field (template scale)", scale);
			SetValue("input field (template alpha)", alpha);
		}

		public void SetLineRenderingDefaults(float width, float alpha)
		{
			SetValue("input field (line width)", width);
			SetValue("input field (line alpha)", alpha);
		}

		private void SetTemplate(int index)
		{
			// Stays within the templates found; none found leaves the picture unset.
			if (index < 0 || index >= Templates.Length)
			{
				return;
			}

			TemplateIndex = index;
			Texture2D texture = Templates[index];
			// The sprite pivots on its centre and takes the texture's name, so SetImageDefaults
			// can find its index again by that name.
			TemplateImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * .5f);
			TemplateImage.name = texture.name;
			GetChild<Text>("label (template name)").text = texture.name;
			BroadcastImageConfigured();
		}

		private void BroadcastImageConfigured()
		{
			// Until a template is chosen nothing is raised; scale or alpha edits made before then
			// are kept and sent with the first picture.
			if (TemplateImage != null)
			{
				OnImageConfigured?.Invoke(TemplateImage, ImageScale, ImageAlpha);
			}
		}

		/// <summary>
		/// A value that is not a number is ignored.
		/// </summary>
		private void ListenToValue(string fieldName, System.Action<float> onValue)
		{
			GetChild<InputField>(fieldName).onEndEdit.AddListener(text =>
			{
				// For example "0.5" parses to 0.5 on any locale, while "0,5" fails and the edit is
				// dropped.
				if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
				{
					onValue(value);
				}
			});
		}

		private void SetValue(string fieldName, float value)
		{
			GetChild<InputField>(fieldName).text = value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
