/*
 * Serializable wrapper that holds a list of Protocol_BattleCdn_ entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class BattleCdn {
	public List<Protocol_BattleCdn_> data;
}
