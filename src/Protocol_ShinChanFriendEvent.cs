/*
 * Friend reward result with a friend count and a clover value, via MoneyLogData.
 */
using UnityEngine;

/// <summary>シンチャンイベントのフレンド報酬の受け取り結果 </summary>
[System.Serializable]
public class Protocol_ShinChanFriendEvent : MoneyLogData
{
	public int ret;		// 結果
	public int friendCnt;	// イベント中にフレンド小屋を作ってくれた人数
	public int clover;
}
