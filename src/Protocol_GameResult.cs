/*
 * Game result with coin and score values, via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Protocol_GameResult : MoneyLogData
{
	public int ret;
	public int coin;
	public int score;
}
