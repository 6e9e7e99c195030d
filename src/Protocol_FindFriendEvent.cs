/*
 * Friend-finding event stage result: a friend count, a type-value reward pair, clover and coin,
 * via MoneyLogData.
 */
using UnityEngine;

/// <summary>シンチャンイベントのフレンド獲得のステージ通過結果 </summary>
[System.Serializable]
public class Protocol_FindFriendEvent : MoneyLogData
{
	public int ret;		// 結果
	public int friendCnt;	// イベント中に作ったフレンド数
						// 以下、どちらか一方がいつ入る。
	public int type;
	public int value;
	public int clover;
	public int coin;
}
