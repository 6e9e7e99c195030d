/*
 * Two results, for using a game item and a continue item, each with ret and jewel, via
 * MoneyLogData.
 */
using UnityEngine;
using JsonFx.Json;

public class Protocol_UseGameItem : MoneyLogData
{
	public int ret;
	public int jewel;
}


// 回復ボタン押下（通信切れ）
public class Protocol_UseContinueItem : MoneyLogData
{
	public int ret;
	public int jewel;
}
