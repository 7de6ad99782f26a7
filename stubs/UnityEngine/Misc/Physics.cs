// Stand-in for UnityEngine's Physics, colliders, Rigidbody and collision types (engine not available here): rays tested against collider bounds, no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>A collider; its shape is a unit box around the object unless a subclass says otherwise.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The local box (center, size) that bounds transforms into the world.</summary>
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

        /// <summary>World-space axis-aligned box around the local box's eight corners.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 lo = local.min, hi = local.max;
                Bounds b = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                }
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// Empty here; Unity's Collision carries contacts, the other collider and the relative
    /// velocity, none of which this stub has.
    /// </summary>
    public class Collision
    {
    }

    public class Collision2D
    {
    }

    /// <summary>State only: forces change velocity, nothing moves.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // Velocity changes at once here; in Unity a force is applied during the next physics
            // step, so velocity keeps its old value until then.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return (object)m_Collider == null ? null : m_Collider.transform; } }
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled collider (on an active object in layerMask) whose bounds the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in Cast(ray, maxDistance, layerMask))
            {
                if (!found || h.distance < hitInfo.distance) hitInfo = h;
                found = true;
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray, maxDistance, layerMask).ToArray();
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            foreach (Object o in EngineLoop.EnumerateSceneObjects(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                float d;
                if (!c.bounds.IntersectRay(ray, out d) || d > maxDistance) continue;
                RaycastHit h = new RaycastHit();
                h.m_Collider = c;
                h.distance = d;
                h.point = ray.GetPoint(d);
                hits.Add(h);
            }
            return hits;
        }
    }
}
