/*
 * Flower feed event responses: one reports the ex1 count with clover, coin and jewel balances; the
 * other lists feed ids as single-field entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

// 花エサを追加できるようにするイベントのサーバー通信

[System.Serializable]
public class Protocol_FlowerEvent
{
	public int ret;
	public int ex1;				// 追加回数
	public int clover;			// クローバー残高
	public int coin;			// コイン残高
	public int jewel;			// ダイヤ残高
}

[System.Serializable]
public class Protocol_FlowerEventList
{
	public int ret;
	public List<Protocol_FlowerEventList_> data;
}

[System.Serializable]
public class Protocol_FlowerEventList_
{
	public int idx;				// エサID
}
