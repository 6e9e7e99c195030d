/*
 * Clover gift send result with clover and line values, via MoneyLogData.
 */
using System.Xml.Serialization;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// 久しぶりプレイ（JP_ReEngagement）施策からのクローバーギフト送信プロトコル。
/// </summary>
public class Protocol_SendGiftOldFriend : MoneyLogData
{
	public int ret;
	public int clover;
	public int line;
}
