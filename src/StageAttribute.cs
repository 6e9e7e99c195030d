/*
 * Classes that XmlSerializer maps to and from stage-definition XML. XMLStage_o describes one
 * stage: its limits, goals, spawn weights, star score thresholds, and lists of XMLBlockItem_o.
 * Each XMLBlockItem_o holds the settings for one board cell. The serializer builds each object
 * with its parameterless constructor and then overwrites only the attributes and elements the XML
 * contains, so the initializers and constructors here supply the default for anything left out.
 * Many stage values are kept in private EncValue fields. They are exposed through public int
 * properties, and only those properties reach the XML.
 */
using System;
using UnityEngine;

/// <summary>
/// One board cell, read from an "item" element. Its members are XML attributes, so a cell is a
/// single empty element carrying flags and counts.
/// </summary>
[Serializable]
[System.Xml.Serialization.XmlRoot("item")]		
public class XMLBlockItem_o
{
	[System.Xml.Serialization.XmlAttribute("portalIn")]
	public int	portalIn;

	[System.Xml.Serialization.XmlAttribute("portalOut")]
	public int	portalOut;

	[System.Xml.Serialization.XmlAttribute("stoneMove")]
	public bool	stoneMove;

	[System.Xml.Serialization.XmlAttribute("blockType")]
	public int	blockType;

	[System.Xml.Serialization.XmlAttribute("tornado")]
	public bool tornado;

	[System.Xml.Serialization.XmlAttribute("door")]
	public bool door;

	[System.Xml.Serialization.XmlAttribute("scarp")]
	public bool scarp;

	[System.Xml.Serialization.XmlAttribute("item")]
	public int	item;

	/// <summary>
	/// The XML attribute is "net" while the field is netPlants. XML files must use the attribute
	/// name, not the field name.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("net")]
	public bool	netPlants;

	[System.Xml.Serialization.XmlAttribute("start")]
	public bool start;

	/// <summary>
	/// Maps the "startProb" attribute onto startPositionBlockType. The names differ, so search by
	/// attribute string when tracing data.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("startProb")]
	public int startPositionBlockType;

	[System.Xml.Serialization.XmlAttribute("plant")]
	public int plant;

	[System.Xml.Serialization.XmlAttribute("keyplant")]
	public int keyplant;

	[System.Xml.Serialization.XmlAttribute("appleplant")]
	public int applePlant;

	/// <summary>
	/// This and the four fields below map "rockStone..." attribute names onto shorter "rock..."
	/// field names.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("rockStone")]
	public int rock;

	[System.Xml.Serialization.XmlAttribute("rockStoneLineBombV")]
	public int rockLineBombV;

	[System.Xml.Serialization.XmlAttribute("rockStoneLineBombH")]
	public int rockLineBombH;

	[System.Xml.Serialization.XmlAttribute("rockStoneBomb")]
	public int rockBomb;

	[System.Xml.Serialization.XmlAttribute("rockStoneRainbowBomb")]
	public int rockRainbowBomb;
	
	/// <summary>
	/// The XML name "missionStone" binds to the field stone.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("missionStone")]
	public int stone;
	
	[System.Xml.Serialization.XmlAttribute("bonusCount")]
	public int bonusCount;
	
	[System.Xml.Serialization.XmlAttribute("clockPlant")]
	public int clockPlant;
	
	[System.Xml.Serialization.XmlAttribute("magma")]
	public int magma;
	
	[System.Xml.Serialization.XmlAttribute("sideBlockUp")]
	public bool	sideBlockUp;
	
	/// <summary>
	/// XML names are case-sensitive, so this attribute must be written "SideBlockRight" with a
	/// capital S, unlike its three siblings.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("SideBlockRight")]
	public bool	sideBlockRight;
	
	[System.Xml.Serialization.XmlAttribute("sideBlockDown")]
	public bool	sideBlockDown;
	
	[System.Xml.Serialization.XmlAttribute("sideBlockLeft")]
	public bool	sideBlockLeft;
	
	[System.Xml.Serialization.XmlAttribute("water")]
	public bool	water;
	
	[System.Xml.Serialization.XmlAttribute("waterMaker")]
	public bool	waterMaker;
	
	[System.Xml.Serialization.XmlAttribute("cloudBlack")]
	public int	cloudBlack;
	
	/// <summary>
	/// The serializer matches "cloutWhite" exactly as spelled here. A file using any other spelling
	/// leaves cloudWhite at 0.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("cloutWhite")]
	public int	cloudWhite;
	
	[System.Xml.Serialization.XmlAttribute("lava")]
	public bool	lava;
	
	[System.Xml.Serialization.XmlAttribute("crackPlant")]
	public int crackPlant;
	
	/// <summary>
	/// The XML name "dueckPlant" binds to duckPlant; only that exact spelling is read.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("dueckPlant")]
	public int duckPlant;
	
	/// <summary>
	/// An int array marked as an XML attribute is written by XmlSerializer as one
	/// whitespace-separated list. Its length comes from Global._maxMoveBonusSetCount at
	/// construction.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("crack")]
	public int[] crack = new int[Global._maxMoveBonusSetCount];
	
	[System.Xml.Serialization.XmlAttribute("deco")]
	public int deco;
	
	[System.Xml.Serialization.XmlAttribute("basePlant")]
	public int basePlant;

	[System.Xml.Serialization.XmlAttribute("baseApplePlant")]								
	public int baseApplePlant;

	[System.Xml.Serialization.XmlAttribute("baseDuckPlant")]								
	public int baseDuckPlant;

	[System.Xml.Serialization.XmlAttribute("baseKeyPlant")]								
	public int baseKeyPlant;
	
	[System.Xml.Serialization.XmlAttribute("baseClockPlant")]								
	public int baseClockPlant;
	
	[System.Xml.Serialization.XmlAttribute("plantMode")]
	public bool plantMode;
	
	[System.Xml.Serialization.XmlAttribute("createCandy")]
	public bool	createCandy;
	
	/// <summary>
	/// XmlSerializer does not honour NonSerialized, so ground and block still travel as XML
	/// attributes. Both default to true, which means a cell is ground and block unless the XML says
	/// otherwise.
	/// </summary>
	[System.NonSerialized]
	[System.Xml.Serialization.XmlAttribute("ground")]
	public bool ground = true;
	
	[System.NonSerialized]
	[System.Xml.Serialization.XmlAttribute("block")]
	public bool block = true;


	/// <summary>
	/// Runs Init, so every cell starts from the same defaults before the serializer applies
	/// attribute values.
	/// </summary>
	public XMLBlockItem_o()
	{
		Init ();
	}
	
	/// <summary>
	/// Resets every field to its default: 0 for counts, false for flags, and true for ground and
	/// block. It can also be called again to clear a reused cell.
	/// </summary>
	public void Init()
	{
		for( int i = 0; i < crack.Length; i++ )
		{
			crack[i] = 0;
		}
		
		basePlant = 0;
        applePlant = 0;
        bonusCount = 0;
        clockPlant = 0;
        cloudBlack = 0;
        cloudWhite = 0;
        // These indexes assume crack has at least four elements. A smaller
        // Global._maxMoveBonusSetCount makes these lines throw IndexOutOfRangeException.
        crack[0] = 0;
        crack[1] = 0;
        crack[2] = 0;
        crack[3] = 0;
        crackPlant = 0;
        deco = 0;
        duckPlant = 0;
        item = 0;
        keyplant = 0;
        lava = false;
        magma = 0;
        netPlants = false;
        plant = 0;
        portalIn = 0;
        portalOut = 0;
        rock = 0;
		scarp = false;
        sideBlockDown = false;
        sideBlockUp = false;
        sideBlockRight = false;
		sideBlockLeft = false;
		start = false;
		stoneMove = false;
		tornado = false;
		water = false;
		waterMaker = false;
		blockType = 0;
		door = false;
		// ground and block go back to true rather than false, matching their field initializers.
		ground = true;
        block = true;
        plantMode = false;
        rockRainbowBomb = 0;
		rockBomb = 0;
		rockLineBombV = 0;
		rockLineBombH = 0;
		stone = 0;

        baseApplePlant = 0;
        baseKeyPlant = 0;
        baseDuckPlant = 0;
        baseClockPlant = 0;

        basePlant = 0;

    }
}


/// <summary>
/// One stage, read from a "stage" element. Most settings are attributes, while star scores, spawn
/// values and the cell lists are child elements.
/// </summary>
[Serializable]
[System.Xml.Serialization.XmlRoot("stage")]		
public class XMLStage_o
{
	/// <summary>
	/// The stored value sits in a private EncValue the serializer cannot see. The public property
	/// reads and writes EncValue.Value, and that property is what appears in the XML. The same
	/// pairing repeats for every EncValue below.
	/// </summary>
	private EncValue	_version = new EncValue (0);
	[System.Xml.Serialization.XmlAttribute("version")]
	public int	version
	{
		get { return _version.Value; }
		set { _version.Value = value; }
	} 
	
	/// <summary>
	/// A public field with a leading underscore that is still serialized, as "name". It defaults to
	/// "_" when the attribute is absent.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("name")]
	public string _name = "_";
	
	/// <summary>
	/// Defaults to 999 when the XML gives no limitTime.
	/// </summary>
	private EncValue	_limitTime = new EncValue (999);
	[System.Xml.Serialization.XmlAttribute("limitTime")]
	public int	limitTime
	{
		get { return _limitTime.Value; }
		set { _limitTime.Value = value; }
	} 
	
	/// <summary>
	/// Has one more slot than Global._maxMoveBonusSetCount. The constructor sets move[0] to 10, and
	/// a "move" attribute in the XML replaces the whole array.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("move")]
	public int[] move = new int[Global._maxMoveBonusSetCount + 1];
	
	private EncValue	_collectCrackCount = new EncValue (0);
	[System.Xml.Serialization.XmlAttribute("collectCrackCount")]
	public int	collectCrackCount
	{
		get { return _collectCrackCount.Value; }
		set { _collectCrackCount.Value = value; }
	} 
	
	private EncValue	_collectScoreCount = new EncValue (0);	
	[System.Xml.Serialization.XmlAttribute("collectScoreCount")]
	public int	collectScoreCount
	{
		get { return _collectScoreCount.Value; }
		set { _collectScoreCount.Value = value; }
	} 

	private EncValue	_collectKeyCount = new EncValue (0);
	[System.Xml.Serialization.XmlAttribute("collectKeyCount")]
	public int	collectKeyCount
	{
		get { return _collectKeyCount.Value; }
		set { _collectKeyCount.Value = value; }
	}
	
	/// <summary>
	/// collectCount and collectType are parallel four-slot arrays. Slot i pairs a count with a
	/// type, and the constructor fills the types 1 to 4.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("collectCount")]
	public int[] collectCount = new int[4];
	
	[System.Xml.Serialization.XmlAttribute("collectType")]
	public int[] collectType = new int[4];
	
	/// <summary>
	/// prob0 to prob5 each default to 10 when absent, so six equal weights are the starting point.
	/// </summary>
	private EncValue	_probability0 = new EncValue (10);
	[System.Xml.Serialization.XmlAttribute("prob0")]
	public int	probability0
	{
		get { return _probability0.Value; }
		set { _probability0.Value = value; }
	} 
	
	private EncValue	_probability1 = new EncValue (10);	
	[System.Xml.Serialization.XmlAttribute("prob1")]
	public int	probability1
	{
		get { return _probability1.Value; }
		set { _probability1.Value = value; }
	} 

	private EncValue	_probability2 = new EncValue (10);	
	[System.Xml.Serialization.XmlAttribute("prob2")]
	public int	probability2
	{
		get { return _probability2.Value; }
		set { _probability2.Value = value; }
	} 
	
	private EncValue	_probability3 = new EncValue (10);	
	[System.Xml.Serialization.XmlAttribute("prob3")]
	public int	probability3
	{
		get { return _probability3.Value; }
		set { _probability3.Value = value; }
	} 
	
	private EncValue	_probability4 = new EncValue (10);	
	[System.Xml.Serialization.XmlAttribute("prob4")]
	public int	probability4
	{
		get { return _probability4.Value; }
		set { _probability4.Value = value; }
	} 
	
	private EncValue	_probability5 = new EncValue (10);	
	[System.Xml.Serialization.XmlAttribute("prob5")]
	public int	probability5
	{
		get { return _probability5.Value; }
		set { _probability5.Value = value; }
	} 
    
	/// <summary>
	/// Defaults to Int32.MaxValue when the XML omits setCreateMapBlockType.
	/// </summary>
	private EncValue	_setCreateMapBlockType = new EncValue (Int32.MaxValue);	
	[System.Xml.Serialization.XmlAttribute("setCreateMapBlockType")]
	public int	setCreateMapBlockType
	{
		get { return _setCreateMapBlockType.Value; }
		set { _setCreateMapBlockType.Value = value; }
	} 

	private EncValue	_keyMaxCount = new EncValue (1);
	[System.Xml.Serialization.XmlAttribute("maxKeyCount")]
	public int	keyMaxCount
	{
		get { return _keyMaxCount.Value; }
		set { _keyMaxCount.Value = value; }
	}
	
	private EncValue	_probCreateKey = new EncValue (4);
	[System.Xml.Serialization.XmlAttribute("probCreateKey")]
	public int	probCreateKey
	{
		get { return _probCreateKey.Value; }
		set { _probCreateKey.Value = value; }
	}
	
	/// <summary>
	/// Unlike the EncValue-backed settings, this and the following max counts are plain public
	/// fields, serialized directly with a default of 5.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("leftBlockMaxCount")]
	public int	leftBlockMaxCount = 5;

	[System.Xml.Serialization.XmlAttribute("rightBlockMaxCount")]
	public int	rightBlockMaxCount = 5;
	

	[System.Xml.Serialization.XmlAttribute("left3BlockMaxCount")]
	public int	left3BlockMaxCount = 5;

	[System.Xml.Serialization.XmlAttribute("right3BlockMaxCount")]
	public int	right3BlockMaxCount = 5;

	[System.Xml.Serialization.XmlAttribute("timeBombMaxCount")]
	public int	timeBombMaxCount = 5;
	
	private EncValue	_probClockBlock = new EncValue (0);
	[System.Xml.Serialization.XmlAttribute("probClockBlock")]
	public int	probClockBlock
	{
		get { return _probClockBlock.Value; }
		set { _probClockBlock.Value = value; }
	}
	
	private EncValue	_clockBlockMaxCount = new EncValue (0);
	[System.Xml.Serialization.XmlAttribute("clockBlockMaxCount")]
	public int	clockBlockMaxCount
	{
		get { return _clockBlockMaxCount.Value; }
		set { _clockBlockMaxCount.Value = value; }
	}
	
	private EncValue	_countLava = new EncValue(0);
	[System.Xml.Serialization.XmlAttribute("countLava")]
	public int countLava {
		get { return _countLava.Value; }
		set { _countLava.Value = value; }
	}
	
	/// <summary>
	/// The star thresholds are child elements (star1 to star4) rather than attributes. The defaults
	/// are 5000, 8000, 10000 and 120000.
	/// </summary>
	private EncValue	_scoreStar1 = new EncValue(5000);
	[System.Xml.Serialization.XmlElement("star1")]
	public int	scoreStar1
	{
		get { return _scoreStar1.Value; }
		set { _scoreStar1.Value = value; }
	}
	
	private EncValue	_scoreStar2 = new EncValue(8000);
	[System.Xml.Serialization.XmlElement("star2")]
	public int	scoreStar2
	{
		get { return _scoreStar2.Value; }
		set { _scoreStar2.Value = value; }
	}
	
	private EncValue	_scoreStar3 = new EncValue(10000);
	[System.Xml.Serialization.XmlElement("star3")]
	public int	scoreStar3
	{
		get { return _scoreStar3.Value; }
		set { _scoreStar3.Value = value; }
	}
	
	private EncValue	_scoreStar4 = new EncValue(120000);
	[System.Xml.Serialization.XmlElement("star4")]
	public int	scoreStar4
	{
		get { return _scoreStar4.Value; }
		set { _scoreStar4.Value = value; }
	}
	
	/// <summary>
	/// Returns scoreStar4 when it is positive. Otherwise it derives the value from scoreStar3, so a
	/// stage that sets star4 to 0 still gets a fourth threshold.
	/// </summary>
	public int GetScoreStar4() {
		if (scoreStar4 > 0) {
			return scoreStar4;
		}
		
		// The multiply is done in float, then truncated by the cast. For example, scoreStar3 =
		// 10000 gives 10000 * 1.2f = 12000.
		return (int)(scoreStar3 * 1.2f);
	}
	
	[System.Xml.Serialization.XmlAttribute("groundCentering")]
	public bool groundCentering;
	
	[System.Xml.Serialization.XmlAttribute("heightCentering")]
	public bool heightCentering;

	/// <summary>
	/// These probability fields have no initializer, so they stay 0 unless the XML sets them.
	/// </summary>
	[System.Xml.Serialization.XmlAttribute("probLeftBlock")]
	public int	probLeftBlock;

	[System.Xml.Serialization.XmlAttribute("probRightBlock")]
	public int	probRightBlock;

	[System.Xml.Serialization.XmlAttribute("probLeft3Block")]
	public int	probLeft3Block;

	[System.Xml.Serialization.XmlAttribute("probRight3Block")]
	public int	probRight3Block;

	[System.Xml.Serialization.XmlAttribute("probTimeBomb")]
	public int	probTimeBomb;

	[System.Xml.Serialization.XmlAttribute("TimeBombTimer")]
	public int	TimeBombTimer;

	[System.Xml.Serialization.XmlAttribute("extBlockWCount")]
	public int	extBlockWCount;

	[System.Xml.Serialization.XmlAttribute("railCount")]
	public int railCount;

	[System.Xml.Serialization.XmlAttribute("flow")]
	public int	flow;

	[System.Xml.Serialization.XmlAttribute("probMagmaMinStage")]
	public int	probMagmaMinStage;

	[System.Xml.Serialization.XmlAttribute("probMagmaMaxStage")]
	public int	probMagmaMaxStage;

	[System.Xml.Serialization.XmlAttribute("probCloudWhiteMinStage")]
	public int	probCloudWhiteMinStage;

	[System.Xml.Serialization.XmlAttribute("probCloudWhiteMaxStage")]
	public int	probCloudWhiteMaxStage;

	[System.Xml.Serialization.XmlAttribute("probDoll")]
	public int	probDoll;

	[System.Xml.Serialization.XmlAttribute("dollMaxCount")]
	public int	dollMaxCount;
	
	[System.Xml.Serialization.XmlAttribute("probKeyMinStage")]
	public int	probKeyMinStage;

	[System.Xml.Serialization.XmlAttribute("probKeyMaxStage")]
	public int	probKeyMaxStage;

	[System.Xml.Serialization.XmlAttribute("doorExtend")]
	public bool	doorExtend;

	[System.Xml.Serialization.XmlAttribute("doorPosition")]
	public bool	doorPosition;

	[System.Xml.Serialization.XmlAttribute("doorRail")]
	public bool	doorRail;
	
	/// <summary>
	/// Because XmlElement is on the list, each cell is a repeated "item" child with no wrapper
	/// element. No initializer is given, so the list is null on a newly constructed stage.
	/// </summary>
	[System.Xml.Serialization.XmlElement("item")]
	public System.Collections.Generic.List<XMLBlockItem_o>	item;
	
	/// <summary>
	/// Uses the same XMLBlockItem_o shape as item, but read from repeated "raceCrack" children. It
	/// is also null until assigned.
	/// </summary>
	[System.Xml.Serialization.XmlElement("raceCrack")]
	public System.Collections.Generic.List<XMLBlockItem_o>	raceCrack;
	
	[System.Xml.Serialization.XmlAttribute("loopCreateCrack")]
	public bool	loopCreateCrack;
	
	[System.Xml.Serialization.XmlAttribute("startBlockCreateCount")]
	public int startBlockCreateCount;
	
	[System.Xml.Serialization.XmlAttribute("raceMode")]
	public bool	raceMode;
	
	[System.Xml.Serialization.XmlAttribute("reduceMode")]
	public bool	reduceMode;

	[System.Xml.Serialization.XmlAttribute("lavaLimitCount")]
	public int	lavaLimitCount;
	
	[System.Xml.Serialization.XmlAttribute("setHighSpeed")]
	public bool	setHighSpeed;
	
	/// <summary>
	/// From here on, each value is a child element backed by EncValue. Most default to 80. The
	/// exceptions are netPlants and doll at 100, stone at 120, the clouds, magma, crack01 and water
	/// at 60, timeBomb at 1500, key at 100 and bonusBlock at 1000.
	/// </summary>
	private EncValue _normalBlock = new EncValue (80);
	[System.Xml.Serialization.XmlElement("normalBlock")]
	public int normalBlock {
		get { return _normalBlock.Value; }
		set { _normalBlock.Value = value; }
	}
	
	private EncValue _blackBlock = new EncValue (80);
	[System.Xml.Serialization.XmlElement("blackBlock")]
	public int blackBlock {
		get { return _blackBlock.Value; }
		set { _blackBlock.Value = value; }
	}
	
	private EncValue _threeMatch = new EncValue (80);
	[System.Xml.Serialization.XmlElement("threeMatch")]
	public int threeMatch {
		get { return _threeMatch.Value; }
		set { _threeMatch.Value = value; }
	}
	
	private EncValue _fourMatch = new EncValue (80);
	[System.Xml.Serialization.XmlElement("fourMatch")] 
	public int fourMatch {
		get { return _fourMatch.Value; }
		set { _fourMatch.Value = value; }
	}
	
	private EncValue _fiveMatch = new EncValue (80);
	[System.Xml.Serialization.XmlElement("fiveMatch")] 
	public int fiveMatch {
		get { return _fiveMatch.Value; }
		set { _fiveMatch.Value = value; }
	}
	
	private EncValue _lineBomb = new EncValue (80);
	[System.Xml.Serialization.XmlElement("lineBomb")] 
	public int lineBomb {
		get { return _lineBomb.Value; }
		set { _lineBomb.Value = value; }
	}
	
	private EncValue _eBomb = new EncValue (80);
	[System.Xml.Serialization.XmlElement("eBomb")] 
	public int eBomb {
		get { return _eBomb.Value; }
		set { _eBomb.Value = value; }
	}
	
	private EncValue _rainbowBomb = new EncValue (80);
	[System.Xml.Serialization.XmlElement("rainbowBomb")] 
	public int rainbowBomb {
		get { return _rainbowBomb.Value; }
		set { _rainbowBomb.Value = value; }
	}
	
	private EncValue _plant01 = new EncValue (80);
	[System.Xml.Serialization.XmlElement("plant")] 
	public int plant01 {
		get { return _plant01.Value; }
		set { _plant01.Value = value; }
	}
	
	/// <summary>
	/// On a stage, netPlants is an int element. On XMLBlockItem_o, the same idea is a bool
	/// attribute named "net".
	/// </summary>
	private EncValue _netPlants = new EncValue (100);
	[System.Xml.Serialization.XmlElement("netPlants")] 
	public int netPlants {
		get { return _netPlants.Value; }
		set { _netPlants.Value = value; }
	}
	
	private EncValue _stone = new EncValue (120);
	[System.Xml.Serialization.XmlElement("stone")] 
	public int stone {
		get { return _stone.Value; }
		set { _stone.Value = value; }
	}
	
	private EncValue _cactus = new EncValue (80);
	[System.Xml.Serialization.XmlElement("cactus")] 
	public int cactus {
		get { return _cactus.Value; }
		set { _cactus.Value = value; }
	}
	
	private EncValue _doll = new EncValue (100);
	[System.Xml.Serialization.XmlElement("doll")] 
	public int doll {
		get { return _doll.Value; }
		set { _doll.Value = value; }
	}
	
	private EncValue _cloudWhite = new EncValue (60);
	[System.Xml.Serialization.XmlElement("cloudWhite")] 
	public int cloudWhite {
		get { return _cloudWhite.Value; }
		set { _cloudWhite.Value = value; }
	}
	
	private EncValue _cloudBlack = new EncValue (60);
	[System.Xml.Serialization.XmlElement("cloudBlack")] 
	public int cloudBlack {
		get { return _cloudBlack.Value; }
		set { _cloudBlack.Value = value; }
	}
	
	private EncValue _magma = new EncValue (60);
	[System.Xml.Serialization.XmlElement("magma")] 
	public int magma {
		get { return _magma.Value; }
		set { _magma.Value = value; }
	}
	
	private EncValue _crack01 = new EncValue (60);
	[System.Xml.Serialization.XmlElement("crack01")] 
	public int crack01 {
		get { return _crack01.Value; }
		set { _crack01.Value = value; }
	}
	
	private EncValue _water = new EncValue (60);
	[System.Xml.Serialization.XmlElement("water")] 
	public int water {
		get { return _water.Value; }
		set { _water.Value = value; }
	}
	
	private EncValue _timeBomb = new EncValue (1500);
	[System.Xml.Serialization.XmlElement("timeBomb")] 
	public int timeBomb {
		get { return _timeBomb.Value; }
		set { _timeBomb.Value = value; }
	}
	
	private EncValue _key = new EncValue (100);
	[System.Xml.Serialization.XmlElement("key")] 
	public int key {
		get { return _key.Value; }
		set { _key.Value = value; }
	}
	
	private EncValue _bonusBlock = new EncValue (1000);
	[System.Xml.Serialization.XmlElement("bonusBlock")] 
	public int bonusBlock {
		get { return _bonusBlock.Value; }
		set { _bonusBlock.Value = value; }
	}

	/// <summary>
	/// Field initializers run before this body, so the assignments here repeat or extend those
	/// defaults before any XML is applied.
	/// </summary>
	public XMLStage_o ()
	{
		collectScoreCount = 0;
		// Only the first move slot gets a non-zero default. The other slots stay 0.
		move[0]			  = 10;
		limitTime		  = 999;
		
		// Zeroes every count and numbers the types from 1. With four slots, collectType becomes 1,
		// 2, 3, 4.
		for( int i = 0; i < collectCount.Length; i++ )
		{
			collectCount[i] = 0;
			collectType[i]	= i+1;
		}
	}
}
