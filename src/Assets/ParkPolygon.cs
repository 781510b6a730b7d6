/*
 * Builds the same kind of mesh as the building polygon, but at height -0.15. The ToVector2xz
 * points are triangulated for the fill, a second ring of vertices is appended, and two-triangle
 * strips join consecutive outline points, including the wrap from the last point back to the
 * first.
 */
using Assets.Helpers;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    class ParkPolygon : MonoBehaviour
    {
        public void Initialize(List<Vector3> verts)
        {
            GetComponent<MeshFilter>().mesh = CreateMesh(verts);
        }

        private static Mesh CreateMesh(List<Vector3> verts)
        {
            var t = new Triangulator(verts.Select(x => x.ToVector2xz()).ToArray());
            var mesh = new Mesh();

            // Every vertex sits at -0.15, which is 0.35 below the 0.2 used by the building
            // polygons.
            var vertices = verts.Select(x => new Vector3(x.x, -0.15f, x.z)).ToList();
            var tris = t.Triangulate().ToList();
            var n = vertices.Count;
            for (int i = 0; i < n; i++)
            {
                var vec = vertices[i];
                vertices.Add(new Vector3(vec.x, -0.15f, vec.z));
            }
            for (int i = 0; i < n - 1; i++)
            {
                tris.Add(i);
                tris.Add(i + n);
                tris.Add(i + n + 1);
                tris.Add(i);
                tris.Add(i + n + 1);
                tris.Add(i + 1);
            }
            // The closing pair needs at least one vertex: with an empty list n - 1 is -1, and the
            // index array refers to no vertex.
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
