namespace OBDEZA
{
  /// <summary>
  /// 해제될 게 있는 경우에만 쓴다
  /// </summary>
  public interface IRelease
  {
    /// <summary>
    /// Implement only when something actually needs releasing.
    /// </summary>
    void Release();
  }
}
