/*
 * Declares plain serialisable records: one event stage's settings and reward, an item entry with
 * an integer grid position and extra data, and a per-user collection entry keyed by item. None of
 * them holds any logic.
 */
using UnityEngine;

/// <summary>
/// System.Serializable lets Unity serialise these public fields and show them in the inspector.
/// </summary>
[System.Serializable]
public class EventStage
{
	//===============================================================
	public int ind;
	//===============================================================
	/**ver*/
	public int _stageVersion = 1;
	
	/**스테이지 갯수*/
	public int _stageCount = 0;
	
	/**타입*/
	public EventStageType _type;
	//===============================================================
	/**리워드 상자*/
	public ChapterMissionReward _rewardType = ChapterMissionReward.eCherry;
	
	/**리워드 수*/
	public int _rewardCount = 0;

	/**리워드 수*/	
	public int _rewardCount2 = 0;
	//===============================================================
	/**스탬프 이벤트 타입*/
	public StampEventType _stampType;
	//===============================================================
	/**설명*/
	public string _info = "";
	public int _ex1;
	public int _fc;
	public int _collectionMaxCount;
	public int rty2;
	public int ty2;
	public int ex3;
	public int ex4;
}

[System.Serializable]
public class EventStageExpInfo
{
	public int ind;
	public int itemIndex;
	public int itemType;
	public int itemCount;
	/// <summary>
	/// Positions are plain integers; nothing here sets a unit or a range for them.
	/// </summary>
	public int positionX;
	public int positionY;
	public int exData1;
	public int exData2;
	public int exData3;
}

[System.Serializable]
public class UserEventStageCollction
{
	public int ind;
	public int itemIndex;
	public int exData1;
	public int exData2;
	public int exData3;
}
