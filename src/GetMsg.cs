/*
 * Message and gift records: a message list whose entries carry id, fsno, timestamp, type, text and
 * value, and MoneyLogData results for receiving gifts or grown animals, with currency values and
 * counts for items f1 to f6.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

// CheckMessages結果プロトコル
public class Protocol_GetMsg
{
	public int ret;
	public List<Protocol_GetMsg_> data;
}

// MsgListArrayの中身
public class Protocol_GetMsg_
{
	public int id;
	public string fsno;
	public int ts;
	/// <summary>
	/// type starts at 0 and value at 1 until assigned.
	/// </summary>
	public int type = 0;
	public string msg;
	public int value = 1;
}

// ギフト受け取りプロトコル
public class Protocol_GetMsgItem : MoneyLogData
{
	public int ret;
	public int coin;
	public int jewel;
	public int fp;
	public int clover;
	public int f1;	// 回復の羽
	public int f2;	// 氷の剣
	public int f3;	// 火の剣
	public int f4;	// 大砲
	public int f5;	// 大砲弾
	public int f6;	// ノーラフリーズトラップ
	public int reChap;
	public int wing;	// ドラゴンの羽
	public int cts;
}

// 育った動物受け取りプロトコル
public class Protocol_Grow : MoneyLogData
{
	public int ret;
	public int coin;
	public int jewel;
	public int growts;
	public int clover;	// クローバー
	public int f1;	// 回復の羽
	public int f2;	// 氷の剣
	public int f3;	// 火の剣
	public int f4;	// 大砲
	public int f5;	// 大砲弾
	public int f6;	// ノーラフリーズトラップ
}
