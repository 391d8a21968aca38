// Stand-in for Unity's colliders and 2D physics (not the engine): box hit tests and a falling body that lands on a floor.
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
                Transform t = box.transform;
                Vector3 pos = t.position, scale = t.lossyScale;
                Vector3 point = ray.origin;
                if (ray.direction.z != 0)
                {
                    float along = (pos.z - ray.origin.z) / ray.direction.z;
                    if (along < 0 || along > distance)
                        continue;
                    point = ray.origin + ray.direction * along;
                }
                float cx = pos.x + box.offset.x * scale.x, cy = pos.y + box.offset.y * scale.y;
                float hw = System.Math.Abs(box.size.x * scale.x) / 2, hh = System.Math.Abs(box.size.y * scale.y) / 2;
                if (point.x < cx - hw || point.x > cx + hw || point.y < cy - hh || point.y > cy + hh)
                    continue;
                if (best == null || pos.z <= bestZ)
                {
                    best = box;
                    bestZ = pos.z;
                }
            }
            return new RaycastHit2D(best);
        }
    }

    public class Rigidbody2D : Component
    {
        // Stand-in extra: the floor a falling body lands on.
        public static float floorY = -2f;

        bool falling;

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
    }
}
