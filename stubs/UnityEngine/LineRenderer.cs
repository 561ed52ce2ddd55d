// Stand-in for UnityEngine.LineRenderer: keeps its positions and widths, draws nothing, and bakes
// them into a flat strip mesh (in the XY plane) for a MeshCollider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LineAlignment { View, TransformZ }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public LineAlignment alignment { get; set; }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] points) { positionCount = points.Length; Array.Copy(points, positions, points.Length); }

        /// <summary>Two vertices a point, half the width to each side of the line, joined in triangles.</summary>
        public void BakeMesh(Mesh mesh, bool useTransform = false)
        {
            var vertices = new List<Vector3>();
            var triangles = new List<int>();
            for (int i = 0; i < positions.Length; i++)
            {
                var along = positions[Math.Min(i + 1, positions.Length - 1)] - positions[Math.Max(i - 1, 0)];
                var side = new Vector3(-along.y, along.x, 0).normalized;
                float width = Mathf.Lerp(startWidth, endWidth, positions.Length > 1 ? (float)i / (positions.Length - 1) : 0);
                vertices.Add(positions[i] + side * width / 2);
                vertices.Add(positions[i] - side * width / 2);
                if (i > 0) triangles.AddRange(new[] { 2 * i - 2, 2 * i - 1, 2 * i, 2 * i - 1, 2 * i + 1, 2 * i });
            }
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
        }
    }
}
