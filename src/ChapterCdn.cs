/*
 * Serializable chapter list: each entry pairs a chapter number with an FP value and a reward type
 * and count; chapterV starts at 1.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_ChapterCdn_
{
	public int ind;		// チャプター番号
	public int fp;		// FP
	public int rty;			// reward type
	public int rc;			// reward count
}

[System.Serializable]
public class Protocol_ChapterCdn
{
	public int ret;
	public List<Protocol_ChapterCdn_> chapterList;
    public int chapterV = 1;
}
