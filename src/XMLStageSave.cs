/*
 * Carries one stage's settings for XML serialization under a "stageData" root, with each public
 * field mapped to a short attribute name. Defaults such as version 1, limitTime 999 and
 * _newClearType -1 come from field initializers, so they stay whenever the matching attribute is
 * missing on load.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// XMLDefine(PreLoad)
/// </summary>
[Serializable()]
[System.Xml.Serialization.XmlRoot("stageData")]
public class XMLStageSave
{
    [System.Xml.Serialization.XmlAttribute("v")]
    public int version = 1;

    [System.Xml.Serialization.XmlAttribute("e")]
    public int collectKeyCount;
    [System.Xml.Serialization.XmlAttribute("f")]
    public int lavaLimitCount;
    [System.Xml.Serialization.XmlAttribute("g")]
    public int railCount;
    [System.Xml.Serialization.XmlAttribute("h")]
    public int collectScoreCount;
    [System.Xml.Serialization.XmlAttribute("hh")]
    public int collectFlowerCount; //[트리플 플라워] 13/02/08
    [System.Xml.Serialization.XmlAttribute("i")]
    public int _clearType; //클리어 조건

    [System.Xml.Serialization.XmlAttribute("j")]
    public int _duckCount; //[나무열매카운트] 13/01/02
    [System.Xml.Serialization.XmlAttribute("k")]
    public int _candyCount; //[캔디카운트] 13/01/24

    [System.Xml.Serialization.XmlAttribute("m")]
    public int _stoneCount;	//[돌카운트] 13/01/15
    [System.Xml.Serialization.XmlAttribute("an")]
    public int animalCrackCount; //[동물의 숲 크랙 물건 카운트] 13/02/18
    [System.Xml.Serialization.XmlAttribute("ec")]
    public int eventCollectionCount; //[이벤트 몬스터 카운트] 14.12.17

    /// <summary>
    /// Holds one slot more than Global._maxMoveBonusSetCount. Like the other int arrays here, it is
    /// written as a single space-separated list attribute.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("a")]
    public int[] move = new int[Global._maxMoveBonusSetCount + 1];

    [System.Xml.Serialization.XmlAttribute("b")]
    public int limitTime=999;

    [System.Xml.Serialization.XmlAttribute("c")]
    public int[] collectCount = new int[4];
    [System.Xml.Serialization.XmlAttribute("d")]
    public int[] collectType = new int[4];
    [System.Xml.Serialization.XmlAttribute("ni")]
    public int _newClearType = -1; //신규 클리어조건 1:Revise 2:콜렉트 3:스테이지 4:트리플 플라워
    [System.Xml.Serialization.XmlAttribute("l")]
    public int[] crackIndex = new int[4]; //초기화 정보 크랙.

    /// <summary>
    /// This field has no XmlAttribute, so it is written as a child element named "data".
    /// </summary>
    public string data; //기초 블록배치.
}
