/*
 * Implementers provide only Undo; the interface declares no state and no redo.
 */
namespace OBDEZA.Mumbler
{
  public interface IMemento
  {
    void Undo();
  }
}
