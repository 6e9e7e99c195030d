/*
 * Invite result with coin, clover, count and cts values.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Protocol_Invite : MoneyLogData
{
	public int ret;
	public int coin;
	public int clover;
	public int count;
    public int cts;
}
