using Assets.Helpers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets
{
    // Ensure we have the necessary components to display our mesh
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    class WaterPolygon : MonoBehaviour
    {
        /// <summary>
        /// Initialize our mesh with the given vertices
        /// </summary>
        /// <param name="verts"></param>
        public void Initialize(List<Vector3> verts)
        {
            GetComponent<MeshFilter>().mesh = CreateMesh(verts);
        }

        /// <summary>
        /// Create our Mesh using the given vertices. This will triangulate the mesh and set
        /// the necessary boilerplate for us to be able to render.
        /// </summary>
        /// <param name="verts">The original Vector3 coordinates</param>
        /// <returns></returns>
        private static Mesh CreateMesh(List<Vector3> verts)
        {
            // Triangulation runs on the outline projected onto the XZ plane, so its indices
            // address the first count vertices, which keep the input order.
            var tri = new Triangulator(verts.Select(x => x.ToVector2xz()).ToArray());
            var mesh = new Mesh();
            // Every vertex is flattened to a height of -0.05, whatever its input y.
            var vecs = verts.Select(x => new Vector3(x.x, -.05f,x.z)).ToList();
            var indices = tri.Triangulate().ToList();
            // The count is taken before the loop appends, so only the original ring is copied, and
            // vertex i's copy sits at i + count.
            int count = vecs.Count;
            for (int i = 0; i < count; i++)
            {
                var c = vecs[i];
                vecs.Add(new Vector3(c.x, -.05f, c.z));
            }
            // Each quad joins ring edge i to i+1 with their copies, as two triangles.
            for (int i=0;i<count - 1; ++i)
            {
                indices.Add(i);
                indices.Add(i + count);
                indices.Add(i + count + 1);
                indices.Add(i);
                indices.Add(i + count + 1);
                indices.Add(i + 1);
            }
            // Closes the ring from the last vertex back to vertex 0; with count 4 this adds
            // (3,4,0) and (3,7,4).
            indices.Add(count-1);
            indices.Add(count);
            indices.Add(0);
            indices.Add(count-1);
            indices.Add(count + count-1);
            indices.Add(count);

            mesh.vertices = vecs.ToArray();
            mesh.triangles = indices.ToArray();
            // Normals need the triangles, so this must follow the assignment above.
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
