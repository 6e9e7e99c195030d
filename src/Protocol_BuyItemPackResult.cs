/*
 * Item pack purchase result: item counts f4 to f6, the currencies, packtype and packets.
 */
using System.Xml.Serialization;
using UnityEngine;

// アイテムギフト購入結果プロトコル
public class Protocol_BuyItemPackResult : MoneyLogData
{
	public int ret;
	public int f4;
	public int f5;
	public int f6;
	public int jewel;
	public int clover;
	public int coin;
	public int packtype;
	public int packets;
}
