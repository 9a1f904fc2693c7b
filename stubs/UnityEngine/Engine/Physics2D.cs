// Stand-in for Unity's 2D physics components (engine not available here): bodies move by their velocity, colliders have
// bounds and overlap tests; contacts are not simulated (the host sends OnTrigger…2D/OnCollision…2D with SendMessage).
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float drag { get; set; }
        public RigidbodyType2D bodyType { get; set; }

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 position) => this.position = position;

        // Only a dynamic body takes forces (mass 1).
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        // One physics step: no gravity (top-down), linear drag on dynamic bodies.
        void FixedUpdate()
        {
            if (bodyType == RigidbodyType2D.Static) return;
            float dt = Time.fixedDeltaTime;
            if (bodyType == RigidbodyType2D.Dynamic && drag > 0f) velocity *= 1f / (1f + dt * drag);
            if (velocity != Vector2.zero) position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        internal virtual Vector2 Extents => Vector2.zero;

        // Axis-aligned box around the transform position, scaled by it (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale; Vector2 e = Extents;
                return new Bounds(transform.position, new Vector3(2f * e.x * Math.Abs(s.x), 2f * e.y * Math.Abs(s.y), 0f));
            }
        }

        // Overlaps an enabled collider on an active object whose layer is in the mask.
        public bool IsTouchingLayers(int layerMask = -1)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Bounds a = bounds;
            foreach (Collider2D other in FindObjectsOfType<Collider2D>())
            {
                if (other == this || !other.enabled || (layerMask & (1 << other.gameObject.layer)) == 0) continue;
                Bounds b = other.bounds;
                if (a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y) return true;
            }
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override Vector2 Extents => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        internal override Vector2 Extents => size * 0.5f;
    }

    // What OnCollision…2D receives; the host makes one for the object that was hit.
    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }
}
