// Stand-in for the engine's 2D physics queries: point and ray hit tests against box, circle and
// polygon colliders in world space (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public bool OverlapPoint(Vector2 point)
        {
            Vector2 local = (Vector2)transform.InverseTransformPoint(point) - offset;
            return ContainsLocal(local);
        }
        internal virtual bool ContainsLocal(Vector2 p) => false;
        internal virtual Rect LocalRect => new Rect(0, 0, 0, 0);
        public Bounds bounds
        {
            get
            {
                var r = LocalRect;
                var b = new Bounds(transform.TransformPoint(r.min + offset), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(r.max + offset));
                b.Encapsulate(transform.TransformPoint(new Vector2(r.xMin, r.yMax) + offset));
                b.Encapsulate(transform.TransformPoint(new Vector2(r.xMax, r.yMin) + offset));
                return b;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Rect LocalRect => new Rect(-size / 2, size);
        internal override bool ContainsLocal(Vector2 p) => Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Rect LocalRect => new Rect(-radius, -radius, radius * 2, radius * 2);
        internal override bool ContainsLocal(Vector2 p) => p.sqrMagnitude <= radius * radius;
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
        public void SetPath(int index, Vector2[] path) { pathCount = Math.Max(pathCount, index + 1); paths[index] = path; }
        internal override Rect LocalRect
        {
            get
            {
                var all = paths.SelectMany(p => p).ToArray();
                if (all.Length == 0) return new Rect(0, 0, 0, 0);
                var min = all.Aggregate(Vector2.Min); var max = all.Aggregate(Vector2.Max);
                return new Rect(min, max - min);
            }
        }
        internal override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            foreach (var path in paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                    if ((path[i].y > p.y) != (path[j].y > p.y) && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
            return inside;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            EngineLoop.AllObjects(false).Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled && (queriesHitTriggers || !c.isTrigger));

        /// <summary>Colliders under a world point, nearest to the camera (smallest z) first, later-made first.</summary>
        internal static List<Collider2D> HitsAt(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => c.OverlapPoint(point)).Select((c, i) => (c, i))
                .OrderBy(p => p.c.transform.position.z).ThenByDescending(p => p.i).Select(p => p.c).ToList();

        public static Collider2D OverlapPoint(Vector2 point) => HitsAt(point).FirstOrDefault();
        /// <summary>
        /// Each collider is tested by its world-space bounding box, not its shape, so a point just
        /// outside a circle's corner region still counts; Unity tests the real shape.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders(DefaultRaycastLayers).Where(c => Vector2.Distance(c.bounds.ClosestPoint(point), point) <= radius).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            // Marches along the ray in small steps; a zero direction is a point test.
            var hits = new List<RaycastHit2D>();
            var seen = new HashSet<Collider2D>();
            // Hits are found by sampling every 0.01 units, up to at most 1000, so point and
            // distance are only as exact as a step and a collider thinner than a step can be
            // missed; Unity computes exact intersections over the whole distance.
            float step = 0.01f, max = direction == Vector2.zero ? 0 : Math.Min(distance, 1000);
            var dir = direction.normalized;
            for (float d = 0; d <= max; d += step)
                foreach (var c in HitsAt(origin + dir * d, layerMask))
                    if (seen.Add(c)) hits.Add(new RaycastHit2D { collider = c, point = origin + dir * d, distance = d });
            return hits.ToArray();
        }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask = DefaultRaycastLayers)
        {
            // Only the x and y of the ray's origin are tested, with direction and distance ignored
            // and the distance left at 0, while Unity intersects the 3D ray with each collider;
            // the two agree for rays that run along the z axis.
            var c = HitsAt(ray.origin, layerMask).FirstOrDefault();
            return c == null ? default : new RaycastHit2D { collider = c, point = ray.origin };
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
