/*
 * Builds a GameObject carrying a LineRenderer with its own unlit material, then grows the drawn
 * line one point at a time through AddPoint. Colour and width can be changed later through that
 * material and renderer. Instances must come from Create, which sets up the point list, material
 * and renderer that the other methods use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace OneLine.Core.Curve
{
	/// <summary>
	/// curve renderer displays the part of a curve the player has drawn
	/// </summary>
	public class OneLineCurveRenderer : MonoBehaviour
	{
		public static OneLineCurveRenderer Create(Color color, float width)
		{
			OneLineCurveRenderer renderer = Utils.GameObjectUtils.Create(
																nameof(OneLineCurveRenderer),
																Vector3.zero).AddComponent<OneLineCurveRenderer>();

			renderer.Points = new List<Vector3>();

			// Each renderer gets a new material, so SetColor changes only this line; the white
			// texture lets the material colour show unaltered.
			renderer.LineMaterial = new Material(Shader.Find("Unlit/UnlitAlpha"));
			renderer.LineMaterial.color = color;
			renderer.LineMaterial.mainTexture = Texture2D.whiteTexture;

			renderer.LineRenderer = renderer.gameObject.AddComponent<LineRenderer>();
			renderer.LineRenderer.material = renderer.LineMaterial;
			renderer.LineRenderer.alignment = LineAlignment.TransformZ;
			renderer.LineRenderer.startWidth = renderer.LineRenderer.endWidth = width;
			renderer.LineRenderer.sortingLayerName = "game_0";

			return renderer;
		}

		Material LineMaterial { get; set; }

		public LineRenderer LineRenderer { get; private set; }

		List<Vector3> Points { get; set; }

		public void AddPoint(Vector3 point)
		{
			Points.Add(point);
			// positionCount is raised before SetPosition so the new last index is in range;
			// earlier positions keep their values.
			LineRenderer.positionCount = Points.Count;
			LineRenderer.SetPosition(Points.Count - 1, point);
		}

		public void SetColor(Color color)
		{
			LineMaterial.color = color;
		}

		public void SetWidth(float width)
		{
			LineRenderer.startWidth = LineRenderer.endWidth = width;
		}
	}
}
