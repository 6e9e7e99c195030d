/*
 * Animal purchase result with jewel, coin, ano, banimal and gachaState values.
 */
using System.Xml.Serialization;
using UnityEngine;

// 動物購入結果プロトコル
public class Protocol_SummonN : MoneyLogData
{
	public int ret;
	public int jewel;
	public int coin;
	public int ano;
	public int banimal;
	public int gachaState;
}
