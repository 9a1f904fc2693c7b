using System.Linq;
using UnityEngine;

namespace OBDEZA {
public class QUtil {

	/** lookAtRot : similar with LookRotation, except you can choose look axis.
    but doesn't allow same axis.
      ex. LookAxis(fwdAxis=z, upAxis=x) : unsupported
  */
	public static Quaternion LookAt (EAxisD fwdAxis, EAxisD upAxis, Vector3 fwdDir)
	{
    // Uses world up as the reference direction.
    return LookAt (fwdAxis, upAxis, fwdDir, Vector3.up);
  }

	// convert EAxisD to LookAtMtd, then find proper rot.
	public static Quaternion LookAt(EAxisD fwdAxis, EAxisD upAxis, Vector3 fwdDir, Vector3 upDir)
	{
		// ZY is the fallback when the axes match or are unsupported, e.g. fwd=Z with up=Z.
		LookAtMtd rot = LookAtMtd.ZY;

		if (fwdAxis == EAxisD.X || fwdAxis == EAxisD.InvX) {
			if (upAxis == EAxisD.Y || upAxis == EAxisD.InvY)
				rot = LookAtMtd.XY;
			if (upAxis == EAxisD.Z || upAxis == EAxisD.InvZ)
				rot = LookAtMtd.XZ;

		} else if (fwdAxis == EAxisD.Y || fwdAxis == EAxisD.InvY) {
			if (upAxis == EAxisD.X || upAxis == EAxisD.InvX)
				rot = LookAtMtd.YX;
			if (upAxis == EAxisD.Z || upAxis == EAxisD.InvZ)
				rot = LookAtMtd.YZ;

		} else if (fwdAxis == EAxisD.Z || fwdAxis == EAxisD.InvZ) {
			if (upAxis == EAxisD.X || upAxis == EAxisD.InvX)
				rot = LookAtMtd.ZX;
			if (upAxis == EAxisD.Y || upAxis == EAxisD.InvY)
				rot = LookAtMtd.ZY;

		} else {
			Dbg.LogErr ("QUtil.LookAt: lookAxis: error: {0}", fwdAxis);
		}

		// -LookAtXX() = LookAtXX(-dir)
		Vector3 fwd = (fwdAxis == EAxisD.X || fwdAxis == EAxisD.Y || fwdAxis == EAxisD.Z) ? fwdDir : -fwdDir;
		Vector3 up  = (upAxis  == EAxisD.X || upAxis  == EAxisD.Y || upAxis  == EAxisD.Z) ? upDir  : -upDir;

		return LookAt (rot, fwd, up);
	}

  /** lookAtRot : similar with LookRotation, except you can choose look axis
    */
  public static Quaternion LookAt (LookAtMtd mtd, Vector3 lookDir, Vector3 refDir) {
		// Each case maps the chosen local axes onto LookRotation's z-forward/y-up convention.
		switch(mtd)
		{
		case LookAtMtd.XY:	return LookAtXY (lookDir, refDir);
    case LookAtMtd.XZ:  return LookAtXZ (lookDir, refDir);
    case LookAtMtd.YX:  return LookAtYX (lookDir, refDir);
    case LookAtMtd.YZ:  return LookAtYZ (lookDir, refDir);
    case LookAtMtd.ZX:  return LookAtZX (lookDir, refDir);
    case LookAtMtd.ZY:  return LookAtZY (lookDir, refDir);
		default:
			Dbg.LogErr ("QUtil.LookAt: unexpected method: {0}", mtd);
			return Quaternion.identity;
		}
	}

	/** z is look axis, y is roll axis. Right hand. returns identity for default params
    lookAtRot(up(y),up(y)) -> rot=(0,0,180)
    lookAtRot(right,right) -> hm -y,x,z
  */
	public static Quaternion LookAtZY(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // z axis : positive direction
		Vector3 up  = refDir;       // y axis : ref up
		Vector3 right;              // x axis

    // When both directions are exactly world up, the cross product is zero, so a fixed frame is
    // used: up becomes -forward.
    if (fwd == Vector3.up && up == Vector3.up) {
      up = -Vector3.forward;
      right = Vector3.right;
    } else {
      // A zero cross means parallel input; falling back to world up gives a usable right axis. If
      // fwd itself is parallel to world up, right stays zero.
      right = Vector3.Cross (up, fwd);
      if (right == Vector3.zero) {  // but lookDir/refDir are reverted, i.e. -lookDir/-refDir ok!
        up = Vector3.up;
        right = Vector3.Cross (up, fwd);
      }
      // Re-orthogonalizes up so it is exactly perpendicular to fwd.
      up = Vector3.Cross (fwd, right);
    }
		return Quaternion.LookRotation (fwd, up);
  }

  /** x is look axis, y is roll axis. */
	public static Quaternion LookAtZX(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // x axis : positive direction
		Vector3 up  = refDir;       // z axis : ref up
		Vector3 right;              // y axis

    // Exact-equality check for the degenerate case in which both directions are world right.
    if (fwd == Vector3.right && up == Vector3.right) {
      up = -Vector3.forward;
      right = Vector3.up;
    } else {
      right = Vector3.Cross (fwd, up);
      if (right == Vector3.zero) {
        up = Vector3.right;
        right = Vector3.Cross (fwd, up);
      }
      up = Vector3.Cross (right, fwd);
    }
		// Right here is fwd×up and is passed as LookRotation's up, so the local y axis follows it.
		return Quaternion.LookRotation (fwd, right);
  }

  /** x is look axis, y is roll axis. */
	public static Quaternion LookAtXY(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // x axis : positive direction
		Vector3 up  = refDir;       // y axis : ref up
		Vector3 right;              // z axis

    if (fwd == Vector3.up && up == Vector3.up) {
      up = -Vector3.forward;
      right = -Vector3.right;
    } else {
      right = Vector3.Cross (fwd, up);
          if (right == Vector3.zero) {
            up = Vector3.up;
            right = Vector3.Cross (fwd, up);
          }
      up = Vector3.Cross (right, fwd);
    }
		// The object's z follows the computed right (fwd×up), so the local x axis ends up along
		// lookDir.
		return Quaternion.LookRotation (right, up);
  }

  /** y is look axis, z is roll axis. */
	public static Quaternion LookAtXZ(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // y axis : positive direction
		Vector3 up  = refDir;       // z axis : ref up
		Vector3 right;              // x axis

    if (fwd == Vector3.forward && up == Vector3.forward) {
      up = -Vector3.right;
      right = Vector3.up;
    } else {
      right = Vector3.Cross (up, fwd);
      if (right == Vector3.zero) {
        up = Vector3.forward;
        right = Vector3.Cross (up, fwd);
      }
      up = Vector3.Cross (fwd, right);
    }
		// LookRotation's arguments are swapped relative to the names; check orientation with a
		// test before editing.
		return Quaternion.LookRotation (up, right);
  }

  /** y is look axis, x is roll axis. */
	public static Quaternion LookAtYX(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // y axis : positive direction
		Vector3 up  = refDir;       // x axis : ref up
		Vector3 right;              // z axis

    if (fwd == Vector3.right && up == Vector3.right) {
      up = Vector3.down;
      right = Vector3.forward;
    } else {
      right = Vector3.Cross (up, fwd);
      if (right == Vector3.zero) {
        up = Vector3.right;
        right = Vector3.Cross (up, fwd);
      }
      up = Vector3.Cross (fwd, right);
    }
		// LookRotation(right, fwd) makes the local y axis follow lookDir.
		return Quaternion.LookRotation (right, fwd);
  }

  /** y is look axis, z is roll axis. */
	public static Quaternion LookAtYZ(Vector3 lookDir, Vector3 refDir) {
		Vector3 fwd = lookDir;      // y axis : positive direction
		Vector3 up  = refDir;       // z axis : ref up
		Vector3 right;              // x axis

    if (fwd == Vector3.forward && up == Vector3.forward) {
      up = Vector3.down;
      right = Vector3.right;
    } else {
      right = Vector3.Cross (fwd, up);
      if (right == Vector3.zero) {
        up = Vector3.forward;
        right = Vector3.Cross (fwd, up);
      }
      up = Vector3.Cross (right, fwd);
    }
		// LookRotation(up, fwd) makes the local y axis follow lookDir and the local z axis follow
		// the reorthogonalized reference.
		return Quaternion.LookRotation (up, fwd);
  }

  //=======================================================================

  /** * mirroring inverts Quaternion (makes new Quat), not mirroring won't do.
    * ZY : rolls fwd axis(z-axis); efwd vector may rotate around roll axis(x-axis);
    */
  public static Quaternion ReflectX_YZ(Quaternion q) {
    // A reflection flips handedness and cannot be a rotation; only the forward and up axes are
    // reflected, and the rotation is rebuilt from them.
    Vector3 efwd = q * Vector3.forward;
    Vector3 eup  = q * Vector3.up;
    Vector3 n    = Vector3.right;

    Vector3 fwd  = Vector3.Reflect (efwd, n);
    Vector3 up   = Vector3.Reflect (eup, n);
    return Quaternion.LookRotation (fwd, up);
  }

  /** ZX : rolls fwd axis(z-axis); efwd vector may rotate around roll axis(y-axis);
    */
  public static Quaternion ReflectX_XZ(Quaternion q) {
    Vector3 efwd = q * Vector3.forward;
    // Uses local right as the second axis, so roll is kept about a different axis than in
    // ReflectX_YZ.
    Vector3 eup  = q * Vector3.right;
    Vector3 n    = Vector3.right;

    Vector3 fwd  = Vector3.Reflect (efwd, n);
    Vector3 up   = Vector3.Reflect (eup, n);
    // Re-derives a perpendicular third axis from the reflected pair for LookRotation.
    Vector3 right = Vector3.Cross (fwd, up);

    return Quaternion.LookRotation (fwd, right);
  }

	/** XZ : rolls up-axis(y-axis). */
	public static Quaternion ReflectX_XY(Quaternion q) {
		// Local right acts as forward here, so local y is kept through the reflection.
		Vector3 efwd = q * Vector3.right;     // z
		Vector3 eup  = q * Vector3.up;        // y
		Vector3 pl_n = Vector3.right;         // x

		Vector3 fwd  = Vector3.Reflect (efwd, pl_n);
		Vector3 up   = Vector3.Reflect (eup, pl_n);
		Vector3 right = Vector3.Cross (fwd, up);
		return Quaternion.LookRotation (right, up);
	}

  //-----------------------------------------------------------------------

  /** to use ReflectX_YZ, we have o.w_rot != o.transform.rotation.  o.w_rot = QUtil.ReflectX_YZ (o.transform.rotation);
    */
  public static Quaternion Reflect_YZ(Quaternion q, Vector3 planeNormal) {
    Vector3 efwd = q * Vector3.forward;
    Vector3 eup  = q * Vector3.up;

    // planeNormal should be unit length; Vector3.Reflect assumes a normalized normal.
    Vector3 fwd  = Vector3.Reflect (efwd, planeNormal);    // VectorN
    Vector3 up   = Vector3.Reflect (eup, planeNormal);     // VectorN
    return Quaternion.LookRotation (fwd, up);              // fixed q.v
  }

  /** ZX */
  public static Quaternion Reflect_XZ(Quaternion q, Vector3 planeNormal) {
    Vector3 efwd = q * Vector3.forward;
    Vector3 eup  = q * Vector3.right;

    Vector3 fwd  = Vector3.Reflect (efwd, planeNormal);   // VectorN
    Vector3 up   = Vector3.Reflect (eup, planeNormal);    //fwdN -upN
    Vector3 right = Vector3.Cross (fwd, up);              // fixed q.v

    return Quaternion.LookRotation (fwd, right);
  }

  /** XY */
  public static Quaternion Reflect_XY(Quaternion q, Vector3 planeNormal) {
    Vector3 efwd = q * Vector3.right;
    Vector3 eup  = q * Vector3.up;

    Vector3 fwd  = Vector3.Reflect (efwd, planeNormal);    // VectorN
    Vector3 up   = Vector3.Reflect (eup, planeNormal);     //fwdN -upN
    Vector3 right = Vector3.Cross (fwd, up);              // fixed q.v

    return Quaternion.LookRotation (right, up);
  }


	/** Quat.Normalize does not seem to work. */
	public static Quaternion Normalize(Quaternion rot) {		// inspired from http://wiki.unity3d.com/index.php?title=Fps
		// Divides all four components by the 4D length, e.g. (0,0,0,2) becomes (0,0,0,1). An
		// all-zero input divides by zero after the assert.
		float mag = Mathf.Sqrt(rot.x * rot.x + rot.y * rot.y + rot.z * rot.z + rot.w * rot.w);
		Dbg.Assert (mag != 0.0f, "QUtil.Normalize: the given Quaternion is all 0");
		rot.x /= mag;
		rot.y /= mag;
		rot.z /= mag;
		rot.w /= mag;
		return rot;
	}

  public static float Magnitude(Quaternion q) {
		return Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
	}

	/** gets w/in -M_PI ~ +M_PI        whereas (angle, axis) = q.ToAngleAxis() gets w/in 0 ~ M_2_PI */
	public static float AnglePI(Quaternion q) {
		Vector3 axis;
		float angle;

		// ToAngleAxis gives degrees, so NormalizeAnglePI receives degrees.
		q.ToAngleAxis (out angle, out axis);
		return Misc.NormalizeAnglePI (angle);
	}

}		// class QU
} // namespace
