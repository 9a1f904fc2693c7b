// Stand-in for Unity's 3D Collider, Rigidbody and RaycastHit (engine not available here): box geometry only.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public class Collider : Component
    {
        // A unit box at the transform, scaled by it.
        public Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); }
        }

        // Ray against the box's outside faces: a ray starting inside hits nothing, as in Unity.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Bounds b = bounds;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin < 0f || tmin > tmax || tmin > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(tmin), distance = tmin };
            return true;
        }
    }
}
