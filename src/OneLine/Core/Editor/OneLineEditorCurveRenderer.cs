using System.Collections.Generic;
using UnityEngine;
using OneLine.Core.Curve;
using OneLine.Utils;

namespace OneLine.Core.Editor
{
	/// <summary>
	/// Oneline editor curve renderer.
	/// </summary>
	/// <summary>
	/// Draws a visual representation of a OneLineCurve at runtime, for use in the editor.
	/// </summary>
	public class OneLineEditorCurveRenderer : MonoBehaviour
	{
		/// <summary>
		/// Gets the spline being drawn at runtime.
		/// </summary>
		/// <value>The spline being rendered.</value>
		public OneLineCurve Spline { get; protected set; }
		
		/// <summary>
		/// Gets the resolution.
		/// </summary>
		/// <value>The resolution.</value>
		int Resolution { get; set; }
		
		/// <summary>
		/// The line renderer.
		/// </summary>
		public LineRenderer LineRenderer { get; private set; }
		
		/// <summary>
		/// Gets the line collider.
		/// </summary>
		/// <value>The collider we can use for editor raycast based selection.</value>
		public MeshCollider LineCollider { get; private set; }
		
		private float m_LineAlpha = 1f;
		/// <summary>
		/// Gets the line alpha.
		/// </summary>
		/// <value>The alpha of the rendered line.</value>
		public float LineAlpha { get{ return m_LineAlpha; } private set{ m_LineAlpha = value; } }
		
		/// <summary>
		/// Create the specified spline, width and resolution.
		/// </summary>
		/// <param name="spline">Spline.</param>
		/// <param name="width">Width.</param>
		/// <param name="resolution">Resolution.</param>
		public static OneLineEditorCurveRenderer Create(OneLineCurve spline, float width = 0.1f, int resolution = 12)
		{
			// The renderer lives under the curve's transform, so it goes with the curve in the
			// hierarchy.
			var splineRenderer = Utils.GameObjectUtils.Create("OneLineEditorCurveRenderer", Vector3.zero).AddComponent<OneLineEditorCurveRenderer>();
			
			splineRenderer.Spline = spline;
			splineRenderer.Resolution = resolution;
			
			// Place it in the hierarchy
			splineRenderer.transform.SetParent(spline.transform);
			
			// Line Renderer
			splineRenderer.LineRenderer = splineRenderer.gameObject.AddComponent<LineRenderer>();
			splineRenderer.LineRenderer.material = new Material(Shader.Find("Unlit/UnlitAlpha"));
			splineRenderer.LineRenderer.endColor = splineRenderer.LineRenderer.startColor = new Color(1f,1f,1f,1f);
			splineRenderer.LineRenderer.material.mainTexture = Texture2D.whiteTexture;
			splineRenderer.LineRenderer.startWidth = splineRenderer.LineRenderer.endWidth = width;
			
			// Line Collider
			splineRenderer.LineCollider = splineRenderer.gameObject.AddComponent<MeshCollider>();
			// Stays disabled here; a mesh is baked into it on every redraw so it is ready once
			// something enables it for raycast selection.
			splineRenderer.LineCollider.enabled = false;
			
			// Draw the spline
			splineRenderer.UpdateSplineRenderer();
			
			return splineRenderer;
		}
		
		/// <summary>
		/// Updates the spline renderer.
		/// </summary>
		public void UpdateSplineRenderer()
		{
			if(Spline == null)
			{
				return;
			}
			
			var resolution = Resolution;
			// Bezier splines are sampled Resolution times per control point; for example, 4 points
			// at resolution 12 give 48 steps.
			if(Spline.GetComponent<OneLineCubicBezierSpline>() != null)
				resolution = Spline.GetComponentInParent<OneLineCubicBezierSpline>().ControlPoints.Count * Resolution;

			var positions = new List<Vector3>();
			var step = 1F/resolution;
			var time = 0F;
			// Float steps can stop just short of 1, so the end point is always appended
			// afterwards; the last sample can therefore appear twice.
			while (time <= 1F) {
				positions.Add(Spline.Evaluate(time));
				time += step;
			}
			
			positions.Add(Spline.Evaluate(1f));
			
			LineRenderer.positionCount = positions.Count;
			LineRenderer.SetPositions(positions.ToArray());
			
			// The collider mesh is rebaked on every update so clicks follow the curve's current
			// shape.
			LineCollider.sharedMesh = GetMeshFromeLineRenderer();
		}

		/// <summary>
		/// Sets the color.
		/// </summary>
		/// <param name="color">Color.</param>
        public void SetColor(Color color)
		{
            LineRenderer.material.color = color;
		}

		/// <summary>
		/// Sets the width.
		/// </summary>
		/// <param name="width">Width.</param>
		public void SetWidth(float width)
		{
            LineRenderer.startWidth = LineRenderer.endWidth = width;
		}

		/// <summary>
		/// Sets the alpha.
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		public void SetAlpha(float alpha)
		{
			// Only stored here; it takes effect on the next SetSelectedColor or SetDeselectedColor
			// call.
			LineAlpha = alpha;
		}

		/// <summary>
		/// Sets the rendering color of the line to emphasize its selection state.
		/// </summary>
		public void SetSelectedColor()
		{
            SetColor(new Color(1f,1f,1f,LineAlpha));
		}

		/// <summary>
		/// Sets the color of the renderer to emphasize the ine is no longer selected.
		/// </summary>
		public void SetDeselectedColor()
		{
            // Unselected lines use half the alpha; an alpha of 1 draws them at 0.5.
            SetColor(new Color(1f,1f,1f,LineAlpha/2));
		}

		/// <summary>
		/// Gets or sets the cached mesh.
		/// </summary>
		/// <value>Cached shared mesh, we don't want to free it and cause Unity to GC it later.</value>
		private Mesh CachedMesh { get; set; }

		/// <summary>
		/// Gets the mesh from the line renderer.
		/// </summary>
		/// <returns>The mesh from eile renderer.</returns>
		private Mesh GetMeshFromeLineRenderer ()
		{
			// One mesh is reused across rebakes instead of allocating a new one on every update.
			if( CachedMesh == null )
				CachedMesh = new Mesh();

			LineRenderer.BakeMesh(CachedMesh, false);
			return CachedMesh;
		}
	}
}
