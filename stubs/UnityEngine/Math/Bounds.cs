// Stand-in for Unity's UnityEngine.Bounds (engine not available here).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        Vector3 ext;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; ext = size * 0.5f; }

        public Vector3 size { get => ext * 2f; set => ext = value * 0.5f; }
        public Vector3 extents { get => ext; set => ext = value; }
        public Vector3 min => center - ext;
        public Vector3 max => center + ext;

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }
        public override string ToString() => $"Center: {center}, Extents: {ext}";
    }
}
