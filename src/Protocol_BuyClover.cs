/*
 * Clover purchase result with jewel, cts and clover values, via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;

// クローバー購入結果プロトコル
public class Protocol_BuyClover : MoneyLogData
{
	public int ret;
	public int jewel;
    public int cts;
    public int clover;
}
