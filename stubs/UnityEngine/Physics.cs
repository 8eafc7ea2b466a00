// Stand-in for Unity's engine: a small real physics (rigidbodies, sphere and box colliders,
// OnCollisionEnter, Raycast with a layer mask).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only two modes exist here; Unity also has Impulse and VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        internal Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            acceleration += mode == ForceMode.Acceleration ? force : force / mass;
        }
    }

    public abstract class Collider : Component
    {
        public Vector3 center;
        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * center; } }
        internal abstract Vector3 ClosestPoint(Vector3 point);
        internal abstract float Ray(Vector3 origin, Vector3 direction);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 d = point - WorldCenter;
            return d.magnitude <= radius ? point : WorldCenter + d.normalized * radius;
        }

        internal override float Ray(Vector3 origin, Vector3 direction)
        {
            Vector3 m = origin - WorldCenter;
            float b = Vector3.Dot(m, direction), c = Vector3.Dot(m, m) - radius * radius;
            float disc = b * b - c;
            return c > 0 && disc >= 0 ? -b - (float)Math.Sqrt(disc) : -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Quaternion r = transform.rotation;
            Vector3 l = Quaternion.Inverse(r) * (point - WorldCenter);
            Vector3 h = size / 2;
            l = new Vector3(Math.Clamp(l.x, -h.x, h.x), Math.Clamp(l.y, -h.y, h.y), Math.Clamp(l.z, -h.z, h.z));
            return WorldCenter + r * l;
        }

        internal override float Ray(Vector3 origin, Vector3 direction)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - WorldCenter), d = inv * direction, h = size / 2;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (Math.Abs(os[i]) > hs[i]) return -1f; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : -1f;
        }
    }

    /// <summary>
    /// Collision carries only the other object here; Unity's also has contacts, relative velocity
    /// and the other collider.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Bodies move by velocity with no drag, and overlaps only raise OnCollisionEnter; unlike
        /// Unity, nothing stops the bodies or pushes them apart.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Rigidbody> bodies = Engine.InScene<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                body.velocity += ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * dt;
                body.acceleration = Vector3.zero;
                body.transform.position += body.velocity * dt;
            }
            List<Collider> colliders = Engine.InScene<Collider>();
            foreach (Collider a in bodies.Select(b => b.GetComponent<Collider>()).Where(c => c != null))
                foreach (Collider b in colliders.Where(c => c.transform.root != a.transform.root))
                {
                    (Collider, Collider) pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (!Overlap(a, b)) touching.Remove(pair);
                    else if (touching.Add(pair) && !a.destroyed && !b.destroyed)
                    {
                        SendCollision(a, b);
                        SendCollision(b, a);
                    }
                }
        }

        static void SendCollision(Collider self, Collider other)
        {
            Collision collision = new Collision { gameObject = other.gameObject };
            // Only enabled behaviours get OnCollisionEnter here, while Unity also sends collision
            // messages to disabled MonoBehaviours.
            foreach (Behaviour b in self.gameObject.components.OfType<Behaviour>().ToArray())
                if (b.enabled) Engine.Send(b, "OnCollisionEnter", collision);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return Vector3.Distance(b.ClosestPoint(sa.WorldCenter), sa.WorldCenter) <= sa.radius;
            if (b is SphereCollider sb) return Overlap(b, a);
            // Dos cajas: se comparan sus esferas envolventes.
            BoxCollider ba = (BoxCollider)a, bb = (BoxCollider)b;
            return Vector3.Distance(ba.WorldCenter, bb.WorldCenter) <= (ba.size.magnitude + bb.size.magnitude) / 2;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Engine.InScene<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Ray(origin, dir);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }
    }
}
