/*
 * Value pack result reporting jewel, clover and coin, via MoneyLogData.
 */
using UnityEngine;
using JsonFx.Json;


[System.Serializable]
public class ProtocolValuePack : MoneyLogData
{
	public int ret;
	public int jewel;
	public int clover;
	public int coin;
}
