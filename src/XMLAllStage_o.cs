/*
 * Root of an "AllState" file, holding every stage as repeated "stage" elements.
 */
using System;
using UnityEngine;

[Serializable]
[System.Xml.Serialization.XmlRoot("AllState")]
public class XMLAllStage_o
{
	[System.Xml.Serialization.XmlElement("stage")]
	public System.Collections.Generic.List<XMLStage_o>		data;
}
