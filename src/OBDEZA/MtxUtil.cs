/*
 * Reads position, rotation and scale out of Unity 4x4 transform matrices, builds unscaled
 * translate-rotate matrices from transforms or rigidbodies, mirrors a matrix in x, and solves A·X
 * = B for the relative matrix X = A⁻¹·B. A 2x2 linear system is solved separately by Cramer's
 * rule.
 */
using UnityEngine;

namespace OBDEZA {
public class MtxUtil {
	public static Vector3 GetPosition (ref Matrix4x4 m) {
		// Column 3 holds the translation; the Vector4's w is dropped when it converts to Vector3.
		return m.GetColumn(3);
	}

	/** returns local axis of transform (which is Mtx4x4) to world-space. */
	public static Quaternion GetRotation (ref Matrix4x4 m) {
		Vector3 fwd = m.GetColumn(2);
		Vector3 up  = m.GetColumn(1);
		// Only the z and y columns are used, so the x column, including any reflection it carries,
		// does not affect the result.
		return Quaternion.LookRotation(fwd, up);
	}

	/** Decomposes matrix into norm of x(right),y(up),z(fwd) local axes,
    then checks the triple product.
    Negative if local axis has reflection toward parent.
		*/
	public static Vector3 GetScale (ref Matrix4x4 m) {
		Vector3 fwd    = m.GetColumn(2);
		Vector3 up     = m.GetColumn(1);
		Vector3 right  = m.GetColumn(0);
		Vector3 scale  = Vector3.zero;

		scale.x = right.magnitude;
		scale.y = up.magnitude;
		scale.z = fwd.magnitude;

		// A negative triple product means the axes are left-handed and all three components are
		// negated, e.g. right=(-2,0,0), up=(0,1,0), fwd=(0,0,1) gives (-2,-1,-1).
		if (Vector3.Dot (Vector3.Cross (right, up), fwd) < 0) scale *= -1;

		return scale;
	}

	public static Matrix4x4 GetMatrix_TR (Transform tr) {
		Vector3 pos	= tr.position;
		Quaternion rot	= tr.rotation;
		return Matrix4x4.TRS(pos, rot, Vector3.one);
	}

	public static Matrix4x4 GetMatrix_TR (Rigidbody rb) {
		Vector3 pos	= rb.position;
		Quaternion rot	= rb.rotation;
		return Matrix4x4.TRS(pos, rot, Vector3.one);
	}

  public static Matrix4x4 FlipX (ref Matrix4x4 m) {
    Matrix4x4 ret = m;
    // Row 0 holds the x component of every column, translation included, so negating it mirrors
    // the whole transform across x=0.
    Vector4 v = ret.GetRow(0);
    v *= -1;
    ret.SetRow(0, v);
    return ret;
  }

	public static Matrix4x4 Solve_AX_eq_B (ref Matrix4x4 mA, ref Matrix4x4 mB) {
		// X is B expressed in A's frame, so A·X gives back B.
		return mA.inverse * mB;
	}

  public static Matrix4x4 Solve_AX_eq_B (Vector3 wposA, Quaternion wrotA, Vector3 wposB) {
    Matrix4x4 mA = Matrix4x4.TRS (wposA, wrotA, Vector3.one);
    Matrix4x4 mB = Matrix4x4.TRS (wposB, Quaternion.identity, Vector3.one);
    return mA.inverse * mB;
  }

  public static Matrix4x4 Solve_AX_eq_B (Vector3 wposA, Quaternion wrotA, Vector3 wposB, Quaternion wrotB) {
    Matrix4x4 mA = Matrix4x4.TRS (wposA, wrotA, Vector3.one);
    Matrix4x4 mB = Matrix4x4.TRS (wposB, wrotB, Vector3.one);
    return mA.inverse * mB;
  }


  // Cramer's rule: solve A*x + B*y = E, C*x + D*y = F
  public static bool SolveEquation(float A, float B, float C, float D, float E, float F, out float x, out float y) {
    x = y = 0f;
    // Example: x+y=3, x−y=1 gives denominator −2, x=(−3−1)/−2=2, y=(1−3)/−2=1.
    float denominator = A * D - B * C;
    // A near-zero determinant means no unique solution; x and y stay 0.
    if (Mathf.Approximately(denominator, 0f)) {
      return false;
    }

    float xnumerator = D * E - B * F;
    float ynumerator = A * F - C * E;
    x = xnumerator / denominator;
    y = ynumerator / denominator;
    return true;
  }
}

} // namespace
