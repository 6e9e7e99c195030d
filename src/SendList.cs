/*
 * Friend gift list response whose entries each hold an fsno string and a ts value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

// フレンドギフトプロトコル
[System.Serializable]
public class Protocol_SendList_
{
	public string fsno;
	public int ts;
}

[System.Serializable]
public class Protocol_SendList
{
	public int ret;
	public List<Protocol_SendList_> data;
}
