/*
 * Stand-in for the Unity engine's 2D physics, kept plain: bodies move by their velocity, solid boxes
 * push bodies out of static ones, and boxes that start touching send trigger or collision messages.
 * There is no engine gravity and no rotation; the scripts add their own fall.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Centre
        {
            get { return (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale); }
        }

        internal Vector2 Half
        {
            get
            {
                Vector2 s = Vector2.Scale(size, transform.lossyScale) / 2;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal Rigidbody2D Body
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        /// <summary>
        /// How deep the two boxes overlap on each axis; a negative value is the gap between them.
        /// </summary>
        internal Vector2 Overlap(Collider2D other)
        {
            Vector2 d = Centre - other.Centre;
            return new Vector2(Half.x + other.Half.x - Math.Abs(d.x), Half.y + other.Half.y - Math.Abs(d.y));
        }

        /// <summary>
        /// The unit axis along which this box leaves the other one soonest, pointing away from it.
        /// </summary>
        internal Vector2 Normal(Collider2D other)
        {
            Vector2 depth = Overlap(other);
            Vector2 d = Centre - other.Centre;
            return depth.x < depth.y ? new Vector2(Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        private const float Touch = 0.01f;
        internal static HashSet<(Collider2D, Collider2D)> Contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest solid box that the segment meets, one holding the origin included.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            Vector2 dir = direction.normalized;
            // Trigger boxes are skipped, while Unity's raycasts hit triggers too by default.
            foreach (Collider2D box in Colliders().Where(c => !c.isTrigger))
            {
                float enter = 0, leave = distance;
                Vector2 low = box.Centre - box.Half, high = box.Centre + box.Half;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? low.x : low.y, hi = axis == 0 ? high.x : high.y;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        leave = o < lo || o > hi ? -1 : leave;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave && enter < nearest)
                {
                    nearest = enter;
                    hit.transform = box.transform;
                }
            }
            return hit;
        }

        private static List<Collider2D> Colliders()
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
        }

        private static bool Related(Transform a, Transform b)
        {
            return Above(a, b) || Above(b, a);
        }

        private static bool Above(Transform parent, Transform child)
        {
            for (Transform t = child; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            // Only dynamic bodies are pushed, and only out of static or kinematic boxes: two
            // dynamic bodies pass through each other, where Unity would push them apart.
            foreach (Rigidbody2D body in colliders.Select(c => c.Body).Where(b => b != null && !b.isKinematic).Distinct().ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
                {
                    foreach (Collider2D wall in colliders.Where(c => !c.isTrigger && (c.Body == null || c.Body.isKinematic)))
                    {
                        Vector2 depth = own.Overlap(wall);
                        if (depth.x <= 0 || depth.y <= 0 || Related(own.transform, wall.transform))
                        {
                            continue;
                        }
                        Vector2 normal = own.Normal(wall);
                        body.transform.position += (Vector3)(normal * (normal.x != 0 ? depth.x : depth.y));
                        if (Vector2.Dot(body.velocity, normal) < 0)
                        {
                            body.velocity -= normal * Vector2.Dot(body.velocity, normal);
                        }
                    }
                }
            }

            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 depth = a.Overlap(b);
                    if ((a.Body == null && b.Body == null) || depth.x < -Touch || depth.y < -Touch || Related(a.transform, b.transform))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!Contacts.Contains((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
            Contacts = touching;
        }

        /// <summary>
        /// Only the entering message is sent: there are no Stay or Exit messages, unlike Unity.
        /// </summary>
        private static void Enter(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.Behaviours(false).ToList())
            {
                if (self.isTrigger || other.isTrigger)
                {
                    Engine.Send(behaviour, "OnTriggerEnter2D", other);
                }
                else
                {
                    ContactPoint2D contact = new ContactPoint2D { normal = self.Normal(other) };
                    Engine.Send(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject, contacts = new[] { contact } });
                }
            }
        }
    }
}
