/*
 * Tap event result: ret and err codes plus a reward type and value.
 */
using System.Xml.Serialization;
using UnityEngine;

// タイミングよくタップするイベントのサーバー通信
[System.Serializable]
public class Protocol_PumpkinEvent
{
	public int ret;
	public int err;
	public int rewardType;
	public int rewardValue;
}
