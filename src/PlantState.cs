using UnityEngine;


/// <summary>
/// eGrowCompleteStart comes after eGrowReady, so the numeric order does not match the order of
/// growth.
/// </summary>
public enum PlantState
{
	eNone = 0	, // なし.
	eGrow1		, // 成長１.
	eGrow2		, // 成長２.
	eGrow3		, // 成長３.
	eGrowComplete	, // 成長完了.
	eGrowFail		, // 成長失敗.
	eGrowReady	, // 成長前の準備（消滅or濡らす）.
	eGrowCompleteStart, // 成長完了の入り口.
	
}
