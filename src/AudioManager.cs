/*
 * Lists the audio priority categories and the background music types.
 */
using UnityEngine;

public enum AudioPriority
{
  eSystem,
  eLand,
  eBlockPang,
  eSideEffect,
  eSpecialPang,
  eCreateItem,
  eOther,
  eNone,
}
public enum BGMType
{ 
	None, 
	Normal,
	Battle,
};
