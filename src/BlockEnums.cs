/*
 * Defines numeric codes for board pieces: the item or bomb a block carries, bomb kinds, line
 * directions, box contents, check modes, movement states and block types. The trailing number
 * comments record each member's value, so inserting a member shifts every later value and makes
 * those comments wrong.
 */
using System;
using UnityEngine;

public enum BlockItem
{
	eNormal,			//0
	eBomb,				//1
	eLineH,				//2
	eLineV,				//3
	eRainbow,			//4
    eHalfBomb,			//5 ダブルボム
	blockRabbit,		//6
	blockBear,			//7
	blockKangaroo,		//8
	blockTiger,			//9
	blockWolf,			//10
	blockWildpig,		//11
	eSwitchHalfBomb,	//12
	eSwitchBomb,		//13
	eChangeRainbow,		//14
	eCleanRainbow,		//15
	eTwinRainbow,		//16
	eSwitchLineV,		//17
	eSwitchLineH,		//18
	eSwitchLargeLineV,	//19
	eSwitchLargeLineH,	//20
    eSwitchDummy,       //21
    eTimeBomb,          //22
    eSmallTimeBomb,     //23
    eLargeTimeBomb,     //24
    eCactus,            //25
    eMoveLeft,          //26
    eMoveRight,         //27
    eMoveLeft3,         //28
    eMoveRight3,        //29
    eBlockCrackMaker,   //30
    eAppleBomb,         //31
	eRainbowStickItem,	//32
	eLockBlock,			//33
	eSeed,				//34
	eLockBomb,			//35
	eLockLineH,			//36
	eLockLineW,			//37
	eLockChangeBlock,	//38
	/// <summary>
	/// All five aliases equal eNormal, value 0, which is also the default, so testing against any
	/// of them is the same test; turning 0 back into text may give any of these names.
	/// </summary>
	eNone = eNormal,
	eNONE = eNormal,
	empty = eNormal,
	none = eNormal,
	NONE = eNormal,
}

public enum BlockBombType
{
	/// <summary>
	/// Numbering differs from BlockItem: eLineH is 1 here but 2 there, and eSwitchBomb is 6 here
	/// but 13 there, so a plain numeric cast between the two changes meaning.
	/// </summary>
	eBomb,				//0
	eLineH,				//1
	eLineV,				//2
	eLineX,				//3
	eRainbow,			//4
	eHalfBomb,			//5
	eSwitchBomb,		//6
	eSwitchHalfBomb,	//7
	eChangeRainbow,		//8
	eCleanRainbow,		//9
	eTwinRainbow,		//10
	eSwitchLineV,		//11
	eSwitchLineH,		//12
	eSwitchLargeLineV,	//13
	eSwitchLargeLineH,	//14
	eSwitchDummy,		//15
	eRockRainbow,		//16
	eRockBomb,			//17
	eLaboratoryAnimal,	//18
	eCrossBomb,			//19
	eCrackMaker,		//20
	eAppleBomb,			//21
	eRainbowStickItem,	//22
	eLockLineH,			//23
	eLockLineV,			//24
}

public enum EEffectBombLine
{
	eHLeft,
	eHRight,
	eVUp,
	eVDown,
}

public enum BoxType
{
	NONE,
	CRACK,
	APPLE,
}

public enum BlockCheckType
{
  All,
  Type,
  Item,
}

public enum BlockState
{
  WAIT,
  MOVE,
  PANG,
  SWITCH,
  SWITCH_FALE,
  /// <summary>
  /// Aliases for WAIT, value 0, which an unset field holds.
  /// </summary>
  eNormal = WAIT,
  IDLE = WAIT,
  none = WAIT,
  NONE = WAIT,
}
public enum BlockType
{
	eNone,				//0

	blockRabbit,		//1
	blockBear,			//2
	blockKangaroo,		//3
	blockTiger,			//4
	blockWolf,			//5
	blockWildpig,		//6

	/// <summary>
	/// eNum is 7, the count of members above it, and each Black_ animal equals its plain animal
	/// plus 7: Black_Rabbit 8 is blockRabbit 1 plus 7.
	/// </summary>
	eNum,				//7

	Black_Rabbit,		//8
	Black_Bear,			//9
	Black_Kangaroo,		//10
	Black_Tiger,		//11
	Black_Wolf,			//12
	Black_Wildpig,		//13

	blockRainbow,		//14
	blockKey,			//15
	blockApple,			//16		小さいりんご
	blockDoll,			//17
	blockClock,			//18
	stoneMove,			//19				岩
	blockMagma,			//20

	blockCherry5,		//21	5			さくらんぼ
	blockCherry10,		//22	10
	blockDuck,			//23

	Black_LineH,		//24		
	/// <summary>
	/// Animal entries follow each group base in plain animal order: Black_LineHRabbit 25 is
	/// Black_LineH 24 plus blockRabbit 1.
	/// </summary>
	Black_LineHRabbit,	//25
	Black_LineHBear,	//26
	Black_LineHKangaroo,//27
	Black_LineHTiger,	//28
	Black_LineHWolf,	//29
	Black_LineHWildpig,	//30
	
	Black_LineV,		//31
	Black_LineVRabbit,	//32
	Black_LineVBear,	//33
	Black_LineVKangaroo,//34
	Black_LineVTiger,	//35
	Black_LineVWolf,	//36
	Black_LineVWildpig,	//37
	
	Black_Bomb,			//38
	Black_BombRabbit,	//39
	Black_BombBear,		//40
	Black_BombKangaroo,	//41
	Black_BombTiger,	//42
	Black_BombWolf,		//43
	Black_BombWildpig,	//44

	Black_Rainbow,		//45

    blockAnimalCall,    //46

    blockCandy,         //47　飴

    blockLaboratoryAnimal, //48

    plantPot,  // 49プラント_鉢
    plant,     // 50プラント_アップル

    waterPlantPot,  //51 水プランターの鉢子
    applePlantPot,  //52 アッププルプランターの鉢子

    blockHP20,  // 53 ダメージの20％削

    blockHP50,  // 54 ダメージの50％削

    blockSkill01,  // 55 敵を固める

    blockHoney, // 56蜂蜜ブロック

    blockBee,   // 57蜂

    blockIceApple, // 58アイスアップル

    blockEvent, // 59イベント用ブロック

    keyPlantPot, // 60鍵のなった鉢

	blockTreasure,		//61宝箱
	blockVine,			//62葉っぱブロック
	blockVineFlower,    //63花った葉っぱ
};
