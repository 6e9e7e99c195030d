/*
 * Coupon result with a type, message text, quantity, and coin and jewel values.
 */
using System.Xml.Serialization;
using UnityEngine;

// クーポンコードを使用した場合の決済結果
[System.Serializable]
public class Protocol_Coupon
{
	public int ret;
	public int type;
	public string msg;
	public int qty;
	public int coin;
	public int jewel;
}
