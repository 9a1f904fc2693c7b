/*
 * Selects Manual or Automatic; an unset field defaults to Manual, value zero.
 */
namespace OBDEZA.Mumbler
{
  public enum ESpeakMode
  {
    Manual,
    Automatic,
  }
}
