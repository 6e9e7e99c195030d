/*
 * Flower collection event result whose reward type rType is turned into a gift key string by
 * GetRewardTypeName.
 */
using System.Xml.Serialization;
using UnityEngine;

// 花エサを収集するイベントのサーバー通信

[System.Serializable]
public class Protocol_FlowerUpEvent
{
	public int ret;
	public int stageNo;	// 花エサの獲得数
	public int rType;
	public int rCount;
	public int isClear;

	public string GetRewardTypeName()
	{
		// Types 2 and 3 map to keys in crossed order, and no type maps to gift105; any rType
		// outside 1 to 7 gives an empty string.
		switch( rType )
		{
		case 1:		return "gift101";
		case 2:		return "gift103";
		case 3:		return "gift102";
		case 4:		return "gift104";
		case 5:		return "gift106";
		case 6:		return "gift107";
		case 7:		return "gift108";
		}
		return "";
	}
}
