/// <summary>
/// Shared game enums for command results, plants, presents, rewards, board sides and tiles,
/// start-position blocks, stones, items and caching, plus one delegate type. Many members are
/// aliases of another member's value. Several enums hold powers of two that are meant to be
/// combined with bitwise OR. Casting stored ints back to these types depends on the explicit
/// numbers, several of which leave gaps.
/// </summary>
public enum COMMAND_RESULT
{
	OK = 1
}

/// <summary>
/// Like COMMAND_RESULT, this enum has no member equal to 0, so default(CommandResult) is an unnamed
/// value and Enum.IsDefined returns false for it.
/// </summary>
public enum CommandResult
{
	eSuccess = 1,
	RESULT_1_OK = eSuccess
}

public enum PlantsType
{
	eNone,
	Plant,
	ApplePlant,
	KeyPlant,
	ClockPlant,
	DuckPlant,
	HoneyPlant,
	EventPlant,
	TreasurePlant,
	/// <summary>
	/// An alias shares its target's value, so a switch cannot have a case for both Duck and
	/// DuckPlant, because that would be a duplicate case label.
	/// </summary>
	Duck = DuckPlant,
	BalloonPlant = EventPlant,
	cookie = eNone,
	plantNormal = eNone,
	plantMax = EventPlant,
	plantTreasure = TreasurePlant
}

public enum PresentType
{
	eSendClover = 0,
	eClover = 1,
	eCherry = 2,
	eDiamond = 3,
	eFP = 4,
	eSummonN = 5,
	eSummonP = 6,
	eItem1 = 10,
	eItem2 = 11,
	eItem3 = 12,
	eItem4 = 13,
	eItem5 = 14,
	eItem6 = 15,
	eItem7 = 16,
	eItem8 = 17,
	eItem9 = 18,
	eItem10 = 19,
	eItem11 = 20,
	eItem12 = 21,
	eRequestClover = 100,
	eRequestCherry = 101,
	eRequestDiamond = 102,
	eRequestFP = 103,
	eGiftClover = 1000,
	eGiftCherry = 1001,
	eGiftDiamond = 1002,
	eGiftFP = 1003,
	eGiftSummonN = 1004,
	eGiftSummonP = 1005,
	/// <summary>
	/// Each gift item is its plain item plus 1000; for example, eItem1 is 10 and eGiftItem1 is
	/// 1010.
	/// </summary>
	eGiftItem1 = 1010,
	eGiftItem2 = 1011,
	eGiftItem3 = 1012,
	eGiftItem4 = 1013,
	eGiftItem5 = 1014,
	eGiftItem6 = 1015,
	eGiftItem7 = 1016,
	eGiftItem8 = 1017,
	eGiftItem9 = 1018,
	eGiftItem10 = 1019,
	eGiftItem11 = 1020,
	eGiftItem12 = 1021,
	eFreeClover = 2000,
	eWing = 2001,
	ANIMAL_TICKET_1 = 3001,
	ANIMAL_TICKET_2 = 3002,
	ANIMAL_TICKET_3 = 3003,
	eMessageBoxTheme_NonClear = 9998,
	eMessageBoxTheme_Clear = 9999,
	/// <summary>
	/// These two have no explicit values, so they follow 9999: REQ_EVENT_RANGE_MIN is 10000 and
	/// REQ_EVENT_RANGE_MAX is 10001.
	/// </summary>
	REQ_EVENT_RANGE_MIN,
	REQ_EVENT_RANGE_MAX
}

public enum PRICE_TYPE
{
	COIN,
	DIA
}

public enum RankType
{
	eNone,
	eFriend,
	eMy,
	eEvent
}

public enum RewardType
{
	eNone = 0,
	eClover = 1,
	eCherry = 2,
	eJewel = 3,
	eAnimal = 4,
	eItem01 = 10,
	eItem02 = 11,
	eItem03 = 12,
	eItem04 = 13,
	eItem05 = 14,
	eItem06 = 15,
	eItem07 = 16,
	eItem08 = 17,
	eItem09 = 18,
	eItem10 = 19
}

/// <summary>
/// This is a bit mask without the Flags attribute, so a combined value such as UR | DL (5) prints
/// as the number 5.
/// </summary>
public enum SIDE_MASK
{
	UR = 1,
	DR = 2,
	DL = 4,
	UL = 8
}

public enum SeedType
{
	NORMAL,
	APPLE,
	KEY,
	BERRY = NORMAL
}

public enum SelectType
{
	eNone,
	eToggle,
	eRadio
}

public enum SideBlockType
{
	eNone = 0,
	UP = 1,
	DOWN = 2,
	RIGHT = 4,
	LEFT = 8
}

public enum StageItemType
{
	eNormal,
	eBonus,
	eExStage,
	eDiamond
}

public enum StageModeType
{
	eNone,
	eStarMode,
	eStarUpMode
}

public enum StageType
{
	eNormal,
	eEvent,
	eBattle,
	eBingo,
	eVegetable
}

public enum StampEventType
{
	NORMAL,
	LIMTED_PERIOD,
	COLLECTION,
	TREASUREBOX,
	COLLECT_SCORE,
	ZEPPELIN
}

public enum StartPositionBlockType
{
	None = 0,
	eBlockRabbit = 1,
	eBlockBear = 2,
	eBlockKangaroo = 4,
	eBlockTiger = 8,
	eBlockWolf = 16,
	eBlockWildpig = 32,
	eKey = 64,
	eDoll = 128,
	eBlockLeftMove = 256,
	eBlockRightMove = 512,
	eTimeBomb = 1024,
	eClockBlock = 2048,
	eBlockLeft3Move = 4096,
	eBlockRight3Move = 8192,
	eBlockMagma = 16384,
	eBlockCannon = 32768,
	eBlockLaboratorAnimal = 65536,
	eSmallTimeBomb = 131072,
	eLargeTimeBomb = 262144,
	ePlantPot = 524288,
	eApplePlantPot = 1048576,
	eBlockHp20 = 2097152,
	eBlockHp50 = 4194304,
	eBlockSkill01 = 8388608,
	eBlockCrackMaker = 16777216,
	eKeyPlnatPot = 33554432,
	eAppleBomb = 67108864,
	eblockSeed = 134217728,
	/// <summary>
	/// int.MaxValue sets all 31 non-sign bits, including the unused bits above eblockSeed, so
	/// masking any non-negative combination with All leaves it unchanged.
	/// </summary>
	All = 2147483647
}

public enum StoneSubType
{
	NORMAL,
	KEY,
	APPLE,
	WATER,
	TREASURE
}

public enum StoneType
{
	eNone,
	Rock,
	RockLineV,
	RockLineH,
	RockBomb,
	RockRainbow,
	StarStone,
	Treasure,
	KeyTree = Rock,
	Star = StarStone,
	StoneLineBombV = RockLineV,
	StoneLineBombH = RockLineH,
	StoneBomb = RockBomb,
	StoneRainbow = RockRainbow
}

public enum SubState
{
	eNone,
	eInput,
	eMove,
	eEvent,
	eItemEvent
}

/// <summary>
/// UP and LEFT match SideBlockType, but RIGHT and DOWN have swapped values, so casting between the
/// two enums changes the direction.
/// </summary>
public enum TILE_MASK
{
	UP = 1,
	RIGHT = 2,
	DOWN = 4,
	LEFT = 8
}

public enum TypeBattleGameItem
{
	eNone,
	eResurrection,
	eTemp,
	eLock
}

public enum TypeCaching
{
	eNone = 0,
	eUser = 1,
	eAnimal = 2,
	eChapter = 4,
	eStage = 8,
	eCdn = 16,
	/// <summary>
	/// 1048575 sets the low 20 bits, which covers eUser through eCdn; eState is an alias of eStage,
	/// 8.
	/// </summary>
	eAll = 1048575,
	eState = eStage
}

/// <summary>
/// The values are explicit and 6 comes last, so never renumber members by position.
/// </summary>
public enum TypeGameItem
{
	NONE = 0,
	RELOCATION = 1,
	HAMMER = 2,
	RAINBOW = 3,
	CHANGE = 4,
	BATTLE_RESURRECTION = 5,
	BATTLE_RAINBOW = 7,
	eLock = 999,
	_NULL = NONE,
	BATTLE_CRACK_REPLACE = 6
}

public enum TypeItem
{
	eCount,
	eScoreBonus,
	eRandItem,
	eLineBomb,
	eBomb,
	eRainbow,
	eUpgradeCount,
	eUpgradeScoreBonus,
	eLock,
	/// <summary>
	/// All four of these names are 0, the default value, so an uninitialized TypeItem reads as
	/// eCount.
	/// </summary>
	jelly = eCount,
	eScoreItem = eCount,
	eOldCountAdd = eCount,
	eLockObstacle = eLock
}

public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}

public enum UniWebViewTransitionEdge
{
	None,
	Top,
	Left,
	Bottom,
	Right
}

public enum UnitFlyItemType
{
	eBlock,
	eHP,
	eThunderbolt,
	eIceApple
}

public enum UnitState
{
	NONE,
	NORMAL,
	FREEZE
}

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

public enum Way
{
	eNone,
	UP,
	DOWN,
	LEFT,
	RIGHT
}

public enum WindowRankUpType
{
	eDistance,
	eFlower,
	eRace,
	eStage = eDistance
}

public enum WindowRequestType
{
	eNone,
	eFP,
	eClover
}

public enum WorldDecoType
{
	eOpen,
	eClose
}
