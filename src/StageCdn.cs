/*
 * Stage list response holding per-stage entries and a list-wide stageV that starts at 1.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_StageCdn_
{
	public int stage;	// ステージ番号
	public int ex;		// 発見予告ステージ
	public int v;		// このステージのCDN版番号
	public int key;		// 発見予告ステージの場合、そのキーパーの動物
}

[System.Serializable]
public class Protocol_StageCdn
{
	public int ret;
	public List<Protocol_StageCdn_> stageList;
    public int stageV = 1;
}
