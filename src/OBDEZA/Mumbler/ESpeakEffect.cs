namespace OBDEZA.Mumbler
{
  // 그냥 인트포네이션(억양)만 할 예정이다
  public enum ESpeakEffect
  {
    /// <summary>
    /// Only intonation effects are planned here; None means plain speech.
    /// </summary>
    None,
    IntonationUp,
    IntonationDown,
  }
}
