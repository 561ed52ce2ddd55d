using System.Collections.Generic;
using UnityEngine;

namespace OneLine.Core.Curve
{
	/// <summary>
	/// preview curve renderer displays the locations of curves
	/// </summary>
	public class OneLinePreviewCurveRenderer : MonoBehaviour
	{
		#region static methods
		public static OneLinePreviewCurveRenderer Create()
		{
			return Create(Color.white, 0.15f);
		}

		public static OneLinePreviewCurveRenderer Create(Color color, float width)
		{
			OneLinePreviewCurveRenderer renderer = Utils.GameObjectUtils.Create(
																nameof(OneLineCurveRenderer),
																Vector3.zero).AddComponent<OneLinePreviewCurveRenderer>();

			renderer.Points = new List<Vector3>();

			// An alpha-blended unlit shader with a white texture lets the material colour, and its
			// alpha, set how the line looks.
			renderer.LineMaterial = new Material(Shader.Find("Unlit/UnlitAlpha"));
			renderer.LineMaterial.color = color;
			renderer.LineMaterial.mainTexture = Texture2D.whiteTexture;

			renderer.LineRenderer = renderer.gameObject.AddComponent<LineRenderer>();
			renderer.LineRenderer.material = renderer.LineMaterial;

			// TransformZ turns the line to face the object's Z axis, not the camera, so it stays
			// flat in the 2D plane.
			renderer.LineRenderer.alignment = LineAlignment.TransformZ;

			renderer.LineRenderer.startWidth = renderer.LineRenderer.endWidth = width;

			renderer.LineRenderer.sortingLayerName = "game_0";

			return renderer;
		}
		#endregion
		/// <summary>
		/// material used by the line renderer
		/// </summary>
		Material LineMaterial { get; set; }

		/// <summary>
		/// line renderer used to show the line
		/// </summary>
		public LineRenderer LineRenderer { get; private set; }

		/// <summary>
		/// points belonging to the shape
		/// </summary>
		List<Vector3> Points { get; set; }


		/// <summary>
		/// adds a point to the curve
		/// </summary>
		/// <param name="point"></param>
		public void AddPoint(Vector3 point)
		{
			/// add the point to the list of points...
			Points.Add(point);
			
			/// set the line renderers' vertex count and update its position information...
			int cnt = Points.Count;
			LineRenderer.positionCount = cnt;

			for (int index = 0; index < cnt; ++index)
			{
				LineRenderer.SetPosition(index, Points[index]);
			}
		}

		public void SetColor(Color color)
		{
			LineMaterial.color = color;
		}

		void OnDestroy()
		{
			Destroy(LineMaterial);
		}
	}
}
