/*
 * Lists boss animation states; eNone, value zero, is the default.
 */
using UnityEngine;

public enum BossSpineState
{
  eNone,

  eStart,
  eIdle,
  eAttack,
  eDamage,
}
