/*
 * Builds map meshes on bare GameObjects, outside the game flow. The L-shaped Outline goes into a
 * building, a park and a water polygon. A three-point polyline goes into two roads, using a Layer
 * whose only rendering option is for major_road. TopArea checks the top's winding and area.
 */
using System.Collections.Generic;
using System.Linq;
using Assets;
using GoMap;
using UnityEngine;
using Xunit;

/// <summary>The map's building, park, water and road meshes.</summary>
public class MeshTests : GameTest
{
    /// <summary>An L-shaped outline, so the triangulation has a reflex corner to get round.</summary>
    static readonly List<Vector3> Outline = new List<Vector3>
    {
        new Vector3(0, 5, 0), new Vector3(0, 5, 10), new Vector3(10, 5, 10), new Vector3(10, 5, 6), new Vector3(4, 5, 6), new Vector3(4, 5, 0)
    };

    /// <summary>
    /// Sums half the y of each cross product over the first triangles; positive totals mean normals
    /// point up.
    /// </summary>
    static float TopArea(Mesh mesh, int triangles)
    {
        float area = 0;
        for (int i = 0; i < triangles * 3; i += 3)
        {
            Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
            area += Vector3.Cross(b - a, c - a).y / 2;
        }
        return area;
    }

    [Fact]
    public void PolygonsGetATriangulatedTopAndWalls()
    {
        GameObject building = new GameObject("building"), park = new GameObject("park"), water = new GameObject("water");
        building.AddComponent<BuildingPolygon>().Initialize(Outline);
        park.AddComponent<ParkPolygon>().Initialize(Outline);
        water.AddComponent<WaterPolygon>().Initialize(Outline);
        foreach (var (go, height) in new[] { (building, 0.2f), (park, -0.15f), (water, -0.05f) })
        {
            Mesh mesh = go.GetComponent<MeshFilter>().mesh;
            Assert.NotNull(go.GetComponent<MeshRenderer>());
            // 12 vertices are the 6 outline points twice, all at the kind's height, not the
            // outline's y of 5.
            Assert.Equal(12, mesh.vertices.Length);
            Assert.All(mesh.vertices, v => Assert.Equal(height, v.y));
            // (6 - 2) * 3 = 12 top indices for four triangles, plus two triangles per side: 6 * 6
            // = 36.
            Assert.Equal((6 - 2) * 3 + 6 * 6, mesh.triangles.Length);
            // Clockwise seen from above, so the top's normal points up; 10 x 10 less 6 x 6.
            Assert.Equal(64, TopArea(mesh, 4), 3);
            // The last wall closes the ring, pairing outline point i with vertex i + 6: 5 and 11
            // with 0 and 6.
            Assert.Equal(new[] { 5, 6, 0, 5, 11, 6 }, mesh.triangles.Skip(mesh.triangles.Length - 6));
        }
    }

    [Fact]
    public void RoadsTakeTheKindsOptionsElseTheLayers()
    {
        // The extra materials copy a renderer's material, so all three share one shader.
        Material asphalt = new GameObject("m").AddComponent<MeshRenderer>().material;
        Material edge = new Material(asphalt), path = new Material(asphalt);
        Layer layer = new Layer
        {
            defaultWidth = 4, distanceFromFloor = 0.1f, defaultMaterial = path,
            renderingOptions = new[] { new RenderingOptions { kind = "major_road", lineWidth = 8, material = asphalt, outlineMaterial = edge, outlineWidth = 2 } }
        };
        List<Vector3> verts = new List<Vector3> { new Vector3(0, 3, 0), new Vector3(0, 3, 20), new Vector3(20, 3, 20) };

        RoadPolygon major = new GameObject("major").AddComponent<RoadPolygon>();
        major.Initialize(verts, "major_road", layer, 25);
        Mesh strip = major.GetComponent<MeshFilter>().mesh;
        // Two vertices per polyline point, one road width apart: 8 for major_road.
        Assert.Equal(6, strip.vertices.Length);
        Assert.Equal(8, Vector3.Distance(strip.vertices[0], strip.vertices[1]), 3);
        Assert.Equal(0.025f, major.transform.position.y, 4);
        Assert.Same(asphalt, major.GetComponent<Renderer>().sharedMaterial);
        // The order 25 sets asphalt's queue to -25 and the outline's to -24, one step later.
        Assert.Equal(-25, asphalt.renderQueue);
        Transform outline = major.transform.Find("outline");
        Mesh outer = outline.GetComponent<MeshFilter>().mesh;
        // The outline is the road width plus the outline width: 8 + 2 = 10.
        Assert.Equal(10, Vector3.Distance(outer.vertices[0], outer.vertices[1]), 3);
        Assert.Equal(-24, edge.renderQueue);
        Assert.Equal(0.0f, outline.position.y, 4);

        RoadPolygon lane = new GameObject("lane").AddComponent<RoadPolygon>();
        // footway has no option, so the layer's width 4, floor distance 0.1 and default material
        // apply, with no outline child.
        lane.Initialize(verts, "footway", layer, 30);
        Assert.Equal(4, Vector3.Distance(lane.GetComponent<MeshFilter>().mesh.vertices[0], lane.GetComponent<MeshFilter>().mesh.vertices[1]), 3);
        Assert.Equal(0.1f, lane.transform.position.y, 4);
        Assert.Same(path, lane.GetComponent<Renderer>().sharedMaterial);
        Assert.Null(lane.transform.Find("outline"));
    }
}
