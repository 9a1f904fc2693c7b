/*
 * Names two spaces, World and Self; World is the zero default.
 */
using UnityEngine;

namespace OBDEZA
{
  public enum ESpace
  {
    World,
    Self,
  }
}
