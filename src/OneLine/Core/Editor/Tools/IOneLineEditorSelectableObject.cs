namespace OneLine.Core.Editor.Tools
{
	/// <summary>
	/// Marks editor objects the tools can pick.
	/// </summary>
	public interface IOneLineEditorSelectableObject
	{
	}
}
