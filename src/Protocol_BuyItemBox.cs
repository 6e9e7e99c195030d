/*
 * Item box purchase result with item counts f4 to f6 and the three currency values.
 */
using System.Xml.Serialization;
using UnityEngine;

// ふっかつの玉1・2・3・4 購入結果プロトコル
public class Protocol_BuyItemBox : MoneyLogData
{
	public int ret;
	public int f4;
	public int f5;
	public int f6;
	public int clover;
	public int coin;
	public int jewel;
}
