/*
 * Chapter mission result reporting coin, jewel, fp and clover values via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;

// MissionClear結果プロトコル
public class Protocol_ChapterMission : MoneyLogData
{
	public int ret;
	public int coin;
	public int jewel;
	public int fp;
	public int clover;
}
