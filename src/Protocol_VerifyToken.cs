/*
 * Token refresh result holding ret and retToken integer codes.
 */
using System.Xml.Serialization;
using UnityEngine;

// AUTH_TOKEN再取得結果プロトコル
[System.Serializable]
public class Protocol_VerifyToken
{
	public int ret;
	public int retToken;
}
