// Stand-in for Unity's 2D physics (UnityEngine): box colliders as axis-aligned boxes that follow
// their object's position and z rotation, rigidbodies moved by velocity, trigger messages and box casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        internal abstract (Vector2 min, Vector2 max) Bounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// Size is not multiplied by the transform's scale, and a rotated box becomes its enclosing
        /// axis-aligned box, unlike Unity, which scales the box and keeps it rotated.
        /// </summary>
        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 center = transform.TransformPoint(offset);
            double a = transform.eulerAngles.z * Math.PI / 180, c = a == 0 ? 1 : Math.Abs(Math.Cos(a)), s = a == 0 ? 0 : Math.Abs(Math.Sin(a));
            var half = new Vector2((float)(size.x * c + size.y * s), (float)(size.x * s + size.y * c)) / 2;
            return (center - half, center + half);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float Skin = 1e-3f;
        internal static readonly HashSet<(Collider2D, Collider2D)> Contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() =>
            Host.Components.OfType<Collider2D>().Where(Live).ToList();

        static bool Live(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy;

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x - Skin && b.min.x < a.max.x - Skin && a.min.y < b.max.y - Skin && b.min.y < a.max.y - Skin;

        static Rigidbody2D Body(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
            return null;
        }

        /// <summary>
        /// The angle is ignored and the whole rectangle around the sweep counts, so diagonal casts
        /// can hit more than in Unity, and hits carry only the collider.
        /// </summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            var end = origin + direction * distance;
            var path = (new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)) - size / 2,
                        new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)) + size / 2);
            return Colliders().Where(c => Overlap(c.Bounds(), path)).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        static void Message(Collider2D to, Collider2D other, string method)
        {
            if (to.gameObject.activeInHierarchy)
                foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Send(method, other);
        }

        // One fixed step: bodies move, then overlaps that begin or end send OnTriggerEnter2D / OnTriggerExit2D.
        internal static void Simulate()
        {
            // Velocity is only integrated, with no gravity or collision response as in Unity, and
            // every overlap is treated as a trigger.
            foreach (var body in Host.Components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            var all = Colliders().Select(c => (c, box: c.Bounds(), body: Body(c))).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(a => a.body != null))
                foreach (var b in all)
                    if (a.body != b.body && (b.body == null || a.c.id < b.c.id) && Overlap(a.box, b.box))
                        now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
            foreach (var (a, b) in Contacts.Where(p => !now.Contains(p)).ToList())
            {
                Contacts.Remove((a, b));
                if (Live(a)) Message(a, b, "OnTriggerExit2D");
                if (Live(b)) Message(b, a, "OnTriggerExit2D");
            }
            foreach (var (a, b) in now.Where(p => !Contacts.Contains(p)).ToList())
            {
                if (!Live(a) || !Live(b)) continue;
                Contacts.Add((a, b));
                Message(a, b, "OnTriggerEnter2D");
                if (Live(a) && Live(b)) Message(b, a, "OnTriggerEnter2D");
            }
        }
    }
}
