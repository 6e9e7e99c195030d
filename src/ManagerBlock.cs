/*
 * Keeps the board state for a block-matching stage: the grid of cell back data, the stage
 * description in `_data`, prefab and effect references, score values and lists of every board
 * object kind. The `subState` setter drives the turn cycle. Entering eNone checks the board for
 * matches, advances the turn counter and counts down the timed-block counters, then passes
 * straight to eInput, which resets the per-turn globals. eEvent and eItemEvent start their
 * coroutines. Awake publishes the component as `instanse` and builds a default grid.
 * `MapDataBackupByMapSizeChange` rebuilds that grid when the extension width differs from the one
 * it was built for, which `CheckBlockBackDataSize` reports. Clear conditions are bit flags, set
 * and tested with bitwise operators.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class ManagerBlock : MonoBehaviour
{
	private int blockSeedMaxCount;
	/// <summary>
	/// Turns left before each timed block kind. `Set*BlockProb` seeds these with a random value,
	/// and each charged turn in eNone lowers them through `DecRemainTurn`.
	/// </summary>
	public int remainTurnSkill01;
	public int remainTurnHp20;
	public int remainTurnHp50;
	/// <summary>
	/// Per-turn creation counters; both go back to zero every time the state changes into eInput.
	/// </summary>
	private int leftBlockCreateCount = 0;
	private int rightBlockCreateCount = 0;
	public bool checkMatchBlock = true;
	public const int _maxWidth = 11;
	public const int _maxHeight = 15;
	
	/// <summary>
	/// Set back to true on every change into eInput.
	/// </summary>
	public static bool _endBattleEvent = true;
	public static bool _battleEventCo = false;
	public static int score = 0;
	public static bool _itemAutoRemoveList = true;
	public static int[] _slotStage = new int[5];
	/// <summary>
	/// Static handle to the board, assigned in Awake; if a second ManagerBlock wakes, the later one
	/// replaces it.
	/// </summary>
	public static ManagerBlock instanse = null;
	/// <summary>
	/// Indexed [row, column], that is [h, w]. Awake fills every cell, and
	/// `MapDataBackupByMapSizeChange` replaces the whole array when the width changes.
	/// </summary>
	public static BlockBackData[,] _blockBack = new BlockBackData[Global.blockMaxHCount, Global.blockMaxWCount];
	public bool _backCrackEffect = true;
	public bool _cannonEffect = true;
	public bool _useScorePlusItem;
	public bool _useUpgradeScorePlusItem;
	public int _blockDropSpeed = 2;
	public bool right = false;
	private bool _createBlock = true;
	private bool createMatchBlock = false;
	private bool land = false;
	private int praiseIndex = 0;
	private Vector3 touchPos = Vector3.zero;

	public int _scoreNormalBlock;
	public int _scoreBlackBlock;
	public int _scoreThreeMatch;
	public int _scoreFourMatch;
	public int _scoreFiveMatch;
	public int _scoreLineBomb;
	public int _scoreEBomb;
	public int _scoreRainbowBomb;
	public int _scorePlant01;
	public int _scoreNetplants;
	public int _scoreStone;
	public int _scoreCactus;
	public int _scoreDoll;
	public int _scoreCloudWhite;
	public int _scoreCloudBlack;
	public int _scoreMagma;
	public int _scoreCrack01;
	public int _scoreWater;
	public int _scoreTimeBomb;
	public int _scoreKey;
	public int _scoreBonusBlock;
	public int _scoreHoney;
		
	/// <summary>
	/// Starts at eInput and is also written directly in Awake, so the eInput resets in the setter
	/// do not run for that first value.
	/// </summary>
	private SubState _subState = SubState.eInput;
	/// <summary>
	/// Setting a new value runs that state's entry work. eNone lasts only for the duration of its
	/// own handling, because it ends by switching to eInput.
	/// </summary>
	public SubState subState
	{
		get { return _subState; }
		set
		{
			// Assigning the current state again does nothing. For example, setting eInput while
			// already in eInput does not reset `_comboCount`.
			if (_subState == value)
				return;
			
			_subState = value;
			
			switch (_subState)
			{
			case SubState.eNone:
			{
				// A true result marks the turn as one that counts. Only then does the turn counter
				// rise and the timed-block counters drop.
				bool charge = CheckMatchBlock(1);

				if (charge)
				{
					// Praise is started only for a combo of two or more, outside the tutorial and
					// outside battle mode.
					if(Global._comboCount >= 2 &&
						StageTutorial.instanse == null &&
						IsSetClearType(GameClearType.BATTLE_MODE) == false)
						StartCoroutine(CoPraise());

					Global._stageCount.Value = Global._stageCount.Value + 1;
					DecRemainTurn();
				}

				ManagerGameUI.instanse._canUseItem = true;
				// `_subState` is now eNone, so this nested assignment passes the equality check
				// and runs the eInput resets below.
				subState = SubState.eInput;
			}
				break;
			case SubState.eInput:
				Global._comboCount = 0;

				// `_waterCrash` is true only when the water list is empty.
				if (_listWater.Count == 0)
					Global._waterCrash = true;
				else
					Global._waterCrash = false;
				
				Global._createKey = false;
				Global._lavaInc = false;
				
				leftBlockCreateCount = 0;
				rightBlockCreateCount = 0;

				_endBattleEvent = true;
				
				// Clears the portal counter of every block on the grid. `GetBlockBack` takes the
				// column first and the row second.
				for (int _i = 0; _i < Global.blockMaxHCount; ++_i)
				{
					for (int _j = 0; _j < Global.blockMaxWCount; ++_j)
					{
						if (GetBlockBack(_j, _i, 0, 0)._objBlock != null)
							GetBlockBack(_j, _i, 0, 0)._objBlock._potalCount = 0;
					}
				}
				
				break;
			case SubState.eMove:
				break;
			// Item use stays disabled from here until the eNone entry turns it back on.
			case SubState.eEvent:
				Global._portalPause = false;
				ManagerGameUI.instanse._canUseItem = false;
				StartCoroutine(CoEvent());
				break;
			case SubState.eItemEvent:
				StartCoroutine(CoItemEvent());
				break;
			}
		}
	}

	/// <summary>
	/// Holds a set of bit flags; change it with `SetGameClearType` and read it with
	/// `IsSetClearType`.
	/// </summary>
	[NonSerialized]
	public static GameClearType _clearType = GameClearType.NONE;
	[NonSerialized]
	public static GameFailType _failType = GameFailType.eMove;
	/// <summary>
	/// Number of cells (rows × columns) when Awake built the grid.
	/// </summary>
	[NonSerialized]
	public int _lastBackDataSize;
	/// <summary>
	/// Extension width that `_data` and `_blockBack` are currently laid out for. It is part of the
	/// old row stride in `MapDataBackupByMapSizeChange` and is compared by
	/// `CheckBlockBackDataSize`.
	/// </summary>
	[NonSerialized]
	public int _lastExtendDataSize;
	[NonSerialized]
	public Vector3 _initGroundPos = Vector3.zero;
	[NonSerialized]
	public Vector3 _targetPos = Vector3.zero;
	[NonSerialized]
	public int _magmaMinStage;
	[NonSerialized]
	public int _magmaMaxStage;
	[NonSerialized]
	public int _cloudWhiteMinStage;
	[NonSerialized]
	public int _cloudWhiteMaxStage;
	[NonSerialized]
	public int _cloudBlackMinStage;
	[NonSerialized]
	public int _cloudBlackMaxStage;
	[NonSerialized]
	public int _cloudWhiteCreateCount = 0;
	[NonSerialized]
	public int _cloudBlackCreateCount = 0;
	[NonSerialized]
	public int _magmaCreateCount = 0;
	[NonSerialized]
	public int _keyMinStage;
	[NonSerialized]
	public int _keyMaxStage;
	[NonSerialized]
	public int _keyCreateCount;
	[NonSerialized]
	public int _smallTimeBombMinStage;
	[NonSerialized]
	public int _smallTimeBombMaxStage;
	[NonSerialized]
	public int _KeyPlantMinStage;
	[NonSerialized]
	public int _KeyPlantMaxStage;
	[NonSerialized]
	public int _KeyPlantCreateCount = 0;
	[NonSerialized]
	public int _moveGroundCount = 0;
	
	public int createFlyCrackCount
	{
		get;
		set;
	}

	public int AppleSeedToPlantCount
	{
		get;
		set;
	}

	public int AppleSeedCount
	{
		get;
		set;
	}

	public Transform _aForPick;
	public Transform _bForPick;

	private int _lastFrame = 0;
	
	/// <summary>
	/// Awake stores one item per cell in row-major order: row i, column j sits at index i *
	/// `blockMaxWCount` + j.
	/// </summary>
	[NonSerialized]
	public XMLStage _data = null;
	[NonSerialized]
	public XMLBlockRCItem _rcData = null;
 	public Transform _groundMoveTransform = null;
	public UITexture _groundMoveSky = null;
	public UITexture _groundMoveMountain = null;
	public GameObject _anchorBlock = null;
	public GameObject _anchorUp = null;
	public GameObject _anchorCenter = null;
	public GameObject _objBack = null;
	public GameObject _objBackCollectText = null;
	public GameObject _objStart = null;
	public GameObject _objDoor = null;
	public GameObject _objNetPlants = null;
	public GameObject _objTile = null;
	public GameObject _objCrack = null;
	public GameObject _objRaceCrack = null;
	public GameObject _objBomb = null;
	public GameObject _objPotal = null;
	public GameObject _objTornado = null;
	public GameObject _objLava;
	public GameObject _objDuckPlant;
	
	public GameObject _effectPang = null;
	public GameObject _effectCrack1 = null;
	public GameObject _effectCrack1_1;
	public GameObject _effectCrack1_2 = null;
	public GameObject _effectCrack2 = null;
	public GameObject _effectCrack3 = null;
	public GameObject _effectCrack4 = null;
	public GameObject _effectAnimalCrackRabbit = null;
	public GameObject _effectRaceCrack = null;
	public GameObject _effectRaceCrackParticle = null;
	public GameObject _effectStone = null;
	public GameObject _effectNetStone = null;
	public GameObject _effectCactus = null;
	public GameObject _effectPlant = null;
	public GameObject _effectDoor = null;
	public GameObject _effectRainbow = null;
	public GameObject _effectRainbowLight = null;
	public GameObject _effectBomb = null;
	public GameObject _effectBombN = null;
	public GameObject _effectBombLine = null;
	public GameObject _effectBombLineBig = null;
	public GameObject _effectWind = null;
	public GameObject _effectMakeItem = null;
	public GameObject _effectAttackByAnimal = null;
	public GameObject _effectHoney = null;
	public GameObject _effectBee = null;
	public GameObject _effectCountICe = null;
	public GameObject _effectMakeIce = null;
	public GameObject _effectDust = null;
	public GameObject _effectAppleCrush = null;
	public GameObject _effectVine = null;
	
	public GameObject _objPlant = null;
	public GameObject _objKeyPlant = null;
	public GameObject _objRock = null;
	public GameObject _objApplePlant;
	public GameObject _objClockPlant;
	public GameObject _objMagma = null;
	public GameObject _objSideBlock = null;
	public GameObject _objCount = null;
	public GameObject _objWater = null;
	public GameObject _objWaterMaker = null;
	public GameObject _objCloudBlack;
	public GameObject _objCloudWhite;
	public GameObject _objFlyApple = null;
	public GameObject _objFlyCherry = null;
	public GameObject _objFlyKey = null;
	public GameObject _objFlyAnimal = null;
	public GameObject _spineBoss;
	
	public GameObject _objGameItem = null;
	public Block _objBlock;
	public GameObject _objDeco;
	public GameObject _objCherry_M;
	public GameObject _objRockLineBombV;
	public GameObject _objRockLineBombH;
	public GameObject _objRockBomb;
	public GameObject _objRockRainbowBomb;
	public GameObject _objStone;
	public GameObject _objFlowerRock;
	public GameObject _objSlimeStart;
	public GameObject _objSlime;
	public GameObject _objOrange;
	public GameObject _objHoneyPlant;
	public GameObject _objHoneyExit;
	
	public GameObject _objFlyBee;
	public GameObject _objTimeBombIce;
	public GameObject _objFlyCrack;
	
	public GameObject _objBoxLabel;
	public GameObject _objFlyTreasure;
	public GameObject _objTreasureLabel;
	
	public GameObject objVinePlace;
	public GameObject flyTargetVegetable;
	
	/// <summary>
	/// Each default curve eases from (0,0) to (1,1); the Inspector can replace it.
	/// </summary>
	public AnimationCurve _curveTreeScaleOut = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _curveTreeScaleIn = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _curveBlockJump = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _curveBlockTurnHead = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _curveLineBombBig = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	
	[NonSerialized]
	public Door _door = null;
	
	[NonSerialized]
	public Block _selectBlock = null;
		
	[NonSerialized]
	public List<MatchBlock> _listMatchBlock = new List<MatchBlock>();

	[NonSerialized]
	public List<int> _listPlantPotProb = new List<int>();
	[NonSerialized]
	public List<int> _listApplePlantPotProb = new List<int>();
	[NonSerialized]
	public List<int> _listWaterPlantPotProb = new List<int>();
	
	public List<Block> _allBlock = new List<Block>();

	[NonSerialized]
	public List<int> _listCrackMakerProb = new List<int>();
	[NonSerialized]
	public List<int> _listSeedProb = new List<int>();
	[NonSerialized]
	public List<int> _listKeyPlantPotProb = new List<int>();

	[NonSerialized]
	public List<Crack> _listCrack = new List<Crack>();
	[NonSerialized]
	public List<Crack> _listAnimalCrack = new List<Crack>();
	[NonSerialized]
	public List<RaceCrack> _listRaceCrack = new List<RaceCrack>();
	[NonSerialized]
	public List<NetPlants> _listNetPlants = new List<NetPlants>();
	[NonSerialized]
	public List<Potal> _listPotal = new List<Potal>();
	[NonSerialized]
	public List<LockExit> _listLockExit = new List<LockExit>();
	[NonSerialized]
	public List<Plant> _listPlant = new List<Plant>();
	[NonSerialized]
	public List<KeyPlant> _listKeyPlant = new List<KeyPlant>();
	[NonSerialized]
	public List<Rock> _listRock = new List<Rock>();
	[NonSerialized]
	public List<ApplePlant> _listApplePlant = new List<ApplePlant>();
	[NonSerialized]
	public List<ClockPlant> _listClockPlant = new List<ClockPlant>();

	[NonSerialized]
	public List<Magma> _listMagma = new List<Magma>();
	[NonSerialized]
	public List<UISprite> _listSideBlock = new List<UISprite>();
	[NonSerialized]
	public List<Water> _listWater = new List<Water>();
	[NonSerialized]
	public List<WaterMaker> _listWaterMaker = new List<WaterMaker>();
	[NonSerialized]
	public List<CloudBlack> _listCloudBlack = new List<CloudBlack>();
	[NonSerialized]
	public List<CloudWhite> _listCloudWhite = new List<CloudWhite>();
	[NonSerialized]
	public List<Deco> _listDeco = new List<Deco>();
	[NonSerialized]
	public List<Lava> _listLava = new List<Lava>();
	[NonSerialized]
	public List<RockLineBombV> _listRockLineBombV = new List<RockLineBombV>();
	[NonSerialized]
	public List<RockLineBombH> _listRockLineBombH = new List<RockLineBombH>();
	[NonSerialized]
	public List<RockBomb> _listRockBomb = new List<RockBomb>();
	[NonSerialized]
	public List<RockRainbowBomb> _listRockRainbowBomb = new List<RockRainbowBomb>();
	[NonSerialized]
	public List<Stone> _listStone = new List<Stone>();
	[NonSerialized]
	public List<SlimeStart> _listSlimeStart = new List<SlimeStart>();
	[NonSerialized]
	public List<Slime> _listSlime = new List<Slime>();
	[NonSerialized]
	public List<Orange> _listOrange = new List<Orange>();
	[NonSerialized]
	public List<HoneyPlant> _listHoneyPlants = new List<HoneyPlant>();
	[NonSerialized]
	public List<HoneyExit> _listHoenyExit = new List<HoneyExit>();
	[NonSerialized]
	public List<DuckPlant> _listDuckPlant = new List<DuckPlant>();
	
	public bool _checkMoveBlcok = true;
	
	public int plantcount = 0;
	
	private List<BlockType> _listBlockProb = new List<BlockType>();
	
	private bool _pangCheck;
	float pushTime = 0f;
	bool pushMenu = false;
	private float _maxNonClickTime = 3f;
	bool autoReflesh = false;
	float refleshTime = 0f;
	[NonSerialized]
	public float noizeGroundTimer = 0f;
	float checkMatchTimer;
	public float pangAudioTime;
	[NonSerialized]
	public int[] _pangBlockCount = new int[7];
	private List<GameObject> _listBack = new List<GameObject>();
	private List<GameObject> _listStart = new List<GameObject>();
	
	private Block selectedGatherEffect;
		
	public EncValue treasureGetCount = new EncValue(0);
	public int treasureBoxIndex;
	public int seedCountInTurn;
	/// <summary>
	/// `new int()` is simply 0.
	/// </summary>
	public int treasureGetList = new int();
	public List<int> treasureItemGetList = new List<int>();
	public int appleBombCount;
	public int blockSeedCount;
	
	public List<GameObject> _listTreasureUIobj = new List<GameObject>();
	
	[NonSerialized]
	public bool _skipAddScore;
	
	private int EmptySlimeStartCount;
	/// <summary>
	/// Channel values are on a 0–255 scale, such as 242, 148, 59, not Unity's 0–1 Color range.
	/// </summary>
	[NonSerialized]
	public Vector3 _colorKangaroo = new Vector3(242, 148, 59);
	[NonSerialized]
	public Vector3 _colorRabbit = new Vector3(254, 159, 156);
	[NonSerialized]
	public Vector3 _colorWildPig = new Vector3(199, 144, 185);
	[NonSerialized]
	public Vector3 _colorBear = new Vector3(93, 39, 25);
	[NonSerialized]
	public Vector3 _colorTiger = new Vector3(210, 81, 37);
	[NonSerialized]
	public Vector3 _colorWolf = new Vector3(21, 33, 69);
	
	private List<Block> _checkListW = new List<Block>();
	private List<Block> _checkListH = new List<Block>();
	private List<Block> listGatherEffect = new List<Block>();
	
	private BlockType tutorialBlockType = BlockType.blockRabbit;
	private List<BlockType> _listNoMoreMoveBlockType = new List<BlockType>();
	
	List<int> listAppleSeedProb = new List<int>();
	
	/// <summary>
	/// Adds or removes flag bits. Starting from A, passing (B, true) gives A|B, and then passing
	/// (A, false) leaves B. This relies on GameClearType values being distinct bits.
	/// </summary>
	public static void SetGameClearType(GameClearType type, bool in_set)
	{
		if (in_set)
			_clearType |= type;
		else
			_clearType &= ~type;
	}
	
	/// <summary>
	/// True if any bit of `type` is set in `_clearType`. For a mask that combines several flags,
	/// one match is enough; not all of them are needed.
	/// </summary>
	public static bool IsSetClearType(GameClearType type)
	{
		if ((_clearType & type) != 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Same test as the other overload, but on the given value instead of the static `_clearType`.
	/// </summary>
	public static bool IsSetClearType(GameClearType clearType, GameClearType compareType)
	{
		if ((clearType & compareType) != 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Order matters. The instance and the Block statics are reset first, then the anchor position
	/// is read, then the default grid is built row by row, and only after that is the tool guide
	/// created.
	/// </summary>
	void Awake()
	{
		instanse = this;
		
		// The static block lists are replaced with fresh empty ones, so nothing from an earlier
		// board stays in them.
		Block._listBlock = new List<Block>();
		Block._listBlockTemp = new List<Block>();
		
		Block._waitCount = 0;
		
		// Written to the field directly, which bypasses the setter and its eInput side effects.
		_subState = SubState.eInput;
		
		_initGroundPos = Vector3.zero;
		// `_anchorBlock` must be assigned before Awake runs, because its position is read here.
		_targetPos = _anchorBlock.transform.localPosition;
		
		_data = new XMLStage();
		_data.item = new List<XMLBlockItem>();
		
		for (int i = 0; i < Global.blockMaxHCount; ++i)
		{
			for (int j = 0; j < Global.blockMaxWCount; ++j)
			{
				// XMLBlockItem 이란 배경을 설정할 때, 여기서 최소데이터 셋팅을 한다.
				XMLBlockItem _item = new XMLBlockItem();
				
				// 배경만 채워진다.
				if (j == Global.minWCount || j == Global.blockMaxWCount - 1 || i <= Global.minHCount + 1 || i > Global.blockMaxHCount - 4)
				{
					// Border cells: column `minWCount`, the last column, rows up to `minHCount`+1,
					// and rows above `blockMaxHCount`-4. The last condition covers the final three
					// rows, from `blockMaxHCount`-3 to `blockMaxHCount`-1.
					_item.ground = 0;
				}
				
				// 플레이어가 채워진다.
				if (i == Global.minHCount + 2 && (j > Global.minWCount && j < Global.blockMaxWCount - 1))
				{
					// The start row is `minHCount`+2, limited to columns strictly between the two
					// border columns.
					_item.start = 1;
					_item.startPositionBlockType = Int32.MaxValue;
				}

				_data.item.Add(_item);
				// Every cell gets its own BlockBackData object.
				_blockBack[i, j] = new BlockBackData();
			}
		}

		if (ManagerTool.instanse != null)
		{
			ManagerTool.instanse.CreateBlockGuide();
		}
		
		// These sizes are recorded now so that later width changes can be detected and the old
		// layout decoded.
		_lastBackDataSize = Global.blockMaxHCount * Global.blockMaxWCount;
		_lastExtendDataSize = Global.blockExtWCount;
		
		// `ToolScoreEditor.instanse` has to exist already when Awake runs, because it is used
		// without a check.
		ToolScoreEditor.instanse.ScoreDataBack();
	}
	
	void Start()
	{
		// `Reflesh` runs at startup only when the editing tool is present.
		if (ManagerTool.instanse != null)
		{
			Reflesh();
		}
	}

	/// <summary>
	/// Puts the anchor back at `_initGroundPos`, which Awake sets to zero, and resets the
	/// ground-move transform to the origin.
	/// </summary>
	public void InitGroundPos()
	{
		_anchorBlock.transform.localPosition = _initGroundPos;
		_groundMoveTransform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Creates the race-crack layer only if it is missing, with one default item per cell in
	/// row-major order; an existing layer is kept unchanged.
	/// </summary>
	public void InitRaceCrack()
	{
		if (_data.raceCrack == null)
		{
			_data.raceCrack = new List<XMLBlockRCItem>();
			for (int i = 0; i < Global.blockMaxHCount; ++i)
			{
				for (int j = 0; j < Global.blockMaxWCount; ++j)
				{
					XMLBlockRCItem item = new XMLBlockRCItem();
					_data.raceCrack.Add(item);
				}
			}
		}
	}
	
	/// <summary>
	/// After this, `MapDataBackupByMapSizeChange` skips the race-crack remap, because the layer is
	/// null.
	/// </summary>
	public void RemoveRaceCrack()
	{
		if (_data.raceCrack != null)
		{
			_data.raceCrack = null;
		}
	}
	
	/// <summary>
	/// Old items are read with the old row stride `maxWCount` + `_lastExtendDataSize`. Say
	/// `maxWCount` is 9 and the old extension is 2: the stride is 11, so row 3, column 4 is read
	/// from index 3*11+4=37. It is then appended in the new row-major order. The old arrays must
	/// cover `maxHCount` rows of that old width.
	/// </summary>
	public void MapDataBackupByMapSizeChange()
	{
		int tmpWCount = Global.maxWCount + _lastExtendDataSize;
		int tmpHCount = Global.maxHCount;
		
		// A snapshot of the old grid references, taken before `_blockBack` is replaced below.
		BlockBackData[,] blockBack = new BlockBackData[tmpHCount, tmpWCount];
		XMLStage tempData = _data;
		for (int i = 0; i < tmpHCount; ++i)
		{
			for (int j = 0; j < tmpWCount; ++j)
			{
				blockBack[i, j] = new BlockBackData();
				blockBack[i, j] = _blockBack[i, j];
			}
		}
		
		_blockBack = new BlockBackData[Global.blockMaxHCount, Global.blockMaxWCount];
		
		_data = new XMLStage();
		_data.item = new List<XMLBlockItem>();
		
		// Widening: columns at or beyond the old width get default items, and the rest are copied.
		// Otherwise every new column is copied from the old layout, and old columns past the new
		// width are dropped.
		if (Global.blockMaxWCount > Global.maxWCount + _lastExtendDataSize)
		{
			for (int i = 0; i < Global.blockMaxHCount; ++i)
			{
				for (int j = 0; j < Global.blockMaxWCount; ++j)
				{
					if (j >= tmpWCount)
					{
						// XMLBlockItem 이란 배경을 설정할 때, 여기서 최소데이터 셋팅을 한다.
						XMLBlockItem _item = new XMLBlockItem();
						
						// 배경만 채워진다.
						if (j == Global.minWCount || j == Global.blockMaxWCount - 1 || i <= Global.minHCount + 1 || i > Global.blockMaxHCount - 3)
						{
							// For new columns the bottom border is rows above `blockMaxHCount`-3,
							// the last two rows, and the start row is fixed at row 2.
							_item.ground = 0;
						}
						
						// 플레이어가 채워진다.
						if (i == 2 && (j > Global.minWCount && j < Global.blockMaxWCount - 1))
						{
							_item.start = 1;
						}
						
						_data.item.Add(_item);
						_blockBack[i, j] = new BlockBackData();
					}
					else
					{
						_blockBack[i, j] = blockBack[i, j];
						_data.item.Add(tempData.item[(i * (Global.maxWCount + _lastExtendDataSize)) + j]);
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < Global.blockMaxHCount; ++i)
			{
				for (int j = 0; j < Global.blockMaxWCount; ++j)
				{
					_blockBack[i, j] = blockBack[i, j];
					_data.item.Add(tempData.item[(i * (Global.maxWCount + _lastExtendDataSize)) + j]);
				}
			}			
		}
		
		// Only the listed stage settings are carried into the rebuilt _data; any XMLStage field
		// not copied in CopySubData is left at its fresh default.
		CopySubData(ref _data, ref tempData);
		
		// The race-crack layer is remapped with the old row stride, like _data.item.
		if (tempData.raceCrack != null)
		{
			_data.raceCrack = new List<XMLBlockRCItem>();
			for (int i = 0; i < Global.blockMaxHCount; ++i)
			{
				for (int j = 0; j < Global.blockMaxWCount; ++j)
				{
					if (j >= tmpWCount)
						_data.raceCrack.Add(new XMLBlockRCItem());
					else
						_data.raceCrack.Add(tempData.raceCrack[(i * tmpWCount) + j]);
				}
			}
		}
		
		// Records the new width, so `CheckBlockBackDataSize` returns false until
		// `Global.blockExtWCount` changes again.
		_lastExtendDataSize = Global.blockExtWCount;
	}
	
	/// <summary>
	/// Copies the stage settings one field at a time. The assignments go into the XMLStage object
	/// that `normalData` refers to, which in this call is the new `_data`.
	/// </summary>
	private void CopySubData(ref XMLStage normalData, ref XMLStage tempData)
	{
		normalData.collectCount = tempData.collectCount;
		normalData.collectCrackCount = tempData.collectCrackCount;
		normalData.collectKeyCount = tempData.collectKeyCount;
		normalData.collectScoreCount = tempData.collectScoreCount;
		normalData.collectType = tempData.collectType;
		normalData.dollMaxCount = tempData.dollMaxCount;
		normalData.flow = tempData.flow;
		normalData.leftBlockMaxCount = tempData.leftBlockMaxCount;
		normalData.move = tempData.move;
		normalData.probability0 = tempData.probability0;
		normalData.probability1 = tempData.probability1;
		normalData.probability2 = tempData.probability2;
		normalData.probability3 = tempData.probability3;
		normalData.probability4 = tempData.probability4;
		normalData.probability5 = tempData.probability5;
		normalData.probCloudWhiteMaxStage = tempData.probCloudWhiteMaxStage;
		normalData.probCloudWhiteMinStage = tempData.probCloudWhiteMinStage;
		normalData.probSkill01MinStage = tempData.probSkill01MinStage;
		normalData.probSkill01MaxStage = tempData.probSkill01MaxStage;
		normalData.probHp20MinStage = tempData.probHp20MinStage;
		normalData.probHp20MaxStage = tempData.probHp20MaxStage;
		normalData.probHp50MinStage = tempData.probHp50MinStage;
		normalData.probHp50MaxStage = tempData.probHp50MaxStage;
		normalData.skill01MaxCount = tempData.skill01MaxCount;
		normalData.hp20MaxCount = tempData.hp20MaxCount;
		normalData.hp50MaxCount = tempData.hp50MaxCount;
		normalData.probDoll = tempData.probDoll;
		normalData.probLeftBlock = tempData.probLeftBlock;
		normalData.probMagmaMaxStage = tempData.probMagmaMaxStage;
		normalData.probMagmaMinStage = tempData.probMagmaMinStage;
		normalData.probRightBlock = tempData.probRightBlock;
		normalData.probTimeBomb = tempData.probTimeBomb;
		normalData.probClockBlock = tempData.probClockBlock;
		normalData.rightBlockMaxCount = tempData.rightBlockMaxCount;
		normalData.limitTime = tempData.limitTime;
		normalData.setCreateMapBlockType = tempData.setCreateMapBlockType;
		normalData.lavaLimitCount = tempData.lavaLimitCount;
		normalData.probKeyMinStage = tempData.probKeyMinStage;
		normalData.probKeyMaxStage = tempData.probKeyMaxStage;
		normalData.scoreStar1 = tempData.scoreStar1;
		normalData.scoreStar2 = tempData.scoreStar2;
		normalData.scoreStar3 = tempData.scoreStar3;
		normalData.leftBlockLimitCount = tempData.leftBlockLimitCount;
		normalData.rightBlockLimitCount = tempData.rightBlockLimitCount;
		normalData.raceMode = tempData.raceMode;
		
	}
	
	/// <summary>
	/// True means the grid was laid out for a different extension width than
	/// `Global.blockExtWCount` now holds. This is the condition that `MapDataBackupByMapSizeChange`
	/// clears.
	/// </summary>
	public bool CheckBlockBackDataSize()
	{
		if (_lastExtendDataSize != Global.blockExtWCount)
		{
			return true;
		}
		
		return false;
	}
	
	// 공통 로직
	public static Vector3 GetPosByIndex(int in_x, int in_y)
	{
		// x grows to the right with the column, and y grows downward with the row because the
		// interval is negated. With an interval of 1 and zero offsets, cell (2,3) maps to
		// (2,-3,0).
		return new Vector3((in_x * Global._blockInterval) + Global._blockOffsetX, (in_y * -Global._blockInterval) + Global._blockOffsetY, 0f);
	}
	
	/// <summary>
	/// Block switching is allowed only while the game is in the ePlay state.
	/// </summary>
	public bool CanBlockSwitch()
	{
		if (ManagerGame.State == GameState.ePlay)
		{   
			return true;
		}
		
		return false;
	}

	public void CallPangCheck()
	{
		_pangCheck = true;
	}
	
	/// <summary>
	/// Cycles through praise clips 0 to 3, so `_audioPraise` needs at least four entries. With
	/// `praiseIndex` at 3, clip 3 plays and the index wraps to 0.
	/// </summary>
	IEnumerator CoPraise(){
		if(Global._comboCount >= 2)
		{
			Global.AudioPlay(Global._instanse._audioPraise[praiseIndex], AudioPriority.eOther);
			
			++praiseIndex;
			if(praiseIndex >= 4)
				praiseIndex = 0;
		}
		yield return null;
	}
	
	/// <summary>
	/// The integer Random.Range excludes its maximum. A range of 3 to 6 yields 3, 4 or 5, and equal
	/// bounds return the minimum.
	/// </summary>
	private void SetSkillBlockProb()
	{
		int probStage = UnityEngine.Random.Range(_data.probSkill01MinStage, _data.probSkill01MaxStage);
		remainTurnSkill01 = probStage;
	}
	
	private void SetHp20BlockProb()
	{
		int probStage = UnityEngine.Random.Range(_data.probHp20MinStage, _data.probHp20MaxStage);
		remainTurnHp20 = probStage;
	}
	
	private void SetHp50BlockProb()
	{
		int probStage = UnityEngine.Random.Range(_data.probHp50MinStage, _data.probHp50MaxStage);
		remainTurnHp50 = probStage;
	}
	
	/// <summary>
	/// The countdown pauses while the board already holds the stage's maximum count of this block
	/// kind. This method applies no floor, so repeated calls keep lowering the value.
	/// </summary>
	private void DecRemainTurnSkill01()
	{
		if(Global._blockSkill01Count < _data.skill01MaxCount)
			remainTurnSkill01--;
	}
	
	private void DecRemainTurnHp20()
	{
		if(Global._blockHp20Count < _data.hp20MaxCount)
			remainTurnHp20--;
	}
	
	private void DecRemainTurnHp50()
	{
		if(Global._blockHp50Count < _data.hp50MaxCount)
			remainTurnHp50--;
	}
	
	/// <summary>
	/// Runs once for each eNone turn that CheckMatchBlock reports as charged, and lowers each of
	/// the three counters under its own cap.
	/// </summary>
	private void DecRemainTurn()
	{
		DecRemainTurnHp20();
		DecRemainTurnHp50();
		DecRemainTurnSkill01();
	}
}
