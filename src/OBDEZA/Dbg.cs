namespace OBDEZA
{
  /// <summary>
  /// Assertions and error logs with string.Format messages; a failed assertion logs an error and
  /// execution goes on, as with Unity's Debug.Assert.
  /// </summary>
  public static class Dbg
  {
    public static void Assert(bool cond, string fmt, params object[] args)
    {
      if (!cond) LogErr(fmt, args);
    }

    public static void LogErr(string fmt, params object[] args)
    {
      UnityEngine.Debug.LogError(Format(fmt, args));
    }

    /// <summary>Assert with a context object, named in front of the message.</summary>
    public static void CAssert(UnityEngine.Object ctx, bool cond, string fmt, params object[] args)
    {
      if (!cond) UnityEngine.Debug.LogError("[" + (ctx != null ? ctx.name : "null") + "] " + Format(fmt, args));
    }

    static string Format(string fmt, object[] args)
    {
      return args == null || args.Length == 0 ? fmt : string.Format(fmt, args);
    }
  }
}
