using UnityEngine;

namespace OBDEZA
{
  public static class PrefabPool
  {
    /// <summary>
    /// Takes a spawned prefab instance out of play: kept (deactivated) for reuse when keep is true,
    /// destroyed otherwise.
    /// </summary>
    public static void DespawnPrefab(GameObject go, bool keep)
    {
      if (go == null) return;
      if (keep) go.SetActive(false);
      else Object.Destroy(go);
    }
  }
}
