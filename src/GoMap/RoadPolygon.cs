/*
 * Configures a road strip for one road kind. The first rendering option of the layer whose kind
 * matches overrides the layer's default width, material, floor height and outline. A SimpleRoad
 * component builds the strip from the vertices flattened to y = 0, and the object is raised to the
 * chosen height. With an outline material, a child gets a wider strip just under the road, and
 * sort orders both through render queues.
 */
using GoMap;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoMap
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class RoadPolygon : MonoBehaviour
    {
        public List<Vector3> _verts;

        public void Initialize(List<Vector3> verts, string kind, Layer layer, int sort)
        {
            _verts = verts;
            


            RenderingOptions renderingOptions = null;
            foreach (var ro in layer.renderingOptions)
            {
                if (ro.kind == kind)
                {
                    renderingOptions = ro;
                    break;
                }
            }

            float rod_width = layer.defaultWidth;
            float rod_distanceFromFloor = layer.distanceFromFloor;
            var rod_material = layer.defaultMaterial;

            var rod_outline = layer.defaultOutline;
            // Outline width is the road width plus the extra outline width, and it is recomputed
            // below once an override changes the road width.
            var rod_ol_width = rod_width + layer.defaultOutlineWidth;
            if (renderingOptions != null)
            {
                rod_width = renderingOptions.lineWidth;
                rod_material = renderingOptions.material;
                rod_distanceFromFloor = renderingOptions.distanceFromFloor;
                rod_outline = renderingOptions.outlineMaterial;
                rod_ol_width = rod_width + renderingOptions.outlineWidth;

            }
            if (rod_distanceFromFloor == 0)
            {
                // A zero height falls back to sort / 1000, so sort 250 lifts the road 0.25 units.
                rod_distanceFromFloor = ((float)sort) / 1000;
            }
            // The render queue is set on the Material object itself, so every renderer sharing
            // that material sees the same value.
            rod_material.renderQueue = -sort;





            var sr = gameObject.AddComponent<SimpleRoad>();
            sr.verts = verts.Select(x => new Vector3(x.x, 0, x.z)).ToArray();
            sr.width = rod_width;
            sr.load();

            var v = transform.position;
            v.y = rod_distanceFromFloor;
            transform.position = v;

            gameObject.GetComponent<Renderer>().material = rod_material;

            // Outline
            if (rod_outline != null)
            {
                CreateRoadOutline(verts, rod_outline, rod_ol_width, sort, rod_distanceFromFloor);
            }
        }

        GameObject CreateRoadOutline(List<Vector3> verts, Material material, float width, int sort, float y)
        {
            var go = new GameObject("outline");
            go.transform.parent = transform;

            // The outline queue is one above the road's: sort 5 gives -5 for the road and -4 for
            // its outline.
            material.renderQueue = -(sort - 1);


            var sr = go.AddComponent<SimpleRoad>();
            sr.verts = verts.Select(x => new Vector3(x.x, 0, x.z)).ToArray();
            sr.width = width;
            sr.load();

            var v = go.transform.position;
            // The child keeps a parent-relative offset 0.025 below the road.
            v.y = -0.025f;
            go.transform.localPosition = v;

            go.GetComponent<Renderer>().material = material;


            return go;
        }

    }
}
