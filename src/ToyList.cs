/*
 * Toy list response: furniture entries in data, with index, level and two values, and event
 * decorations in deco, with idx, level and a decoName string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

// 家具リストプロトコル
[System.Serializable]
public class Protocol_ToyList_
{
	public int ind;		// 家具インデックス
	public int lev;		// レベル
	public int va1;		// 値
	public int va2;		// 値2
}

[System.Serializable]
public class Protocol_EventToyList_
{
    public int idx;     // 家具インデックス
    public int lev;     // レベル
    public string decoName;
}

[System.Serializable]
public class Protocol_ToyList
{
	public int ret;
	public List<Protocol_ToyList_> data;
    public List<Protocol_EventToyList_> deco;
}
