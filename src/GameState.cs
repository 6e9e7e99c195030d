/*
 * Game states valued 0 to 7 in order; eInputWait aliases eStart.
 */
using UnityEngine;

public enum GameState{
	eStart,
	ePlay,
	eStop,
	eGameOver,
	eGameClear,
	eEdit,
	eNone,
	eReady,
	eInputWait = eStart,
}
