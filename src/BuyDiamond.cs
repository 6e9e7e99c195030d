/*
 * Diamond purchase records; the result extends MoneyLogData and splits the jewel and coin values
 * into paid and free.
 */
using System.Xml.Serialization;
using UnityEngine;

// ダイアモンド購入プロトコル
public class Protocol_BuyDiamond
{
	public int ret;
	public int jewel;
}

// ダイアモンド購入結果プロトコル
public class Protocol_BuyDiamondResult : MoneyLogData
{
	public int ret;
	public int totalJewel;
	public int paidJewel;
	public int freeJewel;
	public int paidCoin;
	public int freeCoin;
}
