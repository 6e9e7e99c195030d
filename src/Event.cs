/*
 * Serializable event data. Each stage list entry has reward pairs, star and frame counts, and name
 * strings per language code (us, jp, tw, th, kr), and Protocol_EventStageListCdn wraps these
 * entries. A collection response pairs the user's collected items with expansion entries that
 * place an item by index, type, count and X/Y position.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_EventStageListCdn_
{
	public int ty;		// イベントの種類
	public int ind;		// イベント番号
	public int ex1;		// ネットワーク接続なしでも起動できる回数
	public int ex2;		// もう一つのイベント（特別ステージ）の番号。無いときは-1が入る。
	public int rty;			// reward type
	public int rc;			// reward count
	public int rty2;		// reward type
	public int rc2;			// reward count
	public int sc;			// スター取得枚数
	public int fc;			// フレーム取得枚数
	public int ver;
    public int sver;
    public int collectionMaxCount;
    public int ty2;
    public int ex3;
    public int ex4;

	public string us;
	public string jp;
	public string tw;
	public string th;
	public string kr;
}

[System.Serializable]
public class Protocol_EventStageExpansionInfoCdn
{
	public int ind;
	public int itemIndex;
	public int itemType;
	public int itemCount;
	public int positionX;
	public int positionY;
	public int exData1;
	public int exData2;
	public int exData3;
}

[System.Serializable]
public class Protocol_userEventcollection
{
	public int ind;
	public int itemIndex;
	public int exData1;
	public int exData2;
	public int exData3;
}

[System.Serializable]
public class Protocol_userEventcollectionList
{
	public int ret;
    /// <summary>
    /// Both lists start empty rather than null on a new instance, while eventstage_list stays null
    /// until assigned.
    /// </summary>
    public List<Protocol_userEventcollection> userEventcollection = new List<Protocol_userEventcollection>();
    public List<Protocol_EventStageExpansionInfoCdn> eventStageExpansionInfo = new List<Protocol_EventStageExpansionInfoCdn>();
}

[System.Serializable]
public class Protocol_EventStageListCdn
{
	public int ret;
	public List<Protocol_EventStageListCdn_> eventstage_list;
    public int eventlistV = 1;	// 一度ステージCDNデータを作ったあとに修正をかける場合は、こちらの数値を+1するように作る。
}
