/*
 * Each axis is a separate bit, so axes combine with bitwise OR.
 */
using UnityEngine;

namespace OBDEZA
{
  public enum EAxis
  {
    None = 0,
    X    = 1 << 0,
    Y    = 1 << 1,
    Z    = 1 << 2,
  }
}
