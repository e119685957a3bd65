// Stand-in for the Unity engine, not the engine: plain 2D physics. Bodies (mass 1, no gravity) move
// by their velocity each frame; circle and edge colliders that start to touch send
// OnCollisionEnter2D once to the behaviours of both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// The mode is ignored and the force is never divided by a mass, whereas Unity divides an
        /// impulse by the body's mass; with Unity's default mass of 1 the change in velocity is the
        /// same.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        // In the owner's local space, moved and turned with it.
        public Vector2[] points = new Vector2[0];
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        internal static void Simulate(float dt)
        {
            List<GameObject> live = PlayerLoop.Live().ToList();
            foreach (Rigidbody2D b in live.SelectMany(g => g.components.OfType<Rigidbody2D>()))
                b.transform.position += (Vector3)(b.velocity * dt);
            List<Collider2D> cols = live.SelectMany(g => g.components.OfType<Collider2D>()).ToList();
            bool[] body = cols.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!body[i] && !body[j] || ignored.Contains((a, b))) continue;
                    Vector2? p = a is CircleCollider2D ca ? Touch(ca, b) : b is CircleCollider2D cb ? Touch(cb, a) : null;
                    if (p == null) touching.Remove((a, b));
                    else if (touching.Add((a, b)) && !PlayerLoop.pending.Contains(a.gameObject) && !PlayerLoop.pending.Contains(b.gameObject))
                    {
                        Send(a, b, p.Value);
                        Send(b, a, p.Value);
                    }
                }
        }

        static void Send(Collider2D self, Collider2D other, Vector2 point)
        {
            var c = new Collision2D { gameObject = other.gameObject, transform = other.transform, collider = other, contacts = new[] { new ContactPoint2D { point = point } } };
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(m, "OnCollisionEnter2D", c);
        }

        // The contact point when the circle touches the other collider, else null.
        static Vector2? Touch(CircleCollider2D c, Collider2D other)
        {
            Vector2 centre = c.transform.position;
            float r = c.radius * Mathf.Abs(c.transform.localScale.x);
            if (other is CircleCollider2D o)
            {
                Vector2 d = (Vector2)o.transform.position - centre;
                return d.magnitude <= r + o.radius * Mathf.Abs(o.transform.localScale.x) ? centre + d.normalized * r : null;
            }
            Transform t = other.transform;
            Vector2[] pts = ((EdgeCollider2D)other).points.Select(p =>
            {
                Vector3 v = p;
                v.Scale(t.localScale);
                return (Vector2)(t.position + t.rotation * v);
            }).ToArray();
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 a = pts[i], ab = (i + 1 < pts.Length ? pts[i + 1] : a) - a;
                float len = ab.x * ab.x + ab.y * ab.y;
                float k = len > 0 ? Mathf.Clamp01(((centre.x - a.x) * ab.x + (centre.y - a.y) * ab.y) / len) : 0;
                Vector2 q = a + ab * k;
                if ((q - centre).magnitude <= r) return q;
            }
            return null;
        }
    }
}
