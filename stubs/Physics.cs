// Stand-in for the Unity engine's physics: box-shaped colliders, rigidbodies moved by their
// velocity, raycasts, overlap queries, and trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        // The body's transform where the collider belongs to a Rigidbody, as in the engine.
        public Transform transform
        {
            get
            {
                Rigidbody body = collider.GetComponentInParent<Rigidbody>();
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// Every collider, spheres and capsules included, is treated as an axis-aligned box that
        /// ignores rotation in overlaps, raycasts and OverlapSphere alike, unlike Unity's exact,
        /// rotated shapes.
        /// </summary>
        internal abstract Vector3 Extents { get; }

        internal Vector3 Center
        {
            get { return this is BoxCollider b ? transform.position + b.center : transform.position; }
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = Center - other.Center, e = Extents + other.Extents;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        // Slab test of the ray against the box; a ray that starts inside misses.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 min = Center - Extents, max = Center + Extents;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Math.Min(exit, t2);
            }
            if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance)
                return false;
            float[] n = new float[3];
            n[axis] = d[axis] > 0 ? -1 : 1;
            hitInfo.point = ray.GetPoint(enter);
            hitInfo.normal = new Vector3(n[0], n[1], n[2]);
            hitInfo.distance = enter;
            hitInfo.collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Extents
        {
            get { return size * 0.5f; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Extents
        {
            get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Extents
        {
            get { return Vector3.one * radius; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The force is added straight to velocity, unlike Unity's default ForceMode.Force, which
        /// divides by mass and scales by the physics time step; no gravity or drag ever changes
        /// velocity in this stub.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force;
        }

        public void MovePosition(Vector3 position)
        {
            this.position = position;
        }

        public void MoveRotation(Quaternion rotation)
        {
            this.rotation = rotation;
        }
    }

    public struct LayerMask
    {
        internal static Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName)
        {
            return names.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (GameObject go in Host.objects)
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live && (layerMask & (1 << go.layer)) != 0)
                        list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c =>
            {
                Vector3 d = c.Center - position, e = c.Extents;
                double x = Math.Max(0, Math.Abs(d.x) - e.x), y = Math.Max(0, Math.Abs(d.y) - e.y), z = Math.Max(0, Math.Abs(d.z) - e.z);
                return Math.Sqrt(x * x + y * y + z * z) <= radius;
            }).ToArray();
        }

        // One physics step: bodies move by their velocity, then overlaps that begin or end send
        // their messages.
        internal static void Step()
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null && go.activeInHierarchy)
                    rb.position += rb.velocity * Host.FrameTime;
            }
            List<Collider> all = Colliders(AllLayers);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].transform.root != all[j].transform.root && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var pair in now)
            {
                if (touching.Contains(pair))
                {
                    if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                        Notify(pair, "OnTriggerStay");
                    continue;
                }
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                    Notify(pair, "OnTriggerEnter");
                else if (pair.Item1.GetComponentInParent<Rigidbody>() != null || pair.Item2.GetComponentInParent<Rigidbody>() != null)
                {
                    // Bodies are never pushed apart, so overlapping solids pass through each
                    // other, and only OnCollisionEnter is sent, never the OnCollisionStay or
                    // OnCollisionExit that Unity also sends.
                    pair.Item1.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = pair.Item2 });
                    pair.Item2.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = pair.Item1 });
                }
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                    Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            pair.Item1.gameObject.SendMessage(message, pair.Item2);
            pair.Item2.gameObject.SendMessage(message, pair.Item1);
        }
    }
}
