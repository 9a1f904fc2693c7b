// Stand-in for Unity's Sprite, Material, Mesh, Renderer and SpriteRenderer (engine not available here): data holders.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }

        // World-space box: a unit quad at the transform, scaled by it.
        public Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z))); }
        }

        // Seen by some enabled camera: the bounds overlap its view rectangle.
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    Vector3 lo = cam.WorldToViewportPoint(b.min), hi = cam.WorldToViewportPoint(b.max);
                    if (hi.x >= 0f && lo.x <= 1f && hi.y >= 0f && lo.y <= 1f) return true;
                }
                return false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
