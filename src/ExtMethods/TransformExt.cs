using UnityEngine;

namespace ExtMethods
{
  public static class TransformExt
  {
    /// <summary>
    /// World-space bounds into this transform's local space: the axis-aligned box around the eight
    /// corners taken through InverseTransformPoint.
    /// </summary>
    public static Bounds InverseTransformBounds(this Transform t, Bounds b)
    {
      Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
      Vector3 hi = -lo;
      Vector3 mn = b.min, mx = b.max;
      for (int i = 0; i < 8; i++)
      {
        Vector3 p = t.InverseTransformPoint(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z));
        lo = new Vector3(System.Math.Min(lo.x, p.x), System.Math.Min(lo.y, p.y), System.Math.Min(lo.z, p.z));
        hi = new Vector3(System.Math.Max(hi.x, p.x), System.Math.Max(hi.y, p.y), System.Math.Max(hi.z, p.z));
      }
      return new Bounds((lo + hi) * 0.5f, hi - lo);
    }
  }
}
