/*
 * Purchase result with total, paid, free and cp jewel values and paid and free coin.
 */
using System.Xml.Serialization;
using UnityEngine;

// アイテム購入結果プロトコル
[System.Serializable]
public class Protocol_Purchase : MoneyLogData
{
	public int ret;
	public int totalJewel;
	public int paidJewel;
	public int freeJewel;
	public int cpJewel;
	public int paidCoin;
	public int freeCoin;
}
