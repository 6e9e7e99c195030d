/*
 * Plain data holders with public fields and no logic, one per reply or list entry.
 */
using System.Collections.Generic;

public class Protocol_Check
{
	public int ret;
	public int ats;
}

public class Protocol_GetTime
{
	public int ret;
	public int ts;
	public string url;
}
public class Protocol_GetTimeError
{
	public int ret;
	public int nowts;
}

//受け取り履歴
public class Protocol_MessageList_
{
	public int id;
	public long fsno;
	public int ts;
	public int type;
	public int mtype;
	public int value;
		//プレイヤープロフィール(所有の場合比較に使うためローカルに保存しておく
	public UserProfile _user;
}
/// <summary>
/// Pairs ret with a list of Protocol_MessageList_ entries; data is null until assigned.
/// </summary>
public class Protocol_MessageList
{
	public int ret;
	public List<Protocol_MessageList_> data;
}



public class Protocol_AnimalList_
{
	public int ano; 
	public int upg; 
	public int prog; 
	public int step; 
}
/// <summary>
/// Serializable lets Unity's serializer store these objects and show them in the inspector.
/// </summary>
[System.Serializable]
public class Protocol_ChapterList_
{
	public int chapterno;
	public int state;
	public int mstate;
	public int mprog;
}

[System.Serializable]
public class CdnNotice
{
	public int ind;
	public int csh;
	public int os;
	public string na;
	public string url;
	
	
	public int ubx;
	public int uby;
	public int ubw;
	public int ubh;
}
