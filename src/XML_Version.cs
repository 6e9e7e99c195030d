/*
 * Maps a Version XML element: short attributes map to float version fields and a load string, and
 * repeated N children each carry an id.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Version")]

public class XML_Version
{
	[XmlAttribute("vA")]
	public float verAnimal;
	[XmlAttribute("vE")] 
	public float verEnemy;
	[XmlAttribute("vL")]
	public float verlevel;
	[XmlAttribute("vG")]
	public float verGame;

	/// <summary>
	/// Attributes absent from the XML keep these initial values: 0.01, or "none" for viewLoad.
	/// </summary>
	[XmlAttribute("vAA")]
	public float verAnimalA = 0.01f;
	[XmlAttribute("vB")]
	public float verBook = 0.01f;
	[XmlAttribute("vM")]
	public float verMonster = 0.01f;
	[XmlAttribute("vSe")]
	public float verSe = 0.01f;
	[XmlAttribute("vSj")]
	public float verSj = 0.01f;
	[XmlAttribute("vSth")]
	public float verSth = 0.01f;
	[XmlAttribute("vSta")]
	public float verSta = 0.01f;
	[XmlAttribute("vSin")]
	public float verSin = 0.01f;

	[XmlAttribute("load")]
	public string viewLoad = "none";

	//notice
	[XmlElement("N")]
	public List<XML_Notice_> notice;
}

[XmlRoot("N")]
public class XML_Notice_ {
	[XmlAttribute("id")]
	public string id;
}
