using System;

/// <summary>
/// XML Block(RCS코드 저장용)
/// </summary>
[Serializable()]
[System.Xml.Serialization.XmlRoot("ic")]
public class XMLBlockRCItem
{
    /// <summary>
    /// Stored as one attribute holding Global._raceCrackGap ints per crack, with room for up to 26
    /// cracks.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("rc")]
    public int[] raceCrack = new int[26 * Global._raceCrackGap]; //레이스 크랙 최대 26개
}

/// <summary>
/// XML Block
/// </summary>
[Serializable()]
[System.Xml.Serialization.XmlRoot("i")]
public class XMLBlockItem
{
    [System.Xml.Serialization.XmlAttribute("fg")]
    public int _battleCrack; // 14/01/15 배틀맵
    [System.Xml.Serialization.XmlAttribute("cr")]
    public int animalCrack; //[동물크랙]  

    /// <summary>
    /// The array length follows Global._maxMoveBonusSetCount, so changing that constant changes the
    /// stored length, and Init below writes crack[0] to crack[3], which needs that constant to be
    /// at least 4.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("a")]
    public int[] crack = new int[Global._maxMoveBonusSetCount]; //적재수	
    [System.Xml.Serialization.XmlAttribute("b")]
    public int portalIn; //포탈입구	
    [System.Xml.Serialization.XmlAttribute("c")]
    public int portalOut; //포탈출구	
    [System.Xml.Serialization.XmlAttribute("d")]
    public int stoneMove; //[돌강교체]
    [System.Xml.Serialization.XmlAttribute("e")]
    public int blockType; //블럭타입(임시로 사용. 13/01/31)
    [System.Xml.Serialization.XmlAttribute("f")]
    public int tornado;	//[태풍]
    /// <summary>
    /// NonSerialized only affects binary serialization; XmlSerializer ignores it, so this field is
    /// still written as attribute "h".
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("h")]
    [NonSerialized]
    public int ground;	//[바닥]
    [System.Xml.Serialization.XmlAttribute("j")]
    public int scarp; //[지형블럭]  
    /// <summary>
    /// Same as ground: NonSerialized does not keep XmlSerializer from writing attribute "k".
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("k")]
    [NonSerialized]
    public int block; //[일반블럭] 
    [System.Xml.Serialization.XmlAttribute("l")]
    public int item;
    [System.Xml.Serialization.XmlAttribute("bc")]
    public int blockCount;  //[블럭카운트] 									
    [System.Xml.Serialization.XmlAttribute("m")]
    public int netPlants;   //[넷 플렌트] 	
    [System.Xml.Serialization.XmlAttribute("n")]
    public int start;   //[시작점] 	
    /// <summary>
    /// Int32.MaxValue is the default, not 0, so a cell with no value set stays distinct from block
    /// type 0.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("o")]
    public int startPositionBlockType = Int32.MaxValue;   //상자위치
    [System.Xml.Serialization.XmlAttribute("be")]
    public int slimeStart; //[슬라임]	
    [System.Xml.Serialization.XmlAttribute("bh")]
    public int slime; //[슬라임]	
    [System.Xml.Serialization.XmlAttribute("ok")]
    public int orange; //[오렌지 젤리]
    [System.Xml.Serialization.XmlAttribute("oq")]
    public int rupinCount; //[루핀 두개]
    [System.Xml.Serialization.XmlAttribute("s")]
    public int Rock; //[멈추기 장애물]
    [System.Xml.Serialization.XmlAttribute("t")]
    public int RockCount; //[멈추기 장애물 카운트]
    [System.Xml.Serialization.XmlAttribute("tkr")]
    public bool KeyRock; //[키넣으면 열리는 장애물] 13/02/18
    [System.Xml.Serialization.XmlAttribute("tka")]
    public bool appleRock; //[과일넣으면 열리는 장애물] 13/02/25
    [System.Xml.Serialization.XmlAttribute("tkw")]
    public bool waterRock; //[물이 들어가면 열리는 장애물]
    [System.Xml.Serialization.XmlAttribute("u")]
    public int plantType; //[몬스터 종류 타이틀 화면 넘기는 용] 13/02/08
    [System.Xml.Serialization.XmlAttribute("tku")]
    public bool iceApple; //[상담 예전 타이틀 화면으로 몬스터 종류 넘기는 용] 14/11/20
    [System.Xml.Serialization.XmlAttribute("v")]
    public int plantCount; //[몬스터의 카운트] 13/02/18
    [System.Xml.Serialization.XmlAttribute("HNE")]
    public int honeyExit; //[꿀몬스터 출구] 14.12.10
    [System.Xml.Serialization.XmlAttribute("HET")]
    public int eventPlantType; //[이벤트 몬스터 종류] 14.12.02 
    [System.Xml.Serialization.XmlAttribute("HTT")]
    public int treasureType; //[보물 종류] 15.09.17
    [System.Xml.Serialization.XmlAttribute("y")]
    public int bonusCount;//[보너스블럭카운트] 13/03/06
    [System.Xml.Serialization.XmlAttribute("z")]
    public int sideBlockType; //[사이드 블럭]  	
    [System.Xml.Serialization.XmlAttribute("aa")]
    public int magma; //[용암]
    [System.Xml.Serialization.XmlAttribute("af")]
    public int water; //[산] 13/06/28
    [System.Xml.Serialization.XmlAttribute("ag")]
    public int waterMaker; //[물생성장소] 13/06/28
    [System.Xml.Serialization.XmlAttribute("ai")]
    public int cloudWhite; //[구름] 13/06/28
    [System.Xml.Serialization.XmlAttribute("aj")]
    public int lava; //[캔디시럽] 13/06/28
    [System.Xml.Serialization.XmlAttribute("am")]
    public int deco; //[장식장] 13/07/05
    [System.Xml.Serialization.XmlAttribute("as")]
    public int plantMode; //[플렌트 생성모드] 14/01/09
    [System.Xml.Serialization.XmlAttribute("at")]
    public int createCandy; //[플렌트 캔디]
    [System.Xml.Serialization.XmlAttribute("aw")]
    public int creatWater; //[방울양배추]
    [System.Xml.Serialization.XmlAttribute("ay")]
    public int makerCount; //[생성장소]
    [System.Xml.Serialization.XmlAttribute("ayz")]
    public int _BoxType;//[블럭 종류] 13.12.24   
    [System.Xml.Serialization.XmlAttribute("vt")]
    public int vineType; //[씨앗진화 뿌리]    
    [System.Xml.Serialization.XmlAttribute("vq")]
    public int seedType; //[씨앗]        	  
    [System.Xml.Serialization.XmlAttribute("vz")]
    public int BlockLaboratoryCount;//[실험장치] 13.12.31
    [System.Xml.Serialization.XmlAttribute("ap")]
    public int maxBlockCount;

    /// <summary>
    /// maxBlockCount is set only here, so Init leaves it unchanged when a cell is reset.
    /// </summary>
    public XMLBlockItem()
    {
        maxBlockCount = 1;
        Init();
    }

    /// <summary>
    /// Resets a cell to its empty state; ground and block become 1, not 0. Fields not listed here,
    /// such as slime, orange, treasureType and blockCount, keep their current values.
    /// </summary>
    public void Init()
    {
        // This loop already zeroes every crack entry, so the later crack[0] to crack[3] writes
        // change nothing.
        for (int i = 0; i < crack.Length; ++i)
        {
            crack[i] = 0;
        }      


        // [노드]
        sideBlockType = 0;
        bonusCount = 0;
        cloudWhite = 0;
        crack[0] = 0;
        crack[1] = 0;
        crack[2] = 0;
        crack[3] = 0;
        deco = 0;
        item = 0;
        lava = 0;
        magma = 0;
        netPlants = 0;
        portalIn = 0;
        portalOut = 0;
        scarp = 0;
        start = 0;
        stoneMove = 0;
        tornado = 0;
        water = 0;
        waterMaker = 0;

        // [편]
        blockType = 0;
        // Every reset cell gets ground 1 and block 1 as its starting values.
        ground = 1;
        block = 1;
        plantMode = 0;
        Rock = 0;
        RockCount = 0;
        KeyRock = false;	 //[키넣으면 열리는 장애물] 13/02/18
        appleRock = false;   //[과일넣으면 열리는 장애물] 13/02/25
        plantType = 0;
        plantCount = 0;		 //[플렌트] 13/03/08
        iceApple = false;  //상담 예전 몬스터 타입 (화면에 버튼은 없음)
        waterRock = false;  //물을 넣어야 열리는 장애물		
        eventPlantType = 0;	 //[이벤트 몬스터 타입] 14.12.02
        makerCount = 0; //[가공시설]13-05-30
        _BoxType = 0;
        vineType = 0; //[진화하는씨앗]13-10-07
    }
}

/// <summary>
/// XML Preload 보물관련 flag 정의.
/// </summary>
[Serializable()]
[System.Xml.Serialization.XmlRoot("treasureData")]
public class XMLtreasureData {
    /// <summary>
    /// These short attribute names are the stored keys; renaming one means saved data no longer
    /// loads into the field.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("q1")]
    public int tType;
    [System.Xml.Serialization.XmlAttribute("q2")]
    public int tIndex;
    [System.Xml.Serialization.XmlAttribute("q3")]
    public int tcount;
}
