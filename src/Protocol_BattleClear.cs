/*
 * Battle clear result with currencies, flow, item counts i1 to i4, two crack counts, and the wing,
 * wingm and wingts values.
 */
using UnityEngine;


[System.Serializable]
public class Protocol_BattleClear : MoneyLogData
{
	public int ret;
	public int clover;
	public int flow;
	public int coin;
	public int jewel;
	public int i1;
	public int i2;
	public int i3;
	public int i4;
	public int ccnt;
	public int ccnt2;
	public int wing;
	public int wingm;
	public int wingts;

}
