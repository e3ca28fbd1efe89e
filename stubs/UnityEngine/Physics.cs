// Stand-in for the game engine's physics (no physics engine): colliders are axis-aligned boxes,
// raycasts and linecasts test them, rigidbodies move by their velocity and contacts send
// OnTriggerEnter/OnCollisionEnter when a pair starts to overlap. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box collider: center and size in local space, scaled by the transform, not rotated.</summary>
    public class Collider : Component
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public bool isTrigger;
        public bool enabled = true;

        /// <summary>The world box: center and size scaled by the transform (the rotation only moves the center).</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            Vector3 extent = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
            min = c - extent;
            max = c + extent;
        }

        /// <summary>The rigidbody or character controller that moves this collider, on it or a parent.</summary>
        internal Component body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Component found = (Component)t.gameObject.GetComponent<Rigidbody>() ?? t.gameObject.GetComponent<CharacterController>();
                    if (found != null) return found;
                }
                return null;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;

        /// <summary>A force in local space applied for one physics step of 0.02 s.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            velocity = velocity + transform.rotation * force * 0.02f;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>Moves by the speed (units a second) along the ground plane for this frame.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // In this stub, SimpleMove only shifts x and z and always returns true. Unity also
            // applies gravity, stops the controller at colliders and returns whether it is
            // grounded.
            transform.position = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        /// <summary>Everything but layer 2 (ignore raycast), the default mask.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching.Clear();
            ignored.Clear();
        }

        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        private static List<Collider> Colliders()
        {
            return Host.FindAll<Collider>().Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
        }

        /// <summary>The nearest collider on the mask that the ray meets within the distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Slab(origin, dir, min, max, out float enter) && enter <= distance && enter < best)
                {
                    best = enter;
                    hit = new RaycastHit { collider = c, distance = enter };
                }
            }
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Linecast(start, end, out hit, DefaultRaycastLayers);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(start, end - start, out hit, Vector3.Distance(start, end), layerMask);
        }

        /// <summary>Where a ray enters a box; a ray that starts inside the box does not meet it, as in the engine.</summary>
        private static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1E-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) { enter = 0f; return false; }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            enter = tMin;
            return tMin <= tMax && tMin > 0f;
        }

        private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>Moves rigidbodies, then reports each pair that starts to overlap.</summary>
        internal static void Step()
        {
            // Rigidbodies move here by velocity alone. Unity's rigidbodies also fall under gravity
            // by default and turn by their angularVelocity.
            foreach (Rigidbody body in Host.FindAll<Rigidbody>())
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            List<Collider> all = Colliders();
            Vector3[] mins = new Vector3[all.Count], maxs = new Vector3[all.Count];
            Component[] bodies = new Component[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                all[i].Bounds(out mins[i], out maxs[i]);
                bodies[i] = all[i].body;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Component bodyA = bodies[i], bodyB = bodies[j];
                    if (bodyA == null && bodyB == null) continue;
                    if (bodyA != null && bodyA == bodyB) continue;
                    if (ignored.Contains((a, b)) || !Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    Contact(a, b);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Contact(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || other.destroyed) continue;
                object message = trigger ? (object)other : new Collision { collider = other };
                string name = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
                foreach (Component script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Engine.Call(script, name, message);
                Component body = self.body;
                if (body != null && body.gameObject != self.gameObject)
                    foreach (Component script in body.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Engine.Call(script, name, message);
            }
        }
    }
}
