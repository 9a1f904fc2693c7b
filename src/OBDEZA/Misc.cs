namespace OBDEZA
{
  public static class Misc
  {
    /// <summary>
    /// Brings an angle in degrees into (-180, 180], e.g. 270 gives -90 and -190 gives 170.
    /// </summary>
    public static float NormalizeAnglePI(float angle)
    {
      angle %= 360f;
      if (angle > 180f) angle -= 360f;
      else if (angle <= -180f) angle += 360f;
      return angle;
    }
  }
}
