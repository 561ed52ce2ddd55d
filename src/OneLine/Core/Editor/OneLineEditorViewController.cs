using OneLine.Core.UI;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// view controller of the editor views (editor, settings, save, load)
	/// </summary>
	public class OneLineEditorViewController : OneLineUIViewController
	{
	}
}
