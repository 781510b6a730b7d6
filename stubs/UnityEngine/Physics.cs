// Stand-in for the Unity engine's Camera projection, colliders, Rigidbody, Physics.Raycast,
// trigger enters and LayerMask. There is no renderer: Camera.Render draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public int cullingMask = -1;
        public bool useOcclusionCulling = true;
        public RenderTexture targetTexture;

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>The stand-in has no renderer.</summary>
        public void Render() { }

        /// <summary>Half the view's height and width at a distance of one unit (perspective) or
        /// at any distance (orthographic).</summary>
        Vector2 HalfExtent(float distance)
        {
            float h = orthographic ? orthographicSize : distance * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector2 half = HalfExtent(p.z);
            Vector3 local = new Vector3((2 * p.x / pixelWidth - 1) * half.x, (2 * p.y / pixelHeight - 1) * half.y, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfExtent(local.z);
            return new Vector3((local.x / half.x + 1) / 2 * pixelWidth, (local.y / half.y + 1) / 2 * pixelHeight, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1));
            return new Ray(near, far - near);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The collider's bounding box, around its bounding sphere.</summary>
        public Bounds bounds { get { return new Bounds(Center, Vector3.one * (2 * Radius)); } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.asset; } }

        internal virtual Vector3 Center { get { return transform.position; } }
        internal virtual float Radius { get { return 0; } }

        internal static float MaxScale(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }

        /// <summary>Distance along the ray to the bounding sphere, or -1.</summary>
        internal virtual float Hit(Ray ray)
        {
            Vector3 oc = ray.origin - Center;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius * Radius;
            float disc = b * b - c;
            if (disc < 0)
                return -1;
            float t = -b - MathF.Sqrt(disc);
            return t >= 0 ? t : c <= 0 ? 0 : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override float Radius { get { return Vector3.Scale(size, transform.lossyScale).magnitude / 2; } }

        /// <summary>Slab test in the box's own space, where it is axis-aligned.</summary>
        internal override float Hit(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - transform.InverseTransformPoint(ray.origin);
            float tMin = 0, tMax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i])
                        return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        internal override float Radius { get { return radius * MaxScale(transform.lossyScale); } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }
        /// <summary>
        /// A character controller is treated as a sphere of radius max(radius, height / 2), not the
        /// capsule Unity uses. With the defaults, 0.5 and 2, that is a sphere of radius 1 times the
        /// largest scale.
        /// </summary>
        internal override float Radius { get { return Math.Max(radius, height / 2) * MaxScale(transform.lossyScale); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        /// <summary>The nearest live collider on the ray whose layer is in the mask, triggers too.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            // The default mask of -1 includes the Ignore Raycast layer, which Unity's default mask
            // leaves out. A collider that contains the ray's origin is hit at distance 0 here,
            // where Unity does not detect it.
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Live || (layerMask & 1 << c.gameObject.layer) == 0)
                    continue;
                float t = c.Hit(ray);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Moves each rigidbody by gravity and velocity, then sends OnTriggerEnter to both
        /// sides of each new overlap between its colliders and a trigger.</summary>
        internal static void Step()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.useGravity)
                    rb.velocity += gravity * Time.deltaTime;
                // Rigidbodies pass through solid colliders, since there is no collision response.
                // angularVelocity never turns the body, unlike in Unity's simulation.
                rb.transform.position += rb.velocity * Time.deltaTime;
                foreach (Collider a in rb.GetComponentsInChildren<Collider>())
                    foreach (Collider b in all)
                    {
                        if (!a.Live || !b.Live || a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger)
                            continue;
                        if (Vector3.Distance(a.Center, b.Center) > a.Radius + b.Radius)
                            continue;
                        now.Add((a, b));
                        // Only OnTriggerEnter is sent. Unity also sends OnTriggerStay and
                        // OnTriggerExit, and tests the colliders' real shapes rather than bounding
                        // spheres.
                        if (!touching.Contains((a, b)))
                        {
                            Send(a.gameObject, b);
                            Send(b.gameObject, a);
                        }
                    }
            }
            touching = now;
        }

        static void Send(GameObject target, Collider other)
        {
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour m && m.live)
                    Engine.Call(m, "OnTriggerEnter", other);
        }
    }

    public static class LayerMask
    {
        static Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>A name Unity does not build in gets the next free index from 8 on.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!layers.TryGetValue(layerName, out layer))
                layers[layerName] = layer = 8 + layers.Count - 5;
            return layer;
        }
    }
}
