using UnityEngine;

namespace GoMap
{
    /// <summary>
    /// A flat strip of the given width along verts, built into this object's MeshFilter.
    /// </summary>
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class SimpleRoad : MonoBehaviour
    {
        public Vector3[] verts;
        public float width;

        public void load()
        {
            var n = verts.Length;
            var vertices = new Vector3[n * 2];
            var triangles = new int[n < 2 ? 0 : (n - 1) * 6];
            for (int i = 0; i < n; i++)
            {
                // The side direction at a point is square to the road through its neighbours.
                var along = (verts[i < n - 1 ? i + 1 : i] - verts[i > 0 ? i - 1 : i]).normalized;
                var side = new Vector3(along.z, 0, -along.x) * (width / 2);
                vertices[2 * i] = verts[i] - side;
                vertices[2 * i + 1] = verts[i] + side;
            }
            for (int i = 0; i < n - 1; i++)
            {
                int l = 2 * i, r = 2 * i + 1;
                triangles[6 * i] = l;
                triangles[6 * i + 1] = l + 2;
                triangles[6 * i + 2] = r;
                triangles[6 * i + 3] = r;
                triangles[6 * i + 4] = l + 2;
                triangles[6 * i + 5] = r + 2;
            }
            var mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.RecalculateNormals();
            GetComponent<MeshFilter>().mesh = mesh;
        }
    }
}
