// Stand-in for the engine's 3D physics queries: Physics.Raycast against the triangles of enabled
// MeshColliders (no simulation).
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest hit along the ray among the enabled mesh colliders of active objects.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            // Triangles count from either side and every layer is searched, while Unity by default
            // skips the back faces of mesh colliders (queriesHitBackfaces is false).
            foreach (var c in EngineLoop.AllObjects(false).SelectMany(g => g.GetComponents<MeshCollider>()).Where(c => c.enabled && c.sharedMesh != null))
            {
                var v = c.sharedMesh.vertices.Select(p => c.transform.TransformPoint(p)).ToArray();
                var t = c.sharedMesh.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                    if (Intersect(ray, v[t[i]], v[t[i + 1]], v[t[i + 2]], out float d) && d <= best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d };
                    }
            }
            return hitInfo.collider != null;
        }

        // Möller–Trumbore, both faces.
        static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance)
        {
            distance = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f) return false;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(ray.direction, q) / det;
            if (w < 0 || u + w > 1) return false;
            distance = Vector3.Dot(e2, q) / det;
            return distance >= 0;
        }
    }
}
