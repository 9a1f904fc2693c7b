/*
 * Six values naming every ordered pair of two distinct axes.
 */
namespace OBDEZA
{
  public enum LookAtMtd
  {
    XY,
    XZ,
    YX,
    YZ,
    ZX,
    ZY,
  }
}
