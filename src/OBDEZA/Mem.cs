using System;
using System.Collections.Generic;

namespace OBDEZA
{
  /// <summary>
  /// A per-type pool of plain objects: New hands back a released instance when there is one, else
  /// a new one; Del releases an instance. A reused instance keeps its old state, so callers reset
  /// it (ListExt clears its lists, SpeakSeg resets its fields).
  /// </summary>
  public static class Mem
  {
    static readonly Dictionary<Type, Stack<object>> pools = new Dictionary<Type, Stack<object>>();

    public static T New<T>() where T : new()
    {
      if (pools.TryGetValue(typeof(T), out Stack<object> pool) && pool.Count > 0) return (T)pool.Pop();
      return new T();
    }

    public static void Del<T>(T obj)
    {
      if (obj == null) return;
      if (!pools.TryGetValue(typeof(T), out Stack<object> pool)) pools[typeof(T)] = pool = new Stack<object>();
      if (!pool.Contains(obj)) pool.Push(obj);
    }
  }
}
