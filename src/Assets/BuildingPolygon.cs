/*
 * Builds a flat mesh from a polygon outline and installs it on the attached MeshFilter. The
 * points, converted by ToVector2xz, are triangulated for the fill, and every vertex is set to
 * height 0.2. A second copy of the vertex ring is then appended so each outline edge also gets a
 * strip of two triangles.
 */
using Assets.Helpers;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    class BuildingPolygon : MonoBehaviour
    {
        public void Initialize(List<Vector3> verts)
        {
            GetComponent<MeshFilter>().mesh = CreateMesh(verts);
        }

        private static Mesh CreateMesh(List<Vector3> verts)
        {
            var t = new Triangulator(verts.Select(x => x.ToVector2xz()).ToArray());
            var mesh = new Mesh();

            var vertices = verts.Select(x => new Vector3(x.x, 0.2f, x.z)).ToList();
            var tris = t.Triangulate().ToList();
            var n = vertices.Count;
            for (int i = 0; i < n; i++)
            {
                var vec = vertices[i];
				vertices.Add (new Vector3(vec.x, 0.2f, vec.z));
            }
            // Edge i gets triangles (i, i+n, i+n+1) and (i, i+n+1, i+1). The lines after the loop
            // close the last edge by wrapping to 0 and n: with n = 4 they add (3, 4, 0) and (3, 7,
            // 4).
            for (int i = 0; i < n - 1; i++)
            {
                tris.Add(i);
                tris.Add(i + n);
                tris.Add(i + n + 1);
                tris.Add(i);
                tris.Add(i + n + 1);
                tris.Add(i + 1);
            }
            tris.Add(n - 1);
            tris.Add(n);
            tris.Add(0);
            tris.Add(n - 1);
            tris.Add(n + n - 1);
            tris.Add(n);

            mesh.vertices = vertices.ToArray();
            mesh.triangles = tris.ToArray();
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();

            return mesh;
        }
    }
}
