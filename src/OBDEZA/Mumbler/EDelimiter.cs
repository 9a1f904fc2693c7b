/*
 * Two choices, CharBound and Space; CharBound is the zero default.
 */
namespace OBDEZA.Mumbler
{
  public enum EDelimiter
  {
    CharBound,
    Space,
  }
}
