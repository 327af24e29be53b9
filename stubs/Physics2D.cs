// Plain stand-in for Unity's 2D physics (UnityEngine), written for this game: bodies move by their
// velocity, axis-aligned box triggers report enter, stay and exit, and rays find the nearest box.
// There are no solid collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        /// <summary>
        /// Nothing applies this, unlike Unity, which turns the body by it each step.
        /// </summary>
        public float angularVelocity;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position => transform.position;

        /// <summary>
        /// Mass is ignored: Force adds force times deltaTime, unlike Unity, which also divides by
        /// the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Min => transform.position;
        internal virtual Vector2 Max => transform.position;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        internal override Vector2 Min => (Vector2)transform.position + offset - size * 0.5f;
        internal override Vector2 Max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        private static List<T> Live<T>() where T : Component =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        private static bool Moves(Collider2D c) => c.GetComponent<Rigidbody2D>()?.bodyType is RigidbodyType2D.Dynamic or RigidbodyType2D.Kinematic;

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var body in Live<Rigidbody2D>().Where(b => b.bodyType != RigidbodyType2D.Static))
            {
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            // A pair touches where one is a trigger and one moves with a body that is not static.
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (Moves(a) || Moves(b)) && Overlap(a, b)) touching.Add((a, b));
                }
            var before = _contacts;
            _contacts = touching;
            foreach (var pair in touching) Notify(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before.Where(p => !touching.Contains(p))) Notify(pair, "OnTriggerExit2D");
        }

        private static bool Overlap(Collider2D a, Collider2D b) =>
            a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y;

        // Trigger messages reach disabled scripts too, as in Unity.
        private static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self.gameObject.activeInHierarchy)
                    foreach (var behaviour in self.gameObject.GetComponents<MonoBehaviour>())
                        Host.Send(behaviour, message, other);
        }

        /// <summary>
        /// The nearest box that the ray enters within the distance; one holding the origin is passed
        /// over.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            direction = direction.normalized;
            foreach (var c in Live<Collider2D>().Where(c => c.enabled))
            {
                Vector2 min = c.Min, max = c.Max;
                // This skips boxes that hold the origin, unlike Unity, which reports them by
                // default.
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y) continue;
                float enter = 0, leave = distance;
                if (Slab(origin.x, direction.x, min.x, max.x, ref enter, ref leave)
                    && Slab(origin.y, direction.y, min.y, max.y, ref enter, ref leave) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float leave)
        {
            if (Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }
    }
}
