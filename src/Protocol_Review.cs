/*
 * Review reward result with a ret code and a jewel value.
 */
using System.Xml.Serialization;
using UnityEngine;

// レビューボタン結果プロトコル
public class Protocol_Review : MoneyLogData
{
	public int ret;
	public int jewel;
}
