/*
 * Holds only friendCnt, with no ret field, unlike most responses here.
 */
using UnityEngine;

// シンチャンのフレンドイベント現在報酬数取得結果プロトコル
[System.Serializable]
public class Protocol_ShinChanFriendEventCheck
{
	public int friendCnt;
}
