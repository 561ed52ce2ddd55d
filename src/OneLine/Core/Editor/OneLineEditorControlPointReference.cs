using OneLine.Core.Curve;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// One curve an editor control point belongs to, and the point's index within that curve.
	/// </summary>
	public class OneLineEditorControlPointReference
	{
		public OneLineCurve Curve;

		public int ControlPointIndex;
	}
}
