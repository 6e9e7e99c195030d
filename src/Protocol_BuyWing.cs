/*
 * Wing purchase result with coin, jewel, and the wing, wingm and wingts values.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Protocol_BuyWing : MoneyLogData
{
	public int ret;
	public int coin;
	public int wing;
	public int wingm;
	public int wingts;
	public int jewel;
}
