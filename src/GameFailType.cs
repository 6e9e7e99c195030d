/*
 * Fail types where eMove, eMoveCount, eTurn, eDefaultFail and eCount all equal 0.
 */
using UnityEngine;

public enum GameFailType
{
	eMove = 0,
	eTimer = 1,
	eNone = 2,
	eMoveCount = eMove,
	eTurn = eMove,
	eDefaultFail = eMove,
	eCount = eMove,
}
