/*
 * Coin purchase result reporting coin and jewel values, via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;

// コイン購入結果プロトコル
public class Protocol_BuyCoin : MoneyLogData
{
	public int ret;
	public int coin;
	public int jewel;
}
