using UnityEngine;

namespace ExtMethods
{
  public static class ComponentExt
  {
    /// <summary>
    /// GetComponent that logs an error (OBDEZA.Dbg) when the component is missing; null is still
    /// returned then.
    /// </summary>
    public static T AssertGetComponent<T>(this Component c) where T : Component
    {
      T comp = c.GetComponent<T>();
      OBDEZA.Dbg.Assert(comp != null, "AssertGetComponent: {0} has no {1}", c.name, typeof(T).Name);
      return comp;
    }
  }
}
