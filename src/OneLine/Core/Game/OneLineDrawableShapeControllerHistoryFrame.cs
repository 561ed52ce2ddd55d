using System.Collections.Generic;
using OneLine.Core.Curve;

namespace OneLine.Core.Game
{
	/// <summary>
	/// one completed curve of a stroke: the direction it was drawn in and the lines that were
	/// open at the end it was left from
	/// </summary>
	public class OneLineDrawableShapeControllerHistoryFrame
	{
		public OneLineCurve Curve;

		public int Direction;

		public List<OneLineCurve> Potentials;
	}
}
