/*
 * Implementers supply two hooks, OnSpawn and OnDespawn; callers decide when each runs.
 */
namespace OBDEZA
{
  public interface IRecyclable
  {
    void OnSpawn();
    void OnDespawn();
    
  }
}
