/*
 * Fortune cookie result: two reward type-value pairs, a message, the monthly count, currencies,
 * fp, item counts f1, f2, f4, f5 and f6, and fts.
 */
using System.Xml.Serialization;
using UnityEngine;

// dreaming フォーチュンクッキー

[System.Serializable]
public class Protocol_FortuneCookie : MoneyLogData
{
	public int ret;
	public int rType1;			// 報酬1：種類 1-5
	public int rValue1;			// 報酬1：量
	public int rType2;			// 報酬2：種類 1-5
	public int rValue2;			// 報酬2：量
	public string fmessage;		// メッセージ
	public int fcount;			// 今月のカウント・表示値0-10
	public int clover;
	public int coin;
	public int jewel;
	public int fp;
    public int f1;
    public int f2;
    public int f4;
    public int f5;
    public int f6;
	public int fts;
}
