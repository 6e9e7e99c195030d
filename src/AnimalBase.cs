/*
 * Lists animal animation states and the modes of an animal list.
 */
using UnityEngine;

public enum AnimalSpineState
{
  eNone,

  eGrow,
  eComplete,
  eFail,
  eAttackLoop,
  eDamage,
}

public enum AnimalListType
{
	eChangePlantSlot,
	eChangeRaceSlot,
  eInfo,
}
