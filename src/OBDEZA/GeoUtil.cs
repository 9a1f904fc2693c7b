using System;
using UnityEngine;

namespace OBDEZA {
using ExtMethods;

// class GeoUtil ---------------------------------------------------------

public class GeoUtil {
  public static Bounds CalculateBounds (GameObject go) {
    // mesh 渡しじゃなく、WithRendererで処理する

    var renderer = go.GetComponent<Renderer>();
    // The renderer's bounds take priority over the collider's; both are world-space AABBs.
    if (renderer != null) {
      return renderer.bounds;
    }
    var collider = go.GetComponent<Collider>();
    if (collider != null) {
      return collider.bounds;
    }
    // If there is neither, a zero bounds at the origin is returned.
    return new Bounds();
  }

  /** returns object bounds in the frame of the parent transform. */
  public static Bounds CalculateBounds (GameObject go, Transform parent) {
    var globalBounds = CalculateBounds (go);
    if (parent != null) {
      return parent.InverseTransformBounds (globalBounds);  // parent : not null
    }
    return globalBounds;
  }

  // returns true if intersect, info of hit info
  public static bool ColliderCast (Collider col, Vector2 scrPos, out RaycastHit hit) {
    // Needs a camera tagged MainCamera, or Camera.main is null.
    Ray worldRay = Camera.main.ScreenPointToRay (scrPos);
    return ColliderCast (col, worldRay, out hit);
  }

  // returns true if intersect, info of hit info
  public static bool ColliderCast (Collider col, Ray ray, out RaycastHit hit) {
    return col.Raycast (ray, out hit, float.MaxValue);
  }

  // distance between line and point
  // intersecting rays of actual ray is treated as line , not segment.
  public static float DistPointToLine(Vector3 pt, Vector3 linePt0, Vector3 linePt1) {
    Vector3 ve = pt - linePt0;
    Vector3 ve1 = linePt1 - linePt0;
    // |ve × ve1| / |ve1| is the perpendicular distance. Identical line points divide by zero.
    float d = Vector3.Cross(ve, ve1).magnitude;
    float d1 = ve1.magnitude;
    return d / d1;
  }

  // returns false if parallel, true if the ray hit the point on plane
  public static bool LinePlaneIntersect(Vector3 n, Vector3 p0, Ray ray, out Vector3 inter) {
    inter = Vector3.zero;
    Vector3 p1 = ray.origin;
    Vector3 v = ray.direction;

    float f = Vector3.Dot(n, v);
    // An exact float compare, so nearly parallel rays give huge t. A negative t means a hit behind
    // the origin, which is still returned as true.
    if (f == 0) {   // parallel: no intersection
      return false;
    }
    float t = Vector3.Dot(p0 - p1, n) / f;
    inter = t*v + p1;
    return true;
  }

  // v0dot(v1xv2)/6
  // caution : must arrange vertices order CCW, otherwise volume -
  public static float CalcMeshVolume(Mesh mesh) {
    Vector3[] vertices = mesh.vertices;
    int[] triangles = mesh.triangles;
    int count = triangles.Length;
    float volume = 0f;

    for (int i = 0; i < count; i += 3) {
      Vector3 v0 = vertices[triangles[i    ]];
      Vector3 v1 = vertices[triangles[i + 1]];
      Vector3 v2 = vertices[triangles[i + 2]];

      // Signed tetrahedron volume against the origin; summing over a closed mesh gives the
      // enclosed volume. An open mesh gives a meaningless value.
      float d = Vector3.Dot(v0, Vector3.Cross (v1, v2)) / 6f;
      volume += d;
    }
    return volume;
  }

  // returns true if the point is in the volume of a collider (a la Unity-Physics-Calculatevolumeofacollider - Stackoverflow)
  // the collider must be MeshCol.
  // [c# - Unity-Physics-Calculatevolumeofacollider To find if a point lies inside a collider - Stack Overflow](https://stackoverflow.com/questions/17205380/unity-physics-calculatevolumeofacollider-to-find-if-a-point-lies-inside-a-colli?noredirect=1#comment38183490_25123966)
  public static bool IsInsideMeshCollider(Collider col, Vector3 pt) {
    Dbg.CAssert (col, col.gameObject.activeInHierarchy
        , "GeoUtil.IsInsideMeshCollider: collider GO not active: {0}", col.name);

    Vector3 dir = Vector3.forward;
    Bounds bb = col.bounds;
    // A cheap AABB rejection before any raycast.
    if (!bb.Contains(pt))
      return false;
    // The start point is placed beyond the bounds along +z, the direction of the shot.
    float shootDist = bb.size.z * 2;
    Vector3 br = pt + (dir * shootDist);

    int fwdCnt = 0;
    int backCnt = 0;
    var backDir = -dir;
    Ray backRay = new Ray(br, backDir);
    RaycastHit hit;
    float distToFwdHit = shootDist;
    // Collider.Raycast ignores back faces, so the surfaces are counted from both sides and the
    // counts are summed.
    while (col.Raycast(backRay, out hit, distToFwdHit)) {
      fwdCnt++;
      // The 0.05 step skips past the hit so the same face is not hit again; surfaces closer
      // together than that are missed.
      backRay.origin = hit.point + backDir * 0.05f;   // move the ray-endpoint slightly toward origin
                                                      // to avoid rehit at break point
      distToFwdHit = (backRay.origin - pt).magnitude;
    }
    if (fwdCnt == 0) return false;        // if no Backward hit, always outside!!

    var fwdDir = dir;
    Ray fwdRay = new Ray(pt, fwdDir);
    float distToBackHit = shootDist;
    while (col.Raycast(fwdRay, out hit, distToBackHit)) {
      backCnt++;
      fwdRay.origin = hit.point + fwdDir * 0.05f;
      distToBackHit = (fwdRay.origin - br).magnitude;
    }
    // An odd total of crossings means the point is inside.
    return ((fwdCnt + backCnt) % 2) == 1;
  }

  //=======================================================================

	/** if parallel (cross-product is 0) */
	public static bool IsParallel (Vector2 a, Vector2 b) {
		// An exact float zero test, so nearly parallel vectors return false.
		return a.x * b.y - a.y * b.x == 0;
	}

	public static bool IsParallel (Vector3 a, Vector3 b) {
		return a.x * b.y - a.y * b.x == 0 && a.x * b.z - a.z * b.x == 0 && a.y * b.z - a.z * b.y == 0;
	}
}

} // namespace
