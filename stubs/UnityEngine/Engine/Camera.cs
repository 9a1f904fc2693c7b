// Stand-in for Unity's Camera and Screen (engine not available here): an orthographic camera looking along +z.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Fixed at 1920 by 1080 here; Unity reports the real window size.
    /// </summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Vector3 transparencySortAxis { get; set; } = new Vector3(0f, 0f, 1f);
        public TransparencySortMode transparencySortMode { get; set; }

        // The first enabled camera tagged MainCamera, as Unity does.
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float aspect => Screen.width / (float)Screen.height;

        // Viewport (0..1 across the view, z = distance ahead of the camera) <-> world.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            // Camera rotation is ignored in this stub, unlike Unity, which maps through the full
            // transform.
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), Vector3.forward);
    }
}
