/*
 * XML-serializable shapes for a list of string entries, each stored in a "T" attribute, plus a
 * float "ve" attribute.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("M")]
public class StringArrayData_
{
    [XmlAttribute("T")]
    public string t = null;
}

[Serializable]
[XmlRoot("string")]
public class StringArrayData
{
    [XmlElement("M")]
    public StringArrayData_[] text = null;

    [XmlAttribute("ve")]
    public float _ve = 0.01f;
}
