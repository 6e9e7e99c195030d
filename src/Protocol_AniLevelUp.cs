/*
 * Animal level-up result with item counts i1 to i4, jewel and coin.
 */
using UnityEngine;
using JsonFx.Json;


[System.Serializable]
public class Protocol_AniLevelUp : MoneyLogData
{
	public int ret;
	public int i1;
	public int i2;
	public int i3;
	public int i4;
	public int jewel;
	public int coin;
}
