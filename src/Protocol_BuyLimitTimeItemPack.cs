/*
 * Limited pack purchase result with tsWeeklyPack, cntWeeklyDays, jewel and coin values.
 */
using System.Xml.Serialization;
using UnityEngine;

// 期間限定パッケージ購入
public class Protocol_BuyLimitTimeItemPack : MoneyLogData
{
	public int ret;
	public int tsWeeklyPack;
	public int cntWeeklyDays;
	public int jewel;
	public int coin;
}
