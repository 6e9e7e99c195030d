/*
 * Battle bonus result carrying coin, jewel and clover values, via MoneyLogData.
 */
using UnityEngine;

/// <summary> バトルのステージのボーナスのサーバー通信結果 </summary>
[System.Serializable]
public class Protocol_BattleBonusReward : MoneyLogData
{
	public int ret;		// 結果
	public int coin;
	public int jewel;
	public int clover;
}
