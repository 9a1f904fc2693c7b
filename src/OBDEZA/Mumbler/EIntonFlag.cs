/*
 * Up is 1 and Down is 2, so UpDown equals 3, both bits set.
 */
namespace OBDEZA.Mumbler
{
  public enum EIntonFlag
  {
    None,
    Up,
    Down,
    UpDown = Up | Down,
  }
}
