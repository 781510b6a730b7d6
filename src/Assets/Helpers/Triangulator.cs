using System.Collections.Generic;
using UnityEngine;

namespace Assets.Helpers
{
    /// <summary>
    /// Triangulates a simple polygon outline by ear clipping. The indices refer to the outline's
    /// points, and each triangle turns clockwise, so the top faces up when the outline lies on
    /// the XZ plane.
    /// </summary>
    public class Triangulator
    {
        private readonly Vector2[] points;

        public Triangulator(Vector2[] points)
        {
            this.points = points;
        }

        public int[] Triangulate()
        {
            var indices = new List<int>();
            var n = points.Length;
            if (n < 3)
                return indices.ToArray();

            // Work on a counter-clockwise ring, so every ear is a left turn.
            var ccw = Area() > 0;
            var ring = new List<int>();
            for (int i = 0; i < n; i++)
                ring.Add(ccw ? i : n - 1 - i);

            while (ring.Count > 3)
            {
                var clipped = false;
                for (int i = 0; i < ring.Count; i++)
                {
                    int a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
                    if (IsEar(a, b, c, ring))
                    {
                        indices.Add(a);
                        indices.Add(c);
                        indices.Add(b);
                        ring.RemoveAt(i);
                        clipped = true;
                        break;
                    }
                }
                // A self-crossing outline has no ear left; the rest is left out.
                if (!clipped)
                    return indices.ToArray();
            }
            indices.Add(ring[0]);
            indices.Add(ring[2]);
            indices.Add(ring[1]);
            return indices.ToArray();
        }

        /// <summary>
        /// Twice the signed area: positive when the outline runs counter-clockwise.
        /// </summary>
        private float Area()
        {
            float area = 0;
            for (int i = 0; i < points.Length; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % points.Length];
                area += p.x * q.y - q.x * p.y;
            }
            return area;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        }

        private bool IsEar(int a, int b, int c, List<int> ring)
        {
            if (Cross(points[a], points[b], points[c]) <= 0)
                return false;
            foreach (var p in ring)
            {
                if (p == a || p == b || p == c)
                    continue;
                if (Cross(points[a], points[b], points[p]) >= 0 && Cross(points[b], points[c], points[p]) >= 0 && Cross(points[c], points[a], points[p]) >= 0)
                    return false;
            }
            return true;
        }
    }
}
