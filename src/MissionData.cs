
/*
 * Enumerates chapter mission reward kinds and mission types with explicit numeric values.
 */
using UnityEngine;

public enum ChapterMissionReward
{
	eNone = 0,
	eAnimal = 1,
	eFlower = 2,
	eClover = 3,
	eCherry = 4,
	eJewel = 5,
    ePokogoro = 6,
    /// <summary>
    /// These two values lie far outside the 0 to 6 run.
    /// </summary>
    eToysBrown = 1002,//特殊ID
    eToysHimura = 1003,//特殊ID
	eReward_None = eNone,
}
public enum ChapterMissionType
{
	eStageClear = 0,
	eCollectionFlower = 1,
	eCollectionFlowerStar = 2,
	eCollectionClass = 3,
	eCollectionDuck = 4,
	eCollectionCandy = 5,
	eCollectionStoneStar = 6,
	eCollecttionCrossLineBomb =7,
	eCollectionSwitchDoubleBomb =8,
	eNone = 9,
	/// <summary>
	/// Both equal eStageClear, 0, while eNone is 9, so the default is eStageClear.
	/// </summary>
	eComplete = eStageClear,
	eAllStageClear = eStageClear,
	
}
