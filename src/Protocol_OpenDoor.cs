/*
 * Door purchase result with fp, coin and jewel values via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;

// ドア購入結果プロトコル
public class Protocol_OpenDoor : MoneyLogData
{
	public int ret;
	public int fp;
	public int coin;
	public int jewel;
}
