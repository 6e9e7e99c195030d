/*
 * Lists battle stage states; eNone, value zero, is the default.
 */
using UnityEngine;


public enum BattleStageState
{
  eNone,
  eFail,
  ePlay,
  eFirstRound,
  eSecondRound,
  eBonus,
}
