namespace OBDEZA
{
  /// <summary>
  /// An axis with its direction: X, Y, Z point along the axis, the Inv values against it.
  /// </summary>
  public enum EAxisD
  {
    X,
    Y,
    Z,
    InvX,
    InvY,
    InvZ,
  }
}
