/*
 * Maps stage settings to and from XML through XmlSerializer. XMLStage is one stage: plain public
 * fields hold most values, and about forty int properties keep their value in a private EncValue,
 * reading and writing it through its Value member. XmlSerializer handles only public fields and
 * read/write properties, so the private EncValue fields never appear in the XML. Only the
 * properties carry their values into and out of the document. XMLAllStage groups many stages under
 * one "AllState" root. XMLStage_tt reads the same "stage" root but maps only the tt attribute. The
 * smaller classes are list or array entries nested inside a stage.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
[XmlRoot("stage")]
public class XMLStage
{
	/// <summary>
	/// Serialized as attribute "vs", but the number lives in _version, so it keeps the EncValue
	/// initial value of 0 until the setter runs during reading.
	/// </summary>
	[XmlAttribute("vs")]
	public int version {
		get {
			return _version.Value;
		}
		set {
			_version.Value = value;
		}
	}
	/// <summary>
	/// Field initializers like this run before the constructor body, so every EncValue exists
	/// before any setter touches it.
	/// </summary>
	private EncValue _version = new EncValue(0);
	
	[XmlAttributeAttribute("tt")]
	public int tt = 1;
	
	[XmlAttributeAttribute("nm")]
	public string _name = "_";
	[XmlAttributeAttribute("_d")]
	public string _date = string.Empty;
	[XmlAttributeAttribute("_tv")]
	public string _toolVer = string.Empty;
	
	[XmlAttribute("lm")]
	public int limitTime {
		get {
			return _limitTime.Value;
		}
		set {
			_limitTime.Value = value;
		}
	}
	/// <summary>
	/// The constructor also assigns 999 through limitTime, so this starting value and the
	/// constructor agree.
	/// </summary>
	private EncValue _limitTime = new EncValue(999);    
	
	[XmlAttributeAttribute("sc")]
	public int startBlockCreateCount;
	[XmlAttributeAttribute("ecc")]
	public int eventCollectionCount;
	[XmlAttributeAttribute("lu")]
	public int lavaLimitCount;
	/// <summary>
	/// The length comes from Global._maxMoveBonusSetCount plus one, and the constructor puts 10 in
	/// slot 0. XmlSerializer writes an int array mapped as an attribute as one space-separated
	/// list.
	/// </summary>
	[XmlAttributeAttribute("ov")]
	public int[] move = new int[Global._maxMoveBonusSetCount+1];
	[XmlAttributeAttribute("ql")]
	public int flow;
	/// <summary>
	/// Attribute "bf" also appears below as element "bf" for toolDragonUpgrade. XML attributes and
	/// child elements are matched separately, so the shared name does not clash. The same holds for
	/// "cu", "cb", "ro" and "rc".
	/// </summary>
	[XmlAttributeAttribute("bf")]
	public int maxSlimeCount;
	[XmlAttributeAttribute("bg")]
	public int probCrateSlime;
	[XmlAttributeAttribute("mi")]
	public int probMagmaMinStage;
	[XmlAttributeAttribute("mx")]
	public int probMagmaMaxStage;
	[XmlAttributeAttribute("ci")]
	public int probCloudWhiteMinStage;
	[XmlAttributeAttribute("cs")]
	public int probCloudWhiteMaxStage;
	[XmlAttributeAttribute("se")]
	public bool sideEffect = true;
	[XmlAttributeAttribute("mh2")]
	public int hp20MaxCount;
	[XmlAttributeAttribute("i2")]
	public int probHp20MinStage;
	[XmlAttributeAttribute("a2")]
	public int probHp20MaxStage;
	[XmlAttributeAttribute("ax")]
	public int hp20PangCount = 2;
	[XmlAttributeAttribute("ak")]
	public int limitHp20CrackCount = 3;
	[XmlAttributeAttribute("mh5")]
	public int hp50MaxCount;
	[XmlAttributeAttribute("i5")]
	public int probHp50MinStage;
	[XmlAttributeAttribute("a5")]
	public int probHp50MaxStage;
	[XmlAttributeAttribute("ay")]
	public int hp50PangCount = 2;
	[XmlAttributeAttribute("al")]
	public int limitHp50CrackCount = 3;
	[XmlAttributeAttribute("sk1")]
	public int skill01MaxCount;
	[XmlAttributeAttribute("ki1")]
	public int probSkill01MinStage;
	[XmlAttributeAttribute("km1")]
	public int probSkill01MaxStage;
	[XmlAttributeAttribute("az")]
	public int skill01PangCount = 2;
	[XmlAttributeAttribute("ck")]
	public int limitSkill01CrackCount = 3;
	[XmlAttributeAttribute("pd")]
	public int probDoll;
	[XmlAttributeAttribute("pm")]
	public int dollMaxCount;
	[XmlAttributeAttribute("ra")]
	public int probKeyMinStage;
	[XmlAttributeAttribute("rk")]
	public int probKeyMaxStage;
	/// <summary>
	/// Starts at 1 through its EncValue, unlike most counts in this class, which start at 0.
	/// </summary>
	[XmlAttributeAttribute("my")]
	public int keyMaxCount {
			get {
				return _keyMaxCount.Value;
			}
		set {
			_keyMaxCount.Value = value;
		}
	}
	private EncValue _keyMaxCount = new EncValue(1);

	[XmlAttributeAttribute("ry")]
	public int probCreateKey {
			get {
				return _probCreateKey.Value;
			}
		set {
			_probCreateKey.Value = value;
		}
	}
	private EncValue _probCreateKey = new EncValue(4);

	[XmlAttributeAttribute("ew")]
	public int extBlockWCount;
	[XmlAttributeAttribute("gc")]
	public bool groundCentering;
	[XmlAttributeAttribute("hc")]
	public bool heightCentering;
	[XmlAttributeAttribute("fc")]
	public int maxDisplayApplePlantPot = 5;
	[XmlAttributeAttribute("wp")]
	public int probWaterPlantPotCreate;
	[XmlAttributeAttribute("wm")]
	public int maxWaterPlantPot;
	[XmlAttributeAttribute("wm1")]
	public int waterPlantPot1Rate;
	[XmlAttributeAttribute("wm2")]
	public int waterPlantPot2Rate;
	[XmlAttributeAttribute("wm3")]
	public int waterPlantPot3Rate;
	[XmlAttributeAttribute("pp1")]
	public int probPlantPotCreate;
	[XmlAttributeAttribute("pm1")]
	public int maxPlantPot;
	[XmlAttributeAttribute("fa")]
	public int probApplePlantPotCreate;
	[XmlAttributeAttribute("fb")]
	public int maxApplePlantPot;
	[XmlAttributeAttribute("pr1")]
	public int plantPot1Rate;
	[XmlAttributeAttribute("pr2")]
	public int plantPot2Rate;
	[XmlAttributeAttribute("pr3")]
	public int plantPot3Rate;
	[XmlAttributeAttribute("f1")]
	public int applePlantPot1Rate;
	[XmlAttributeAttribute("f2")]
	public int applePlantPot2Rate;
	[XmlAttributeAttribute("f3")]
	public int applePlantPot3Rate;
	[XmlAttributeAttribute("pl")]
	public int probLeftBlock;
	/// <summary>
	/// Each of the left, right, left3, right3 and time-bomb max counts starts at 5 unless the XML
	/// supplies a value.
	/// </summary>
	[XmlAttributeAttribute("bm")]
	public int leftBlockMaxCount = 5;
	[XmlAttributeAttribute("sl")]
	public int leftBlockLimitCount = 1;
	[XmlAttributeAttribute("pr")]
	public int probRightBlock;
	[XmlAttributeAttribute("ro")]
	public int rightBlockMaxCount = 5;
	[XmlAttributeAttribute("sr")]
	public int rightBlockLimitCount = 1;
	[XmlAttributeAttribute("lt")]
	public int probLeft3Block;
	[XmlAttributeAttribute("lx")]
	public int left3BlockMaxCount = 5;
	[XmlAttributeAttribute("or")]
	public int probRight3Block;
	[XmlAttributeAttribute("rx")]
	public int right3BlockMaxCount = 5;
	[XmlAttributeAttribute("ob")]
	public int probTimeBomb;
	[XmlAttributeAttribute("tx")]
	public int timeBombMaxCount = 5;
	[XmlAttributeAttribute("ti")]
	public int TimeBombTimer;
	[XmlAttributeAttribute("tw")]
	public int flowerShowCount;
	[XmlAttributeAttribute("tj")]
	public int probSmallTimeBomb;
	[XmlAttributeAttribute("tk")]
	public int timeBombTotalMaxCount;
	[XmlAttributeAttribute("tl")]
	public int smallTimeBombMinStage;
	[XmlAttributeAttribute("tm")]
	public int smallTimeBombMaxStage;
	[XmlAttributeAttribute("tn")]
	public int smallTimeBombCountLabel;
	[XmlAttributeAttribute("to")]
	public int smallTimeBombBonusCount;
	[XmlAttributeAttribute("ta")]
	public int timeBombProb;
	[XmlAttributeAttribute("tc")]
	public int totalTimeBombCount;
	[XmlAttributeAttribute("tq")]
	public int probAppleBomb;
	[XmlAttributeAttribute("tv")]
	public int AppleBombMaxCount;
	[XmlAttributeAttribute("tg")]
	public int AppleBombStartCount;
	[XmlAttributeAttribute("tbs")]
	public int problockSeed;
	[XmlAttributeAttribute("tbt")]
	public int blockSeedMaxCount = 500;
	[XmlAttributeAttribute("tbv")]
	public int blockSeedDisplayMaxCount;
	[XmlAttributeAttribute("tbg")]
	public int blockSeedStartCount;
	[XmlAttributeAttribute("tba")]
	public int problockAppleSeed;
	[XmlAttributeAttribute("tbb")]
	public int appleSeedMaxCount;
	[XmlAttributeAttribute("tb1")]
	public int appleSeed1Prob;
	[XmlAttributeAttribute("tb2")]
	public int appleSeed2Prob;
	[XmlAttributeAttribute("tb3")]
	public int appleSeed3Prob;
	[XmlAttributeAttribute("sr1")]
	public int seed1Rate;
	[XmlAttributeAttribute("sr2")]
	public int seed2Rate;
	[XmlAttributeAttribute("sr3")]
	public int seed3Rate;
	[XmlAttributeAttribute("sr4")]
	public int maxSeedPlantcount = 20;
	[XmlAttributeAttribute("sr5")]
	public int maxSeedTurnCount = 5;
	[XmlAttributeAttribute("tp")]
	public int largeTimeBombMaxCount;
	[XmlAttributeAttribute("ts")]
	public int largeTimeBombCountLabel;
	[XmlAttributeAttribute("tu")]
	public int largeTimeBombBonusCount;
	[XmlAttributeAttribute("bcm")]
	public int blockCrackMakerMaxCount;
	[XmlAttributeAttribute("bmp")]
	public int probCrackMaker;
	[XmlAttributeAttribute("bm1")]
	public int CrackMaker1Rate;
	[XmlAttributeAttribute("bkm2")]
	public int CrackMaker2Rate;
	[XmlAttributeAttribute("bm3")]
	public int CrackMaker3Rate;
	[XmlAttributeAttribute("bmn")]
	public int probCrackMakerMinStage;
	[XmlAttributeAttribute("bmx")]
	public int probCrackMakerMaxStage;
	[XmlAttributeAttribute("bmc")]
	public int CrackMakerCount;
	[XmlAttributeAttribute("bmt")]
	public int CrackMakerTurn;
	[XmlAttributeAttribute("bkn")]
	public int probKeyPlantPotMinStage;
	[XmlAttributeAttribute("bkx")]
	public int probKeyPlantPotMaxStage;	
	[XmlAttributeAttribute("bk1")]
	public int KeyPlantPot1Rate;
	[XmlAttributeAttribute("bk2")]
	public int KeyPlantPot2Rate;
	[XmlAttributeAttribute("bk3")]
	public int KeyPlantPot3Rate;
	[XmlAttributeAttribute("jf")]
	public int probLaboratoryAnimal;
	[XmlAttributeAttribute("rc")]
	public int railCount;
	/// <summary>
	/// Has no initializer, so on a newly built XMLStage it is null until the serializer fills it
	/// from "i" elements. Code reading it should allow for null.
	/// </summary>
	[XmlElement("i")]
	public List<XMLBlockItem> item;
	[XmlAttributeAttribute("de")]
	public bool doorExtend;
	[XmlAttributeAttribute("dp")]
	public bool doorPosition;
	[XmlAttributeAttribute("dr")]
	public bool doorRail;
	[XmlAttributeAttribute("lc")]
	public bool loopCreateCrack;
	[XmlAttributeAttribute("rm")]
	public bool raceMode;
	[XmlAttributeAttribute("rd")]
	public bool reduceMode;
	[XmlAttributeAttribute("ss")]
	public bool setHighSpeed;
	[XmlAttributeAttribute("ij")]
	public bool backCrackEffect;
	/// <summary>
	/// These flags are plain bools serialized as attributes, so a missing attribute leaves them
	/// false. Only sideEffect starts true.
	/// </summary>
	[XmlAttributeAttribute("bv")]
	public bool battleModeOn;
	[XmlAttributeAttribute("jd")]
	public int laboratorAnimalMaxCount {
		get {
			return _laboratorAnimalMaxCount.Value;
		}
		set {
			_laboratorAnimalMaxCount.Value = value;
		}
	}
	private EncValue _laboratorAnimalMaxCount = new EncValue(0);
	[XmlAttributeAttribute("cp")]
	public int probClockBlock {
		get {
			return _probClockBlock.Value;
		}
		set {
			_probClockBlock.Value = value;
		}
	}
	private EncValue _probClockBlock = new EncValue(0);
	[XmlAttributeAttribute("cx")]
	public int clockBlockMaxCount {
		get {
			return _clockBlockMaxCount.Value;
		}
		set {
			_clockBlockMaxCount.Value = value;
		}
	}
	private EncValue _clockBlockMaxCount = new EncValue(0);
	[XmlAttributeAttribute("cl")]
	public int countLava {
			get {
				return _countLava.Value;
			}
		set {
			_countLava.Value = value;
		}
	}
	private EncValue _countLava = new EncValue(0);
	/// <summary>
	/// From here the four star scores are child elements ("s1" to "s4") rather than attributes.
	/// Their starting values are 5000, 8000, 10000 and 120000.
	/// </summary>
	[XmlElement("s1")]
	public int scoreStar1 {
		get {
			return _scoreStar1.Value;
		}
		set {
			_scoreStar1.Value = value;
		}
	}
	private EncValue _scoreStar1 = new EncValue(5000);
	
	[XmlElementAttribute("s2")]
	public int scoreStar2 {
		get {
			return _scoreStar2.Value;
		}
		set {
			_scoreStar2.Value = value;
		}
	}
	private EncValue _scoreStar2 = new EncValue(8000);
	
	[XmlElementAttribute("s3")]
	public int scoreStar3 {
		get {
			return _scoreStar3.Value;
		}
		set {
			_scoreStar3.Value = value;
		}
	}
	private EncValue _scoreStar3 = new EncValue(10000);
	
	[XmlElementAttribute("s4")]
	public int scoreStar4 {
		get {
			return _scoreStar4.Value;
		}
		set {
			_scoreStar4.Value = value;
		}
	}
	private EncValue _scoreStar4 = new EncValue(120000);
	
	/// <summary>
	/// Returns scoreStar4 when it is positive. Otherwise it returns scoreStar3 times 1.2, computed
	/// in float and cut toward zero by the int cast. For example, if scoreStar4 is 0 and scoreStar3
	/// is 10000, the result is 12000. Because scoreStar4 starts at 120000, the fallback is taken
	/// only when the data sets it to 0 or below.
	/// </summary>
	public int GetScoreStar4() {
		if(scoreStar4 > 0) {
			return scoreStar4;
		}
		
		return (int)(scoreStar3 * 1.2f);
	}
	
	
	/// <summary>
	/// Four collect counters, each held in an EncValue that starts at 0.
	/// </summary>
	[XmlAttributeAttribute("co")]
	public int collectCrackCount {
		get {
			return _collectCrackCount.Value;
		}
		set {
			_collectCrackCount.Value = value;
		}
	}
	private EncValue _collectCrackCount = new EncValue(0);
	
	[XmlAttributeAttribute("cao")]
	public int collectAddCrackCount {
		get {
			return _collectAddCrackCount.Value;
		}
		set {
			_collectAddCrackCount.Value = value;
		}
	}
	private EncValue _collectAddCrackCount = new EncValue(0);
	
	[XmlAttributeAttribute("cr")]
	public int collectScoreCount {
		get {
			return _collectScoreCount.Value;
		}
		set {
			_collectScoreCount.Value = value;
		}
	}
	private EncValue _collectScoreCount = new EncValue(0);
	
	[XmlAttributeAttribute("cu")]
	public int collectKeyCount {
		get {
			return _collectKeyCount.Value;
		}
		set {
			_collectKeyCount.Value = value;
		}
	}
	private EncValue _collectKeyCount = new EncValue(0);
	
	/// <summary>
	/// collectCount and collectType both have seven slots. The constructor clears the counts and
	/// fills the types, so slot i in one array lines up with slot i in the other.
	/// </summary>
	[XmlAttributeAttribute("cb")]
	public int[] collectCount = new int[7];
	
	[XmlAttributeAttribute("ce")]
	public int[] collectType = new int[7];
	
	/// <summary>
	/// XmlSerializer needs this public parameterless constructor. It runs before any XML values are
	/// applied, so everything set here is only a default for attributes or elements missing from
	/// the document.
	/// </summary>
	public XMLStage(){
		tt = 1;
		// Writes through the property into _collectScoreCount, which already holds 0, so the value
		// does not change.
		collectScoreCount = 0;
		
		// Only slot 0 of move gets a value here. The other slots stay 0 unless the XML supplies
		// them.
		move[0] = 10;
		limitTime = 999;
		
		// Traced case by case: slots 0 to 3 get types 1, 2, 3 and 4. Slot 4 gets 49, slot 5 gets
		// 50, and slot 6 gets 56. Every count is set to 0. If collectCount were lengthened past
		// seven, the extra slots would keep type 0, because no branch covers them.
		for(int i = 0; i < collectCount.Length; i++){
			collectCount[i] = 0;
			if (i < 4) {
				collectType[i] = i + 1;
			} else if (i == 4) {
				collectType[i] = 49;
			} else if (i == 5) {
				collectType[i] = 50;
			} else if (i == 6) {
				collectType[i] = 56;
			}
		}
	}
	
	/// <summary>
	/// Block and piece values are child elements, each backed by an EncValue. Most start at 80.
	/// netPlants, doll and key start at 100, stone at 120, the cloud, magma, crack and water values
	/// at 60, bonusBlock at 1000, and timeBomb at 1500.
	/// </summary>
	[XmlElement("nb")]
	public int normalBlock {
		get {
			return _normalBlock.Value;
		}
		set {
			_normalBlock.Value = value;
		}
	}	
	private EncValue _normalBlock = new EncValue(80);
	
	[XmlElement("bo")]
	public int blackBlock {
		get {
			return _blackBlock.Value;
		}
		set {
			_blackBlock.Value = value;
		}
	}	
	private EncValue _blackBlock = new EncValue(80);
	
	[XmlElement("th")]
	public int threeMatch {
		get {
			return _threeMatch.Value;
		}
		set {
			_threeMatch.Value = value;
		}
	}	
	private EncValue _threeMatch = new EncValue(80);
	
	[XmlElement("fm")]
	public int fourMatch {
		get {
			return _fourMatch.Value;
		}
		set {
			_fourMatch.Value = value;
		}
	}	
	private EncValue _fourMatch = new EncValue(80);
	
	[XmlElement("im")]
	public int fiveMatch {
		get {
			return _fiveMatch.Value;
		}
		set {
			_fiveMatch.Value = value;
		}
	}	
	private EncValue _fiveMatch = new EncValue(80);
	
	[XmlElement("ib")]
	public int lineBomb {
		get {
			return _lineBomb.Value;
		}
		set {
			_lineBomb.Value = value;
		}
	}	
	private EncValue _lineBomb = new EncValue(80);
	
	[XmlElement("eb")]
	public int eBomb {
		get {
			return _eBomb.Value;
		}
		set {
			_eBomb.Value = value;
		}
	}	
	private EncValue _eBomb = new EncValue(80);
	
	[XmlElement("ro")]
	public int rainbowBomb {
		get {
			return _rainbowBomb.Value;
		}
		set {
			_rainbowBomb.Value = value;
		}
	}	
	private EncValue _rainbowBomb = new EncValue(80);
	
	[XmlElement("pa")]
	public int plant01 {
		get {
			return _plant01.Value;
		}
		set {
			_plant01.Value = value;
		}
	}	
	private EncValue _plant01 = new EncValue(80);
	
	[XmlElement("np")]
	public int netPlants {
		get {
			return _netPlants.Value;
		}
		set {
			_netPlants.Value = value;
		}
	}	
	private EncValue _netPlants = new EncValue(100);
	
	[XmlElement("so")]
	public int stone {
		get {
			return _stone.Value;
		}
		set {
			_stone.Value = value;
		}
	}	
	private EncValue _stone = new EncValue(120);
	
	
	[XmlElement("cu")]
	public int cactus {
		get {
			return _cactus.Value;
		}
		set {
			_cactus.Value = value;
		}
	}	
	private EncValue _cactus = new EncValue(80);
	
	[XmlElement("ol")]
	public int doll {
		get {
			return _doll.Value;
		}
		set {
			_doll.Value = value;
		}
	}	
	private EncValue _doll = new EncValue(100);
	
	[XmlElement("cw")]
	public int cloudWhite {
			get {
				return _cloudWhite.Value;
			}
		set {
			_cloudWhite.Value = value;
		}
	}	
	private EncValue _cloudWhite = new EncValue(60);
	
	[XmlElement("cb")]
	public int cloudBlack {
		get {
			return _cloudBlack.Value;
		}
		set {
			_cloudBlack.Value = value;
		}
	}	
	private EncValue _cloudBlack = new EncValue(60);
	
	[XmlElement("mm")]
	public int magma {
		get {
			return _magma.Value;
		}
		set {
			_magma.Value = value;
		}
	}	
	private EncValue _magma = new EncValue(60);
	
	[XmlElement("c1")]
	public int crack01 {
		get {
			return _crack01.Value;
		}
		set {
			_crack01.Value = value;
		}
	}	
	private EncValue _crack01 = new EncValue(60);
	
	[XmlElement("qw")]
	public int water {
		get {
			return _water.Value;
		}
		set {
			_water.Value = value;
		}
	}	
	private EncValue _water = new EncValue(60);
	
	[XmlElement("tb")]
	public int timeBomb {
		get {
			return _timeBomb.Value;
		}
		set {
			_timeBomb.Value = value;
		}
	}	
	private EncValue _timeBomb = new EncValue(1500);
	
	[XmlElement("kq")]
	public int key {
		get {
			return _key.Value;
		}
		set {
			_key.Value = value;
		}
	}		
	private EncValue _key = new EncValue(100);
	
	[XmlElement("bu")]
	public int bonusBlock {
		get {
			return _bonusBlock.Value;
		}
		set {
			_bonusBlock.Value = value;
		}
	}		
	private EncValue _bonusBlock = new EncValue(1000);

	
	/// <summary>
	/// probability0 to probability5 are six attributes, "p0" to "p5", each starting at 10 through
	/// its EncValue.
	/// </summary>
	[XmlAttribute("p0")]
	public int probability0 {
		get {
			return _probability0.Value;
		}
		set {
			_probability0.Value = value;
		}
	}	
	private EncValue _probability0 = new EncValue(10);
	
	[XmlAttribute("p1")]
	public int probability1 {
		get {
			return _probability1.Value;
		}
		set {
			_probability1.Value = value;
		}
	}	
	private EncValue _probability1 = new EncValue(10);
	
	[XmlAttribute("p2")]
	public int probability2 {
		get {
			return _probability2.Value;
		}
		set {
			_probability2.Value = value;
		}
	}	
	private EncValue _probability2 = new EncValue(10);
	
	[XmlAttribute("p3")]
	public int probability3 {
		get {
			return _probability3.Value;
		}
		set {
			_probability3.Value = value;
		}
	}	
	private EncValue _probability3 = new EncValue(10);
	
	[XmlAttribute("p4")]
	public int probability4 {
		get {
			return _probability4.Value;
		}
		set {
			_probability4.Value = value;
		}
	}	
	private EncValue _probability4 = new EncValue(10);
	
	[XmlAttribute("p5")]
	public int probability5 {
		get {
			return _probability5.Value;
		}
		set {
			_probability5.Value = value;
		}
	}	
	private EncValue _probability5 = new EncValue(10);
	
	[XmlAttribute("cm")]
	public int setCreateMapBlockType{
		get {
			return _setCreateMapBlockType.Value;
		}
		set {
			_setCreateMapBlockType.Value = value;
		}
	}	
	/// <summary>
	/// Starts at int.MaxValue rather than 0, so a document without "cm" leaves it at the largest
	/// int.
	/// </summary>
	private EncValue _setCreateMapBlockType = new EncValue(int.MaxValue);
	
	[XmlAttributeAttribute("ty")]
	public int thunboltPowerRate = 150;
	[XmlAttributeAttribute("tz")]
	public int recoveryRate = 30;
	
	/// <summary>
	/// Mapped as a child element, unlike the attribute-mapped bools above, so it is read from "hg"
	/// elements only.
	/// </summary>
	[XmlElement("hg")]
	public bool toolHardMode;

	/// <summary>
	/// Plain element-mapped ints starting at 10, 1, 30 and 30.
	/// </summary>
	[XmlElement("bb")]
	public int resurrectionCount = 10;
	[XmlElement("bf")]
	public int toolDragonUpgrade = 1;
	[XmlElement("hb")]
	public int toolHardModeHpRate = 30;
	[XmlElement("he")]
	public int toolHardModePowerRate = 30;

	/// <summary>
	/// Starts as an empty list, so it is not null even when the document has no "q4" elements.
	/// </summary>
	[XmlElement("q4")]
	public List<XMLtreasureData> treasureList = new List<XMLtreasureData>();

#region 	ANIMAL
    // ◆ 初期動物
    [XmlAttributeAttribute("dk")]
    public int[] animalSlot = new int[] {-1, -1, -1, -1, -1};
    /// <summary>
    /// Holds three entries (1, 2, 3), unlike the five-entry arrays around it.
    /// </summary>
    [XmlAttributeAttribute("nj")]
    public int[] animalIndex = new int[] {1, 2, 3};

    [XmlAttributeAttribute("av")]
    public int[] animalLv   = new int[] {1, 1, 1, 1, 1};
    [XmlAttributeAttribute("io")]
    public int[] animalCount = new int[] {1, 1, 1, 1, 1};

    /// <summary>
    /// Per-slot rates: each of the five HP entries starts at 20 and each power entry at 10.
    /// </summary>
    [XmlAttributeAttribute("hr")]
    public int[] animalHpRate = new int[] {20, 20, 20, 20, 20};
    [XmlAttributeAttribute("pu")]
    public int[] animalPowerRate = new int[] {10, 10, 10, 10, 10};

    // ◆ バトルステージ
    [XmlElement("bas")]
    public List<XMLBattleStage> battleStage = new List<XMLBattleStage>();

    /// <summary>
    /// Both lists start empty, so code can add to them or loop over them without a null check on a
    /// new stage.
    /// </summary>
    [XmlElement("ad")]
    public List<XmlBattleStageCrack> battleStageCrackIndex = new List<XmlBattleStageCrack>();

    [XmlElement("ae")]
    public List<XmlBattleEnemySkillGrow> battleEnemySkillGrow = new List<XmlBattleEnemySkillGrow>();
	#endregion
	
	#region RACE_CRACK
	/// <summary>
	/// Has no initializer, unlike the battle lists above, so it stays null on a new stage until
	/// "rc" elements are read.
	/// </summary>
	[XmlElement("rc")]
    public List<XMLBlockRCItem> raceCrack;
	#endregion
	
}

/// <summary>
/// enemyIndex holds five ints starting as 1, 0, 0, 0, 0 and is written as one space-separated "in"
/// attribute. The XmlRoot name "bas" applies only when this class is serialized on its own.
/// </summary>
[Serializable]
[XmlRoot("bas")]
public class XMLBattleStage
{
	[XmlAttribute("in")]
	public int[] enemyIndex = new int[] {1, 0, 0, 0, 0, };
}

/// <summary>
/// One "ad" entry of XMLStage, holding six special crack counts that start at 0.
/// </summary>
public class XmlBattleStageCrack
{
	[XmlAttribute("cc")]
	public int[] specialCrackCount = new int[6];
}

/// <summary>
/// One "ae" entry of XMLStage, holding six growItem values that start at 0.
/// </summary>
public class XmlBattleEnemySkillGrow
{
	[XmlAttribute("ar")]
	public int[] growItem = new int[6];
}


/// <summary>
/// Root "AllState" with each stage as an "sa" element. Inside this list, the "sa" name replaces
/// XMLStage's own "stage" root. tt defaults to 1, just like the tt on each stage.
/// </summary>
[Serializable]
[XmlRoot("AllState")]
public class XMLAllStage
{
	/// <summary>
	/// Has no initializer, so it is null on a new XMLAllStage until "sa" elements are read.
	/// </summary>
	[XmlElement("sa")]
	public List<XMLStage> data;
	
	[XmlAttributeAttribute("tt")]
	public int tt = 1;
}



/// <summary>
/// Shares the "stage" root and the "tt" attribute with XMLStage, so deserializing a stage document
/// into this class picks up tt and ignores every other attribute and element. tt has no
/// initializer, so it reads as 0 when the attribute is missing.
/// </summary>
[Serializable]
[XmlRoot("stage")]
	public class XMLStage_tt
	{
		
		[XmlAttributeAttribute("tt")]
		public int tt;
		
	}


#region RACE_CRACK
/// <summary>
/// An int array of length 26 times Global._raceCrackGap, written as the single attribute
/// "raceCrack". The empty constructor exists so XmlSerializer can create the object.
/// </summary>
[Serializable]
[XmlRoot("itemRace")]
public class XMLBlockRCItem_o
{
	[XmlAttribute("raceCrack")]
    public int[] raceCrack = new int[26 * Global._raceCrackGap];
	
	public XMLBlockRCItem_o ()
    {	
    }
}



#endregion
