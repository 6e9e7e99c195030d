/*
 * Dragon upgrade result reporting coin and dlv values via MoneyLogData.
 */
using UnityEngine;
using JsonFx.Json;


[System.Serializable]
public class protocol_DragonUpgrade : MoneyLogData
{
	public int ret;
	public int coin;
	public int dlv;
}
