// Stand-in for Unity's colliders and 2D physics (not the engine): box hit tests, a falling body that lands on a floor, and trigger overlaps of moving bodies.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal override bool IsEnabled
        {
            get { return enabled; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }

    public class Collision2D
    {
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float m = direction.magnitude;
            this.direction = m == 0 ? direction : direction / m;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // The enabled box under the ray on an active object in layerMask: the topmost (smallest z; ties: the later created).
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            Collider2D best = null;
            float bestZ = 0;
            foreach (Component c in Engine.components)
            {
                var box = c as BoxCollider2D;
                if (box == null || box.destroyed || !box.enabled || !box.gameObject.activeInHierarchy ||
                    (layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                Vector3 pos = box.transform.position;
                Vector3 point = ray.origin;
                if (ray.direction.z != 0)
                {
                    float along = (pos.z - ray.origin.z) / ray.direction.z;
                    if (along < 0 || along > distance)
                        continue;
                    point = ray.origin + ray.direction * along;
                }
                Vector2 mid, h;
                Bounds(box, out mid, out h);
                if (point.x < mid.x - h.x || point.x > mid.x + h.x || point.y < mid.y - h.y || point.y > mid.y + h.y)
                    continue;
                if (best == null || pos.z <= bestZ)
                {
                    best = box;
                    bestZ = pos.z;
                }
            }
            return new RaycastHit2D(best);
        }

        // The box's centre and half size in world space.
        internal static void Bounds(BoxCollider2D box, out Vector2 centre, out Vector2 half)
        {
            Vector3 pos = box.transform.position, scale = box.transform.lossyScale;
            centre = new Vector2(pos.x + box.offset.x * scale.x, pos.y + box.offset.y * scale.y);
            half = new Vector2(System.Math.Abs(box.size.x * scale.x) / 2, System.Math.Abs(box.size.y * scale.y) / 2);
        }

        // Whether two enabled boxes on active objects overlap.
        internal static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            if (a.destroyed || b.destroyed || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                return false;
            Vector2 ca, ha, cb, hb;
            Bounds(a, out ca, out ha);
            Bounds(b, out cb, out hb);
            return System.Math.Abs(ca.x - cb.x) <= ha.x + hb.x && System.Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }
    }

    public class Rigidbody2D : Component
    {
        // Stand-in extra: the floor a falling body lands on.
        public static float floorY = -2f;

        bool falling;
        // The colliders this body's box overlapped last frame (replaced, never changed, so copies don't share it).
        List<Collider2D> touching = new List<Collider2D>();

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;

        // Mass is 1. Only a body that received a force falls; a set velocity alone leaves it to the caller.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
            falling = true;
        }

        void Update()
        {
            Triggers();
            if (!falling)
                return;
            float dt = Time.deltaTime;
            velocity += Physics2D.gravity * gravityScale * dt;
            Vector3 pos = transform.position + (Vector3)(velocity * dt);
            if (pos.y <= floorY && velocity.y < 0)
            {
                pos.y = floorY;
                velocity = Vector2.zero;
                falling = false;
                transform.position = pos;
                gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
                return;
            }
            transform.position = pos;
        }

        // A body moved onto a trigger box (or a trigger body onto another box): OnTriggerEnter2D
        // goes to both objects, each given the other's collider, once when the overlap starts.
        void Triggers()
        {
            var mine = gameObject.GetComponents<BoxCollider2D>();
            if (mine.Length == 0)
                return;
            var now = new List<Collider2D>();
            // By index: a message may add components.
            for (int i = 0; i < Engine.components.Count; i++)
            {
                var other = Engine.components[i] as BoxCollider2D;
                if (other == null || other.gameObject == gameObject || !(other.isTrigger || mine[0].isTrigger) || !Physics2D.Overlap(mine[0], other))
                    continue;
                now.Add(other);
                if (!touching.Contains(other))
                {
                    other.gameObject.SendMessage("OnTriggerEnter2D", mine[0]);
                    gameObject.SendMessage("OnTriggerEnter2D", other);
                }
            }
            touching = now;
        }
    }
}
