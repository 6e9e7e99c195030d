/*
 * Item box response with a box index, a store product id and an event timeout value.
 */
using System.Xml.Serialization;
using UnityEngine;

// アイテムギフト購入プロトコル
[System.Serializable]
public class Protocol_ItemBox
{
	public int ret;
	public int boxIndex;
	public string product_id;
    public int itemBoxEventEts;	// アイテム発見イベントのタイムアウト時刻
}
