/*
 * Runs the in-game HUD for a stage: the score gauge, star flowers, mission target icons, item
 * buttons, the timer, battle counters and the background dressing for each play mode. Start
 * decides whether the collect-mission badge shows and builds the item buttons. GameStart then
 * shows or hides UI roots and environments for battle, vegetable bonus, cherry bonus,
 * reduced-board or normal play, and lays out the flowers. RefleshUI(true) rebuilds the mission
 * icons from ManagerBlock's stage data. Each frame Update copies shared Global counters into
 * labels and gauges, plays flower animations as stars are reached, ticks the stage timer and
 * scrolls the bonus background. PangCrack and PangAnimalCrack lower the counters that Update sums
 * into the remaining-target total.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;

public class ManagerGameUI : MonoBehaviour
{
	/// <summary>
	/// Singleton handle assigned in Awake, so the last instance to wake replaces any earlier one.
	/// RefleshUI reads _treasureLabel through it rather than through this.
	/// </summary>
	public static ManagerGameUI instanse = null;

	/// <summary>
	/// Compared with ManagerWorld._selectStage in SetNormalGameItem and in the tool-mode branch of
	/// GameStart to decide which item buttons start locked.
	/// </summary>
	private const int RE_LOCATION_ITEM_OPEN_STAGE = 18;     // 재배치 아이템 오픈 스테이지 번호
	private const int HAMMER_ITEM_OPEN_STAGE = 20;         	// 망치 아이템 오픈 스테이지 번호
	private const int RAINBOW_ITEM_OPEN_STAGE = 22;         // 레인보우 오픈 스테이지 번호

	private const string BONUS_MODE_BG_PATH = "UI/BG/";                                 // 보너스 스테이지 배경 경로
	private const string CHERRY_BONUS_MODE_BG_TEXTURE_NAME = "cherrytile";              // 체리 스테이지 배경
	private const string VEGETABLE_BONUS_MODE_BG_TEXTURE_NAME = "vegetablestage_tile";  // 야채 스테이지 배경
	private const string VEGETABLE_TARGET_PATH = "Prefab/VegetableStage/";              // 야채 스테이지 프리팹 경로
	private const string VEGETABLE_TARGET_OBJECT_NAME = "vegetableTarget";
	private const string VEGETABLE_BASKET_OBJECT_NAME = "vegetableBasket";
	/// <summary>
	/// Horizontal step between the five vegetable targets. Starting from the target position below,
	/// the x values come out as -9, 70, 149, 228 and 307.
	/// </summary>
	private const float vegetableSpace = 79f;                                           // 야채 타겟 간격

	/// <summary>
	/// Local position of the first vegetable target. CreateVegetableStageTargetUI places the other
	/// four to its right, each vegetableSpace further on.
	/// </summary>
	private readonly Vector3 VEGETABLE_TARGET_UI_POSITION = new Vector3( -9f, 375.38f, 0f );    // 밥 그릇 위치
	private readonly Vector3 BASKET_INIT_POSITION = new Vector3( -123.5f, 278.51f, 0f );    // 바구니 처음 위치

	public GameObject _anchorUp;
	public GameObject _anchorCenter;
	public GameObject _anchorDown;

	public GameObject _objBlockScore;
	public UILabel _textUpScore;
	public UILabel _textScore;
	public UISlider _gaugeScore;

	/// <summary>
	/// InitFlower reads entries 0 to 4 on normal stages, so the array needs at least five flowers
	/// there. Entries 3 and 4 are alternative fourth flowers chosen by the star-flower modes.
	/// </summary>
	public SkeletonAnimation[] _flowers;
	/// <summary>
	/// Flowers active for this stage, filled by InitFlower. Entry i blooms when star i+1 is
	/// reached, and Update indexes it directly.
	/// </summary>
	[System.NonSerialized] public List<SkeletonAnimation> _listFlower = new List<SkeletonAnimation>();

	public GameObject _starLine1;
	public GameObject _starLine2;

	/// <summary>
	/// One flag per bloomed flower, so each bloom animation plays only once per game. GameStart
	/// clears it, and Update caps a five-star result to four slots before indexing.
	/// </summary>
	private bool[] getStar = new bool[4];

	public GameObject _objScrollSign;
	public GameObject _objLavaSign;
	public GameObject _objFlyTime;

	public GameItem _gameItem;
	public GameItem _battleGameItem;

	public UILabel _textCherry;
	public Transform _cherryPos;

	public GameObject[] _upPlants;
	public EnvironmentSprite[] _downPlants;
	/// <summary>
	/// Starting local positions of _downPlants, captured once in Start. GameStart restores them
	/// before applying any mode offset, so offsets do not pile up across repeated starts.
	/// </summary>
	private List<Vector3> _downPlantPos = new List<Vector3>();

	public GameObject _mainEnvironmentA;
	public GameObject _mainEnvironmentB;
	public GameObject _mainEnvironmentBoss;

	public UITexture _cherryBg;
	public UITexture _skyBg;
	public Camera _camera;
	public Color[] _cherrySky;
	public GameObject[] _clouds;

	public UITexture _battleGround;

	public EnvironmentSprite _fronL01;
	public EnvironmentSprite _fronL03;
	public EnvironmentSprite _fronR01;
	public EnvironmentSprite _fronR03;

	public GameObject _upUIroot;
	public GameObject _downUIroot;
	public GameObject _centerUIroot;
	public GameObject _upUIroot_battle;
	public GameObject _upUIroot_battleCenter;
	public GameObject _downUIRootNormal;
	public GameObject _downUIRootBattle;

	public UILabel _textStage;
	public PokoButton _btnPause;

	public UISlider _gaugeThunderbolt;
	public UISprite _iconThunderbolt;
	public UILabel _textThunderbolt;
	public UISprite _iconThunderboltDragon;
	public UISprite _imgGaugeBG;
	public UISprite _imgGauge;
	public PokoButton _btnUseDragon;

	public UISprite _spriteBattleBG;
	public UISprite _spriteBattleCherry;
	public UILabel _spriteBattleCherryCount;
	public UISprite _spriteBattleFruit;
	public UILabel _spriteBattleFruitCount;

	public UISlider _gaugeTime;
	public UILabel _textTime;
	public TweenScale _iconTime;

	public UILabel _textCrackCount;
	public UISprite _spriteCrack;
	public UISprite _spriteCrackBg;

	public GameObject _objTarget;
	public GameObject _normalUI;
	public UISprite _tTargetText;
	public UISprite _tTargetBg;
	public UISprite _collectMission;

	public UISprite _spriteScorePlusItem;

	public GameObject _treasureLabel;
	public List<GameObject> _listTreasureBox = new List<GameObject>();
	
	[SerializeField] private GameObject vegetableUpUIRoot;
	[SerializeField] private GameObject mainEnvironmentVegetable;

	/// <summary>
	/// Every mission icon RefleshUI creates except the animal-crack one. RefleshUI destroys these
	/// on the next rebuild.
	/// </summary>
	[System.NonSerialized] public List<GameMissionTarget> _listTargetUIObj = new List<GameMissionTarget>();
	/// <summary>
	/// Animal icons first, then crack icons, in creation order. Update relies on this order and
	/// reads entry i as the icon for _anmimalIndex[i].
	/// </summary>
	private List<GameMissionTarget> _listTarget = new List<GameMissionTarget>();
	private List<GameMissionTarget> _listAnimalCrack = new List<GameMissionTarget>();
	private List<UISprite> _listCrack = new List<UISprite>();

	public bool _canUseItem = true;
	[System.NonSerialized] public int _animalCrackCount = 0;
	[System.NonSerialized] public int _keyCount = 0;

	public bool _timeCheck = true;
	/// <summary>
	/// Seconds gathered toward the next one-second tick of Global._limitTime. TimeCheck resets it
	/// to zero whenever it reaches one second.
	/// </summary>
	private float _lastLimitTime = 0f;
	/// <summary>
	/// Star count last handled by Update. A different computed count triggers the bloom and sound
	/// logic. GameStart resets it to zero.
	/// </summary>
	private int _tempStarCount = 0;

	public float lastLimitTime
	{
		get { return _lastLimitTime; }
		set { _lastLimitTime = value; }
	}

	/// <summary>
	/// Multiplier for the bonus background scroll in Update. Start sets it to 1 for cherry and 0.5
	/// for vegetable; other modes keep 2, which Update does not use.
	/// </summary>
	private float speed = 2f;

	public bool getCollectScore = false;
	public GameObject _collectScoreStar;
	private UITexture collectScoreTexture;
	public GameObject _effectCollectScore; //이펙트
	private UISprite _msg;
	/// <summary>
	/// Drives the bounce of collectScoreTexture in Update. It is switched on when the collect-score
	/// star is earned and off once _squshTimer passes 1.5 seconds.
	/// </summary>
	bool _squash = false;
	float _squshTimer = 0f;
	/// <summary>
	/// Set by InitFlower when the profile already records this event stage's collect-score mission
	/// as done. It then blocks both the creation of the star and its reward effect.
	/// </summary>
	bool hasCollectScore = false;

	/// <summary>
	/// Starts at -1 so the first battle frame sees a change for any non-negative count and writes
	/// the label.
	/// </summary>
	private int battleCherryC = -1;
	private int battleFruitC = -1;

	private float cherryTimer;

	private float cherryBgTimer;
	private int cherryBgCount;

	private float battleCherryTimer;
	private float battleFruitTimer;

	/// <summary>
	/// Size of the UV rect for the scrolling bonus background, set in Start for each bonus type.
	/// Values above 1 repeat the tile across _cherryBg.
	/// </summary>
	private float bonusStageUVWidth;
	private float bonusStageUVHeight;  

	public List<VegetableTarget> vegetableTargetList = new List<VegetableTarget>();

	// Use this for initialization
	void Awake()
	{
		instanse = this;
	}

    /// <summary>
    /// Hides the collect-mission badge without destroying it, and does nothing if the reference is
    /// missing.
    /// </summary>
    public void RemoveCollectUI()
    {
        if (_collectMission != null)
            _collectMission.enabled = false;
    }

	void Start()
	{
		bool haveDuck = false;
		bool haveCandy = false;
		bool haveStoneStar = false;
		bool haveCrossLineBomb = false;
		bool haveSwitchDoublebomb = false;
		// Only the template's type is set here. CreateInGameItem gives each copy its own type, so
		// the template value does not reach the buttons.
		_gameItem._type = TypeGameItem.RELOCATION;

		// Picks the UV tiling and scroll speed that Update uses for the bonus background.
		// Non-bonus stages leave them at their defaults.
		if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.CHERRY)
		{
			bonusStageUVWidth = 6;
			bonusStageUVHeight = 3;
			speed = 1;
		}
		else if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE)
		{

			bonusStageUVWidth = 3.4f;
			bonusStageUVHeight = 1.7f;
			speed = 0.5f;
		}


		// 스토리 플레이중이면
		if ( ManagerTool.instanse == null )
		{
			// Only plain story stages count here: a positive stage number, no event stage and no
			// battle stage. For these it reads the chapter mission and the profile entry at index
			// _selectStage - 1; a flag is raised only while missionProg1 is still 0.
			if (ManagerWorld._selectStage > 0 && ManagerWorld._selectStageEventStage == -1 && ManagerWorld._selectBattleStage <= 0)
			{
				ChapterMission chapMission = MonoSingleton<ManagerData>.Instance._chapterMissionData[ManagerWorld._selectChapter];
				int prevStage = ManagerWorld._selectStage - 1;
				int missionProg1 = MonoSingleton<ManagerData>.Instance._myProfile._stageList[prevStage]._missionProg1;
				int missionProg2 = MonoSingleton<ManagerData>.Instance._myProfile._stageList[prevStage]._missionProg2;

				if (chapMission._missionType == ChapterMissionType.eCollectionDuck)
				{
					if (missionProg1 == 0)
					{
						haveDuck = true;
					}
				}
				else if (chapMission._missionType == ChapterMissionType.eCollectionCandy)
				{
					if (missionProg1 == 0)
					{
						haveCandy = true;
					}
				}
				else if (chapMission._missionType == ChapterMissionType.eCollectionStoneStar)
				{
					if (missionProg1 == 0)
					{
						haveStoneStar = true;
					}
				}
				else if ( chapMission._missionType == ChapterMissionType.eCollecttionCrossLineBomb )
				{
					if (missionProg1 == 0)
					{
						haveCrossLineBomb = true;
					}
				}
				else if (chapMission._missionType == ChapterMissionType.eCollectionSwitchDoubleBomb)
				{
					if (missionProg1 == 0)
					{
						haveSwitchDoublebomb = true;
					}
				}
			}
		}
		
		// Battle and bonus modes never show the badge. Otherwise it shows only when both
		// WindowReady's flag and the matching local flag are true. The first match wins, in the
		// order duck, candy, stone star, cross-line bomb, switch double bomb.
		if (ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) || 
			ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) ||
			ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
		{
			_collectMission.enabled = false;
		}
		else if (WindowReady._haveDuck && haveDuck)
		{
			_collectMission.enabled = true;
			_collectMission.spriteName = "ready_missionduckE";
			_collectMission.MakePixelPerfect();
		}
		else if (WindowReady._haveCandy && haveCandy)
		{
			_collectMission.enabled = true;
			_collectMission.spriteName = "ready_missioncandyE";
			_collectMission.MakePixelPerfect();
		}
		else if (WindowReady._haveStoneStar && haveStoneStar)
		{
			_collectMission.enabled = true;
			_collectMission.spriteName = "ready_missionrockE";
			_collectMission.MakePixelPerfect();
		}
		else if (WindowReady._haveCrossLineBomb && haveCrossLineBomb)
		{
			_collectMission.enabled = true;
			_collectMission.spriteName = "ready_missionlinecrossE";
			_collectMission.MakePixelPerfect();
		}
		else if (WindowReady._haveSwitchDoublebomb && haveSwitchDoublebomb)
		{
			_collectMission.enabled = true;
			_collectMission.spriteName = "ready_missiondoubleE";
			_collectMission.MakePixelPerfect();
		}
		else
		{
			_collectMission.enabled = false;
		}

		// Outside the tool the item buttons are built now. In the tool, GameStart builds them
		// instead.
		if ( ManagerTool.instanse == null )
		{
			SetGameItem();
		}

		// In the tool all three UI roots and the environments are hidden until GameStart shows
		// them.
		if ( ManagerTool.instanse != null )
		{
			_upUIroot.SetActiveRecursively(false);
			_downUIroot.SetActiveRecursively(false);
			_centerUIroot.SetActiveRecursively(false);
			HideMainEnvironment();
		}

		// Record the start positions before GameStart moves any plant.
		foreach ( EnvironmentSprite sprite in _downPlants )
		{
			_downPlantPos.Add( sprite.cachedTransform.localPosition );
		}
	}

	/// <summary>
	/// Builds all four story item buttons, then locks those the stage has not opened yet. For
	/// example, stage 19 locks the hammer and the rainbow, and stage 21 locks only the rainbow. Any
	/// stage below 18 locks all three named items. Slot 3 is created locked whatever the stage.
	/// </summary>
	private void SetNormalGameItem()
	{
		for (int i = 0; i < IN_GAME_ITEM_MAX_COUNT; i++)
		{
			CreateInGameItem(i);
		}

		// 챕터 보너스는 
		if (ManagerWorld._selectBingoChapter < 0)
		{
			if (ManagerWorld._selectStage >= RE_LOCATION_ITEM_OPEN_STAGE)
			{
				if (ManagerWorld._selectStage < HAMMER_ITEM_OPEN_STAGE)
				{
					LockInGameItem(TypeGameItem.HAMMER);
					LockInGameItem(TypeGameItem.RAINBOW);
				}
				else if (ManagerCdn.instanse._cdnData.isRainbowStick == 0 ||
						(ManagerWorld._selectStageEventStage > 0 &&  MonoSingleton<ManagerData>.Instance._myProfile._stagePos < RAINBOW_ITEM_OPEN_STAGE) ||
						ManagerWorld._selectStage < RAINBOW_ITEM_OPEN_STAGE)
				{
					LockInGameItem(TypeGameItem.RAINBOW);
				}
			}
			else
			{
				LockInGameItem(TypeGameItem.RELOCATION);
				LockInGameItem(TypeGameItem.HAMMER);
				LockInGameItem(TypeGameItem.RAINBOW);
			}
		}
	}

	/// <summary>
	/// Locks only the first button of the given type and then stops. If no button of that type
	/// exists, nothing changes.
	/// </summary>
	private void LockInGameItem(TypeGameItem gameItemType)
	{
		foreach (var item in _listGameItem)
		{
			if (item._type == gameItemType)
			{
				item._type = TypeGameItem.eLock;
				item.Reflesh();
				break;
			}
		}
	}

	/// <summary>
	/// Maps slot index to type: 0 relocation, 1 hammer, 2 rainbow, 3 locked; any other index gives
	/// NONE. Buttons go from right to left at x = 300 - 92 * index, so slot 0 sits at 300 and slot
	/// 3 at 24, all at y 51.
	/// </summary>
	private void CreateInGameItem(int index)
	{
		TypeGameItem type = TypeGameItem.NONE;
		switch (index)
		{
			case 0:
				type = TypeGameItem.RELOCATION;
				break;
			case 1:
				type = TypeGameItem.HAMMER;
				break;
			case 2:
				type = TypeGameItem.RAINBOW;
				break;
			case 3:
				type = TypeGameItem.eLock;
				break;
		}
		GameItem temp = NGUITools.AddChild(_downUIRootNormal.gameObject, _gameItem.gameObject).GetComponent<GameItem>();
		temp._type = type;
		temp._transform.localPosition = new Vector3(IN_GAME_ITEM_POSITION_X, IN_GAME_ITEM_POSITION_Y) + Vector3.left * IN_GAME_ITEM_PADDING * index;
		temp.Reflesh();
		_listGameItem.Add(temp);
	}

	/// <summary>
	/// Every button in play: story buttons from CreateInGameItem, battle buttons from
	/// SetBattleGameItem, and the tool-mode buttons added in GameStart.
	/// </summary>
	[System.NonSerialized] public List<GameItem> _listGameItem = new List<GameItem>();
	public void AllItemInactivation()
	{
		for (int i = 0; i < _listGameItem.Count; i++)
		{
			_listGameItem[i].Inactivation();
		}
	}

	/// <summary>
	/// The instance check keeps a second no-more-move window from opening while one exists.
	/// </summary>
	public void CreateNoMoreMoveWindow()
	{
		if (WindowNoMoreMove.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowNoMoreMove", false, false);
		}
	}

	/// <summary>
	/// Nothing happens unless in_first is true. The call then clears all mission icons, rebuilds
	/// the crack and animal counts from ManagerBlock.instanse._data, and lays out the icons in a
	/// row 90 units apart, centred on the target panel. Each section works out its own start x from
	/// the icons already placed.
	/// </summary>
	public void RefleshUI(bool in_first = false)
	{
		// Animal-crack icons, like all other targets, are reset only when in_first is true.
		if ( in_first )
		{
			for (int i = 0; i < _listAnimalCrack.Count; i++)
				GameObject.Destroy(_listAnimalCrack[i].gameObject);
			_listAnimalCrack.Clear();
		}

		if ( in_first )
		{
			int count = 0;
			// Counters and lists are cleared before recounting, so calling this again does not
			// double the totals.
			_anmimalIndex.Clear();

			_crackCount.Clear();
			_animalCrackCount = 0;
			_listTarget.Clear();
			_listAnimalCrack.Clear();


			if (_listTargetUIObj.Count > 0)
			{
				foreach (GameMissionTarget item in _listTargetUIObj)
				{
					Destroy(item.gameObject);
				}
				_listTargetUIObj.Clear();
			}

			if ( _listTreasureBox.Count > 0 )
			{
				foreach ( GameObject item in _listTreasureBox )
				{
					Destroy(item);
				}
				_listTreasureBox.Clear();
			}
			
			// One empty placeholder object per treasure entry, placed under _treasureLabel 65
			// units apart: x = 0, 65, 130 and so on.
			if (ManagerBlock.instanse._data.treasureList.Count > 0)
			{
				for (int i = 0; i < ManagerBlock.instanse._data.treasureList.Count; i++)
				{
					GameObject temp = new GameObject();
					
					temp.gameObject.layer = LayerMask.NameToLayer("WORLD");
					temp.transform.parent = instanse._treasureLabel.transform;
					temp.transform.localPosition = new Vector3(i * 65, 0, 0);
					_listTreasureBox.Add(temp);
				}
			}

			// Only Japanese and Korean swap the mission title sprite. Other languages keep the
			// sprite set on the prefab.
			if ( Global.systemLanguage == CurrLang.eJapan )
			{
				_tTargetText.spriteName = "stage_missiontext_jpn";
				_tTargetText.MakePixelPerfect();
			}
			else if ( Global.systemLanguage == CurrLang.eKorean )
			{
				_tTargetText.spriteName = "stage_missiontext_kor";
				_tTargetText.MakePixelPerfect();
			}

			// For each of Global._maxMoveBonusSetCount crack layers, counts the cells whose crack
			// value for that layer is above 0. The first layer also adds collectAddCrackCount.
			// Layers that total zero are not appended, so a later layer moves up one slot in
			// _crackCount.
			if (ManagerBlock.IsSetClearType(GameClearType.CRACK))
			{
				for (int i = 0; i < Global._maxMoveBonusSetCount; i++)
				{
					int crackCount = 0;
					for (int j = 0; j < ManagerBlock.instanse._data.item.Count; j++)
					{
						if (ManagerBlock.instanse._data.item[j].crack[i] > 0)
							crackCount++;
					}

					
					if ( i == 0 )
					{
						crackCount += ManagerBlock.instanse._data.collectAddCrackCount;
					}
					

					if (crackCount > 0)
					{
						_crackCount.Add(crackCount);
					}
				}

				// Counts cells with any animal crack; this total gets a single icon of its own.
				for (int j = 0; j < ManagerBlock.instanse._data.item.Count; j++)
				{
					if (ManagerBlock.instanse._data.item[j].animalCrack > 0)
						_animalCrackCount++;
				}
			}

			if ( ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) )
			{
				// Keeps the indices of collect slots with a positive goal. Their order fixes the
				// order of the animal icons and of _listTarget.
				for (int i = 0; i < ManagerBlock.instanse._data.collectCount.Length; i++)
				{
					int currentCount = ManagerBlock.instanse._data.collectCount[i];
					if (currentCount > 0)
					{
						_anmimalIndex.Add(i);
					}
				}

				float startPosX = -90f * ( _anmimalIndex.Count - 1 ) * 0.5f;    // 위치

				// 미션 아이콘의 위치 계산을 해준다...
				if (_crackCount.Count > 0 || _animalCrackCount > 0)
				{
					if (_animalCrackCount > 0)
					{
						startPosX = -90f * ( _anmimalIndex.Count + _crackCount.Count ) * 0.5f;
					}
					else
					{
						startPosX = -90f * ( _anmimalIndex.Count + _crackCount.Count - 1 ) * 0.5f;
					}
				}

				// With a key goal the row moves a further half slot left for the key icon.
				// Example: 2 animals and no cracks gives -90, so the animals sit at -90 and 0 and
				// the key lands at 90.
				if (ManagerBlock.IsSetClearType(GameClearType.KEY))
				{
					_keyCount = ManagerBlock.instanse._data.collectKeyCount;
					
					startPosX = -90f * ( _anmimalIndex.Count ) * 0.5f;

					if (_crackCount.Count > 0 || _animalCrackCount > 0)
					{
						if (_animalCrackCount > 0)
						{
							startPosX = -90f * ( _anmimalIndex.Count + _crackCount.Count + 1 ) * 0.5f;
						}
						else
						{
							startPosX = -90f * ( _anmimalIndex.Count + _crackCount.Count ) * 0.5f;
						}
					}
				}

				for (int i = 0; i < _anmimalIndex.Count; i++)
				{
					GameMissionTarget temp = NGUITools.AddChild(_tTargetBg.cachedTransform.parent.gameObject, _objTarget).GetComponent<GameMissionTarget>();

					// 스코어는 삭제
					Destroy(temp._rootScoreObj);
					
					_listTarget.Add(temp);
					_listTargetUIObj.Add(temp);
					temp._check.enabled = false;
					temp._transform.localPosition = Vector3.right * ( startPosX + i * 90f );
					temp._type = GameMissionTargetType.eAnimal;
					temp._index = i;

					// Each handled collectType value picks a sprite. A value with no branch keeps
					// the prefab's default sprite.
					if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 1 )
						temp._target.spriteName = "stage_mission_rabbit";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 2 )
						temp._target.spriteName = "stage_mission_bear";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 3 )
					{
						// 피나츄이 이벤트라면 옷을 갈아입혀준다.
						if ( ManagerWorld.IsEventStage() && MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent()
							&& ManagerGame.instanse._eventType == EventStageType.eFunasyyi )
						{
							temp._target.spriteName = "stage_mission_Funassyi";
						}
						else
						{
							temp._target.spriteName = "stage_mission_kangaroo";
						}
					}
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 4 ) 
						temp._target.spriteName = "stage_mission_tiger";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 5 )
						temp._target.spriteName = "stage_mission_wolf";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 6 )
						temp._target.spriteName = "stage_mission_wildpig";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 49 )
						temp._target.spriteName = "stage_mission_pot";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 50 )
						temp._target.spriteName = "stage_mission_plant1";
					else if ( ManagerBlock.instanse._data.collectType[_anmimalIndex[i]] == 56 )
						temp._target.spriteName = "stage_mission_honey";

					temp._target.MakePixelPerfect();
					temp._targetCount.text = ManagerBlock.instanse._data.collectCount[_anmimalIndex[i]].ToString();

					count++;
				}

				// Panel width grows with the number of icons placed so far; a count outside 1 to 4
				// leaves the width unchanged.
				if (count == 1)
				{
					_tTargetBg.width = 220;
				}
				else if (count == 2)
				{
					_tTargetBg.width = 240;
				}
				else if (count == 3)
				{
					_tTargetBg.width = 310;
				}
				else if (count == 4)
				{
					_tTargetBg.width = 385;
				}
			}

			// With LAVA alone, _crackCount is empty and _animalCrackCount is 0, because both are
			// filled only for CRACK, so no icons are added here.
			if ( ManagerBlock.IsSetClearType(GameClearType.CRACK) || ManagerBlock.IsSetClearType(GameClearType.LAVA) )
			{
				// +1을 해주는 이유는 그 다음 열을 위해 자리를 비워줌
				float startPosX = -90f * ( _crackCount.Count - count - 1 ) * 0.5f;

				// Worked example: 2 animal icons, 1 crack layer and an animal crack give count 2
				// on entry, so start = -90 * (1 - 2) * 0.5 = 45. The crack icon goes to 45 and the
				// animal-crack icon to 135, which mirrors the animals at -135 and -45.
				if (_animalCrackCount > 0)
				{
					startPosX = -90f * ( _crackCount.Count - count ) * 0.5f;
				}

				if (ManagerBlock.IsSetClearType(GameClearType.KEY))
				{
					startPosX = -90f * ( _crackCount.Count - count ) * 0.5f;
					if (_animalCrackCount > 0)
						startPosX = -90f * ( _crackCount.Count - count + 1 ) * 0.5f;
				}

				for (int j = 0; j < _crackCount.Count; j++)
				{
					GameMissionTarget temp = NGUITools.AddChild(_tTargetBg.cachedTransform.parent.gameObject, _objTarget).GetComponent<GameMissionTarget>();

					// 스코어는 삭제
					Destroy( temp._rootScoreObj );

					_listTarget.Add( temp );
					_listTargetUIObj.Add( temp );
					temp._check.enabled = false;
					temp._transform.localPosition = Vector3.right * ( startPosX + j * 90f );
					temp._type = GameMissionTargetType.eCrack;
					temp._index = j;

					// 1, 2, 3
					temp._target.spriteName = "stage_mission_crack" + (j + 1).ToString();
					temp._target.MakePixelPerfect();
					temp._targetCount.text = _crackCount[j].ToString();

					count++;
				}

				if (_animalCrackCount > 0)
				{
					GameMissionTarget temp = NGUITools.AddChild(_tTargetBg.cachedTransform.parent.gameObject, _objTarget).GetComponent<GameMissionTarget>();

					// 스코어는 삭제
					Destroy(temp._rootScoreObj);

					_listAnimalCrack.Add(temp);
					temp._check.enabled = false;
					// The animal-crack icon goes one slot after the last crack icon. It is kept in
					// _listAnimalCrack, not _listTargetUIObj, and the top of RefleshUI destroys it
					// when in_first is true.
					temp._transform.localPosition = Vector3.right * (startPosX + _crackCount.Count * 90);
					temp._type = GameMissionTargetType.eAnimalCrack;
					temp._index = 0;

					temp._target.spriteName = "stage_mission_animalCrack01";
					temp._target.MakePixelPerfect();
					temp._targetCount.text = _animalCrackCount.ToString();

					count++;
				}

				if (count == 1)
				{
					_tTargetBg.width = 220;
				}
				else if (count == 2)
				{
					_tTargetBg.width = 240;
				}
				else if (count == 3)
				{
					_tTargetBg.width = 310;
				}
				else if (count == 4)
				{
					_tTargetBg.width = 385;
				}
			}

			// A score-only stage gets one icon with its check mark and target parts removed,
			// leaving the score display, on a fixed 350-wide panel.
			if ( ManagerBlock.IsSetClearType(GameClearType.SCORE) &&
				!ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK) && 
				!ManagerBlock.IsSetClearType(GameClearType.CRACK) &&
				!ManagerBlock.IsSetClearType(GameClearType.KEY) &&
				!ManagerBlock.IsSetClearType(GameClearType.LAVA) && 
				!ManagerBlock.IsSetClearType(GameClearType.RAIL) &&
				!ManagerBlock.IsSetClearType(GameClearType.RACE) )
			{
				GameMissionTarget temp = NGUITools.AddChild(_tTargetBg.cachedTransform.parent.gameObject, _objTarget).GetComponent<GameMissionTarget>();
				_listTargetUIObj.Add( temp );
				temp._type = GameMissionTargetType.eScore;
				Destroy(temp._check.gameObject);
				Destroy(temp._rootTargetObj);
				_tTargetBg.width = 350;
			}

			if ( ManagerBlock.IsSetClearType(GameClearType.KEY) )
			{
				GameMissionTarget temp = NGUITools.AddChild(_tTargetBg.cachedTransform.parent.gameObject, _objTarget).GetComponent<GameMissionTarget>();
				_listTargetUIObj.Add(temp);

				// Uses count after the animal and crack icons have been placed. Example: 1 animal
				// and 1 crack layer give count 2, so start = 45 and the key sits at 45 + 45 = 90,
				// after the animal at -90 and the crack at 0.
				float startPosX = -90f * ( _crackCount.Count - count ) * 0.5f;
				temp._transform.localPosition = Vector3.right * ( startPosX + _crackCount.Count * 45f );
				temp._type = GameMissionTargetType.eKey;
				temp._target.spriteName = "stage_mission_key";
				temp._target.MakePixelPerfect();

				Destroy(temp._rootScoreObj);
				temp._check.enabled = false;

				if (count == 1)
				{
					_tTargetBg.width = 220;
				}
				else if (count == 2)
				{
					_tTargetBg.width = 240;
				}
				else if (count == 3)
				{
					_tTargetBg.width = 310;
				}
				else if (count == 4)
				{
					_tTargetBg.width = 385;
				}
			}


			// Bonus modes remove the whole target panel. The icons built above share that parent,
			// so they go with it when Unity runs the deferred Destroy at the end of the frame.
			if( ManagerBlock.IsSetClearType( GameClearType.CHERRY_BONUS_MODE ) ||
				ManagerBlock.IsSetClearType( GameClearType.VEGETABLE_BONUS_MODE )  )
			{
				Destroy( _tTargetBg.transform.parent.gameObject );
			}
			
		}
	}

	/// <summary>
	/// Remaining cracks per non-empty layer. PangCrack lowers it, and Update adds it to
	/// Global._leftCollectCount.
	/// </summary>
	[System.NonSerialized] public List<int> _crackCount = new List<int>();
	/// <summary>
	/// Indices into collectCount for the animals this stage collects, in icon order.
	/// </summary>
	[System.NonSerialized] public List<int> _anmimalIndex = new List<int>();

	/// <summary>
	/// Takes one crack from the first layer that still has some, so layers empty in order: [2,3]
	/// becomes [1,3], then [0,3], then [0,2]. When every entry is zero it does nothing.
	/// </summary>
	public void PangCrack()
	{
		for ( int i = 0; i < _crackCount.Count; i++ )
		{
			if ( _crackCount[i] > 0 )
			{
				_crackCount[i]--;
				break;
			}
		}
	}

	/// <summary>
	/// Lowers the animal-crack total by one, never below zero.
	/// </summary>
	public void PangAnimalCrack()
	{
		if (_animalCrackCount > 0)
		{
			_animalCrackCount--;
		}
	}

	void Update()
	{
		// In edit state nothing below runs, including the cherry label update at the end.
		if (ManagerGame.State == GameState.eEdit)
		{
			return;
		}

		// Damped bounce: scale = sin(20t) / e^(5t). At t = 0.1 this is about 0.909 / 1.649 = 0.55,
		// giving a local scale of about 1.28. The frame that passes 1.5 seconds still applies one
		// last scale.
		if (_squash)
		{
			_squshTimer += Global._deltaTime;
			if (_squshTimer > 1.5f) { _squash = false; }

			float scale = Mathf.Sin(_squshTimer * 20) / Mathf.Exp(_squshTimer * 5);
			collectScoreTexture.transform.localScale = Vector3.one * (1 + 0.5f * scale);
		}

		if ( ManagerBlock.instanse._useScorePlusItem || ManagerBlock.instanse._useUpgradeScorePlusItem )
		{
			// A destroyed Unity object compares equal to null, so this check covers GameStart
			// having destroyed the sprite when no score-plus item was used.
			if ( _spriteScorePlusItem != null )
			{
				// Squash-and-stretch pulse: x grows while y shrinks by up to 0.12, repeating about
				// every 0.63 seconds because |sin(5t)| has period pi/5.
				float scale = Mathf.Abs( Mathf.Sin( Time.time * 5f ) ) * 0.12f;
				_spriteScorePlusItem.cachedTransform.localScale = new Vector3( 1f + scale, 1f - scale, 1f );
			}
		}

		if ( ManagerGame.State == GameState.ePlay && ManagerBlock._failType == GameFailType.eTimer )
		{
			TimeCheck();
		}

		// Scrolls the tiled bonus background with y moving twice as fast as x. At cherry speed 1,
		// after 2 seconds the rect is (1, 2, 6, 3). The sky colour blends to the next entry every
		// 0.5 seconds, and cherryBgCount wraps before Length - 1 so cherryBgCount + 1 stays in
		// range. _cherrySky needs at least two colours.
		if ( ManagerGame.bonusStageType == ManagerGame.BonusStageType.CHERRY
			|| ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE )
		{
			cherryTimer += Global._deltaTime * speed;
			_cherryBg.uvRect = new Rect(cherryTimer * 0.5f, cherryTimer, bonusStageUVWidth, bonusStageUVHeight);

			cherryBgTimer += Global._deltaTime * 2;
			if (cherryBgTimer > 1)
			{
				cherryBgTimer = 0;
				cherryBgCount++;

				if (cherryBgCount >= _cherrySky.Length - 1)
				{
					cherryBgCount = 0;
				}
			}

			_camera.backgroundColor = Color.Lerp(_cherrySky[cherryBgCount], _cherrySky[cherryBgCount + 1], cherryBgTimer);
		}

		// Battle counters update their label only when the value changes, then pulse: the timer
		// falls from 0.5 at 2 per second, so the scale shrinks from 1.5 to 1 in 0.25 seconds.
		if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
		{
			int temp = Global._battleGameCherry.Value;
			if (battleCherryC != temp)
			{
				_spriteBattleCherryCount.text = temp.ToString();
				battleCherryC = temp;
				battleCherryTimer = 0.5f;
			}

			battleCherryTimer -= Global._deltaTime * 2;
			if (battleCherryTimer < 0) battleCherryTimer = 0;

			_spriteBattleCherryCount.cachedTransform.localScale = Vector3.one * (1 + battleCherryTimer);

			if ( _spriteBattleFruit.enabled && _spriteBattleFruit.cachedGameObject.activeSelf)
			{
				int temp2 = Global._battleGameFruit.Value;
				if (battleFruitC != temp2)
				{
					_spriteBattleFruitCount.text = temp2.ToString();
					battleFruitC = temp2;
					battleFruitTimer = 0.5f;
				}

				battleFruitTimer -= Global._deltaTime * 2;
				if (battleFruitTimer < 0) battleFruitTimer = 0;

				_spriteBattleFruitCount.cachedTransform.localScale = Vector3.one * (1 + battleFruitTimer);
			}

			// The dragon gauge is dimmed and its button disabled while an item is being used.
			if (ManagerUseItem.instance == null)
			{
				EnableDraongGaugeUI();
			}
			else
			{
				DisableDragnGuageUI();
			}
		}
		else
		{
			// The gauge fills toward the four-star score in star-flower mode and toward the
			// three-star score otherwise. For example, 1500 points against a three-star score of
			// 3000 gives 0.5.
			int currCount = Global._score.Value;
			_textScore.text = Global._instanse.GetString(EString.StageClear_Score) + "  " + currCount.ToString();
			if ( Global._starFlowerMode )
			{
				_gaugeScore.sliderValue = (float)currCount / (float)ManagerBlock.instanse._data.GetScoreStar4();
			}
			else{
				_gaugeScore.sliderValue = (float) currCount / (float) ManagerBlock.instanse._data.scoreStar3;
			}

			if (ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK))
			{
				// Recomputed from zero every frame. It adds, for each collected animal, the
				// remaining count max(0, goal - popped); then, when those goals are set, every
				// remaining crack and animal crack and Global._LeftKeycount.
				Global._leftCollectCount.Value = 0;
				for ( int i = 0; i < _anmimalIndex.Count; i++ )
				{
					int index = _anmimalIndex[i];
					int leftCount = ManagerBlock.instanse._data.collectCount[index] - ManagerBlock.instanse._pangBlockCount[index];
					if (leftCount < 0)
						leftCount = 0;
					Global._leftCollectCount.Value += leftCount;

					// Once a goal is met the check mark shows and the count label is destroyed and
					// set to null. Later frames skip the label, so the icon stays checked.
					if ( leftCount <= 0 && !_listTarget[i]._check.enabled )
					{
						_listTarget[i]._check.enabled = true;
						Destroy(_listTarget[i]._targetCount.gameObject);
						_listTarget[i]._targetCount = null;
					}

					if ( _listTarget[i]._targetCount != null )
					{
						_listTarget[i]._targetCount.text = leftCount.ToString();
					}
				}

				if ( ManagerBlock.IsSetClearType(GameClearType.CRACK) )
				{
					for (int i = 0; i < _crackCount.Count; i++)
					{
						Global._leftCollectCount.Value += _crackCount[i];
					}
					
					Global._leftCollectCount.Value += _animalCrackCount;
				}

				if (ManagerBlock.IsSetClearType(GameClearType.KEY))
				{
					Global._leftCollectCount.Value += Global._LeftKeycount;
				}
			}

			// Picks the highest threshold reached. With star scores 1000, 2000 and 3000, a score
			// of 2500 gives 2. In star-flower mode, reaching the four-star score gives 4, or 5
			// when _starUpFlowerMode is also set.
			int fillStar = 0;

			if (Global._starFlowerMode && currCount >= ManagerBlock.instanse._data.GetScoreStar4())
			{
				if ( Global._starUpFlowerMode )
					fillStar = 5;
				else
					fillStar = 4;
			}
			else if (currCount >= ManagerBlock.instanse._data.scoreStar3)
				fillStar = 3;
			else if (currCount >= ManagerBlock.instanse._data.scoreStar2)
				fillStar = 2;
			else if (currCount >= ManagerBlock.instanse._data.scoreStar1)
				fillStar = 1;

			// Acts only when the count changes during play. The new count is stored first, so the
			// blooms and sounds fire once per change.
			if (_tempStarCount != fillStar && ManagerGame.State == GameState.ePlay)
			{
				_tempStarCount = fillStar;

				// Five stars share the fourth flower, because getStar and _listFlower hold at most
				// four entries.
				int tFillStar = fillStar;
				if ( tFillStar == 5 )
					tFillStar = 4;

				// Plays the bloom-then-loop animation for every flower newly reached. A jump from
				// 0 to 3 stars blooms all three in one frame. Reaching the third star also hides
				// the flag-event icon. Flowers bloom only off event stages.
				for (int i = 0; i < tFillStar; i++)
				{
					if (getStar[i] == false)
					{
						getStar[i] = true;

						if (ManagerWorld._selectStageEventStage < 0)
						{
							if (i == 0)
							{
								_listFlower[0].state.SetAnimation(0, "01_002", false);
								_listFlower[0].state.AddAnimation(0, "01_003", true, 0);
							}
							else if (i == 1)
							{
								_listFlower[1].state.SetAnimation(0, "02_002", false);
								_listFlower[1].state.AddAnimation(0, "02_003", true, 0);
							}
							else if (i == 2)
							{
								_listFlower[2].state.SetAnimation(0, "03_002", false);
								_listFlower[2].state.AddAnimation(0, "03_003", true, 0);
								HideFlagIcon();
							}
							else if (i == 3)
							{
								_listFlower[3].state.SetAnimation(0, "04_002", false);
								_listFlower[3].state.AddAnimation(0, "04_003", true, 0);
							}
						}
					}
				}

				// One sound per new star total; four and five stars reuse the three-star sound.
				// For one star, the first flower's bloom is started again after the loop.
				if (ManagerWorld._selectStageEventStage < 0)
				{
					if (fillStar == 1)
					{
						Global.AudioPlay(Global._instanse._audioStar[0], AudioPriority.eSpecialPang);
						_listFlower[0].state.SetAnimation(0, "01_002", false);
						_listFlower[0].state.AddAnimation(0, "01_003", true, 0);
					}
					else if (fillStar == 2)
					{
						Global.AudioPlay(Global._instanse._audioStar[1], AudioPriority.eSystem);
					}
					else if (fillStar == 3)
					{
						Global.AudioPlay(Global._instanse._audioStar[2], AudioPriority.eSystem);
					}
					else if (fillStar == 4 || fillStar == 5)
					{
						Global.AudioPlay(Global._instanse._audioStar[2], AudioPriority.eSystem);
					}
				}
				else if(
					ManagerWorld._selectStageEventStage > 0 &&
					MonoSingleton<ManagerData>.Instance.IsMainEvent() && 
					MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECT_SCORE &&
					!hasCollectScore &&
					fillStar == 3 && 
					!getCollectScore )
				{
					getCollectScore = true;
					GameObject go = NGUITools.AddChild(collectScoreTexture.gameObject, _effectCollectScore);
					go.transform.localPosition += new Vector3(0,28,0);
					TweenRotation tr = collectScoreTexture.gameObject.GetComponent<TweenRotation>();
					tr.enabled = false;
					collectScoreTexture.transform.localRotation = Quaternion.Euler(Vector3.zero);
					_squash = true;
				}

				Global._star.Value = fillStar;
			}
		}

		_textCherry.text = Global._cherryCount.Value.ToString();
	}

	/// <summary>
	/// Opens the pause window only during input in live play, with moves left and no other blocking
	/// window, flying item, dragon effect or stage clear. Battle mode also needs a battle manager,
	/// enemies remaining, and no next-stage or boss screen showing.
	/// </summary>
	private void BtnPause()
	{
		if (
			WindowPause.instance == null &&
			!ManagerGame.instanse.isStageClear &&
			FlyGameItem.instance == null &&
			WindowFail.instance == null &&
			ManagerGame.State == GameState.ePlay &&
			!ManagerGame.instanse.stageClear &&
			ManagerBlock.instanse.subState == SubState.eInput &&
			Global._moveCount.Value != 0 && 
			(DragonEffect.instance == null)
			)
		{

			if ( ManagerBlock.IsSetClearType( GameClearType.BATTLE_MODE) )
			{
				if (ManagerBattle.instance != null && BattleNextStage.instance == null && ManagerBattle.instance._enemyList.Count != 0 && BossStage.instance == null)
				{
					ManagerMenu.instance.OpenWindow("WindowPause", false, false);
				}
			}
			else
			{
				ManagerMenu.instance.OpenWindow("WindowPause", false, false);
			}
		}
	}

	
	/// <summary>
	/// Ticks Global._limitTime down once per accumulated second of play. A limit of exactly 999 is
	/// skipped entirely. While one of the listed windows is open or an item is in use, time builds
	/// up only when ManagerBlock.CheckState() returns false. When the limit is 0, CheckState() is
	/// true and no bombs are live, the move count is forced to 0.
	/// </summary>
	private void TimeCheck()
	{
		if ( _timeCheck == false )
			return;
		
		if ( ManagerGame.State == GameState.ePlay
			&& Door._doorOpen == false
			&& WindowNoMoreMove.instance == null
			&& Global._limitTime.Value != 999 )
		{
			if ( Global._limitTime.Value > 0 )
			{
				if (WindowPause.instance != null || 
					(ManagerUseItem.instance != null && ManagerUseItem.instance.usedItem == true) ||
					WindowReady.instance != null ||
					WindowGemShop.instance != null ||
					WindowCherryShop.instance != null ||
					WindowCloverShop.instance != null ||
					WindowFriendInvite.instance != null ||
					WindowItemRequest.instance != null ||
					WindowSendGift._instance != null ||
					WindowMessage.instance != null )
				{
					if ( ManagerBlock.instanse.CheckState() == false )
						_lastLimitTime += Global._deltaTime;
				}
				else
				{
					_lastLimitTime += Global._deltaTime;
				}

				// Leftover time past one second is dropped: 1.02 seconds resets to 0, not 0.02.
				if ( _lastLimitTime >= 1.0f )
				{
					_lastLimitTime = 0f;
					Global._limitTime.Value--;
				}
			}
			else if ( Global._limitTime.Value == 0
					&& ManagerBlock.instanse.CheckState()
					&& BlockBomb._liveCount == 0)
			{
				Global._moveCount.Value = 0;
			}
		}
	}

	/// <summary>
	/// Set by CreateVegetableBasket on vegetable bonus stages; otherwise it is never assigned here.
	/// </summary>
	public VegetableBasket vegetableBasket { get; set; }



	/// <summary>
	/// Fills _listFlower for the stage type. Event and bingo stages list all flowers but hide them.
	/// Event stages may also add the collect-score star. Normal stages show three or four flowers
	/// spread along the gauge from x -253 to -72 by each star's share of the top score.
	/// </summary>
	private void InitFlower()
	{
		Vector3 initPos = new Vector3( -253f, 58f, 0f );
		Vector3 finishPos = new Vector3( -72f, 58f, 0f );

		_listFlower.Clear();

		if ( ManagerWorld._selectStageEventStage > 0 )
		{
			for (int i = 0; i < _flowers.Length; i++)
			{    
				_listFlower.Add(_flowers[i]);
				_listFlower[i].transform.parent.gameObject.SetActiveRecursively(false);
			}

			if (
				MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECT_SCORE &&
				MonoSingleton<ManagerData>.Instance.IsMainEvent()
				)
			{

				// Scans the event progress list for this stage and event index. A missionProg1 of
				// 1 marks the collect-score mission as already done.
				for (int i = 0; i < MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent.Count; i++)
				{
					if (
						MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._index == ManagerWorld._selectStage &&
						MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._indexEx == ManagerWorld._selectStageEventStage &&
						MonoSingleton<ManagerData>.Instance._myProfile._stageListEvent[i]._missionProg1 == 1
						)
					{
						hasCollectScore = true;
					}
				}

				if (!hasCollectScore)
				{
					collectScoreTexture = NGUITools.AddChild(_downUIRootNormal.gameObject, _collectScoreStar).GetComponent<UITexture>();
					// Resource path built from the stamp index plus one: index 0 loads
					// "Event/Event1/1_CollectScore". The star is placed at (-62, 65), just past
					// the last flower, at 0.65 scale.
					string loadString = (WindowStamp._stampIndex + 1).ToString();

					collectScoreTexture.mainTexture = Resources.Load<Texture>("Event/Event" + loadString + "/" + loadString + "_CollectScore");
					collectScoreTexture.MakePixelPerfect();
					collectScoreTexture.gameObject.transform.localScale = Vector3.one * 0.65f;
					collectScoreTexture.gameObject.transform.localPosition = finishPos + new Vector3(10, 7, 0);
				}
			}

		}
		else if (ManagerWorld._selectBingoChapter > 0)
		{
			for (int i = 0; i < _flowers.Length; i++)
			{
				_listFlower.Add(_flowers[i]);
				_listFlower[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			_listFlower.Add(_flowers[0]);
			_listFlower.Add(_flowers[1]);
			_listFlower.Add(_flowers[2]);

			if ( Global._starUpFlowerMode )
			{
				_listFlower.Add(_flowers[4]);
				_flowers[3].gameObject.SetActive(false);
			}
			else if(Global._starFlowerMode)
			{
				_listFlower.Add(_flowers[3]);
				_flowers[4].gameObject.SetActive(false);
			}
			else
			{
				_flowers[3].gameObject.SetActive(false);
				_flowers[4].gameObject.SetActive(false);
			}

			// Four flowers place the first three by their share of the four-star score. Otherwise
			// the share of the three-star score is used: with 1000 and 3000 the first flower sits
			// a third of the way along, at about x -192.7. The last flower always sits at the end
			// of the gauge.
			if ( _listFlower.Count == 4 )
			{
				_listFlower[0].transform.parent.localPosition = Vector3.Lerp(initPos, finishPos, (float)ManagerBlock.instanse._data.scoreStar1/ (float)ManagerBlock.instanse._data.GetScoreStar4());
				_listFlower[1].transform.parent.localPosition = Vector3.Lerp(initPos, finishPos, (float)ManagerBlock.instanse._data.scoreStar2/ (float)ManagerBlock.instanse._data.GetScoreStar4());
				_listFlower[2].transform.parent.localPosition = Vector3.Lerp(initPos, finishPos, (float)ManagerBlock.instanse._data.scoreStar3/ (float)ManagerBlock.instanse._data.GetScoreStar4());
				_listFlower[3].transform.parent.localPosition = finishPos;

				_listFlower[0].state.SetAnimation(0, "01_001", true);
				_listFlower[1].state.SetAnimation(0, "02_001", true);
				_listFlower[2].state.SetAnimation(0, "03_001", true);
				_listFlower[3].state.SetAnimation(0, "04_001", true);
			}
			else
			{
				_listFlower[0].transform.parent.localPosition = Vector3.Lerp(initPos, finishPos, (float)ManagerBlock.instanse._data.scoreStar1 / (float)ManagerBlock.instanse._data.scoreStar3);
				_listFlower[1].transform.parent.localPosition = Vector3.Lerp(initPos, finishPos, (float)ManagerBlock.instanse._data.scoreStar2 / (float)ManagerBlock.instanse._data.scoreStar3);
				_listFlower[2].transform.parent.localPosition = finishPos;

				_listFlower[0].state.SetAnimation(0, "01_001", true);
				_listFlower[1].state.SetAnimation(0, "02_001", true);
				_listFlower[2].state.SetAnimation(0, "03_001", true);
			}
		}
	}

	/// <summary>
	/// Sets the HUD up for a new round. It clears the star flags and shows the roots for the mode,
	/// then shows the environment and restores and moves the plants. It runs InitFlower, sets up
	/// the board anchor, background and item buttons, and finally shows the flag-event icon. Update
	/// depends on _listFlower, which InitFlower fills here.
	/// </summary>
	public void GameStart()
	{
		for (int i = 0; i < getStar.Length; i++)
			getStar[i] = false;
		
		_upUIroot.SetActiveRecursively(true);

		if (ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE))
		{
			_downUIroot.SetActiveRecursively(true);
			_downUIRootNormal.gameObject.SetActive(false);
			if (ManagerTool.instanse == null)
			{
				// The battle item bar shows once the profile holds at least four battle stage
				// records, the same threshold SetBattleGameItem uses for the resurrection button.
				// In the tool, the stage's battleModeOn flag decides instead.
				if ( MonoSingleton<ManagerData>.Instance._battleStageData.Count >= 4 )
					_downUIRootBattle.gameObject.SetActive(true);
				else
					_downUIRootBattle.gameObject.SetActive(false);
			}
			else 
			{
				if ( ManagerBlock.instanse._data.battleModeOn )
					_downUIRootBattle.gameObject.SetActive(true);
				else
					_downUIRootBattle.gameObject.SetActive(false);
			}

			vegetableUpUIRoot.SetActive(false);
		}
		else if( ManagerBlock.IsSetClearType( GameClearType.VEGETABLE_BONUS_MODE ) )
		{
			_downUIroot.SetActiveRecursively( false );
			_downUIRootNormal.gameObject.SetActive( false );
			for (int i = 0; i < _flowers.Length; i++)
			{
				_flowers[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
			_textCherry.gameObject.SetActive(false);
			_textScore.gameObject.SetActive(false);
			_gaugeScore.gameObject.SetActive(false);
		}
		else
		{
			_downUIroot.SetActiveRecursively(true);
			_downUIRootNormal.gameObject.SetActive(true);
			_downUIRootBattle.gameObject.SetActive(false);
			vegetableUpUIRoot.SetActive(false);
		}

		_centerUIroot.SetActiveRecursively(true);

		if ( ManagerBlock.instanse._data.extBlockWCount == 0 )
		{
			ShowMainEnvironment();
		}
		else
		{
			// Integer division: an extBlockWCount of 10 gives 10 / 9 + 1 = 2.
			int extendCount = ( ManagerBlock.instanse._data.extBlockWCount / 9 ) + 1;
			ShowMainEnvironment( extendCount );
		}

		// Restore the recorded plant positions before any mode offset below is added.
		for(int i =0 ; i<_downPlants.Length; i++)
		{
			_downPlants[i].cachedTransform.localPosition = _downPlantPos[i];
		}

		if( ManagerBlock._clearType == GameClearType.BATTLE_MODE )
		{
			for (int i = 0; i < _flowers.Length; i++)
			{
				_flowers[i].transform.parent.gameObject.SetActiveRecursively(false);
			}

			for ( int i = 0; i < _downPlants.Length; i++ )
			{
				_downPlants[i].cachedTransform.localPosition = _downPlantPos[i] + Vector3.down * 80f;
			}

			_textCherry.gameObject.SetActive(false);
			_textScore.gameObject.SetActive(false);
			_gaugeScore.gameObject.SetActive(false);
			_downUIroot.transform.localPosition = Vector3.down * 8f;
			// The label always starts at "stage 1/N", where N is the number of battle stages in
			// the stage data.
			_textStage.text = "stage 1/" + ManagerBlock.instanse._data.battleStage.Count;
			vegetableUpUIRoot.SetActive(false);
			// On tower 0's first three battle stages outside the tool, the centre battle UI is
			// hidden until the profile has a third battle record with a non-zero pcnt.
			if (ManagerTool.instanse == null && WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex < 3)
			{
				if ( MonoSingleton<ManagerData>.Instance._battleStageData.Count < 3 )
				{
					_upUIroot_battleCenter.SetActive(false);
				}
				else if ( MonoSingleton<ManagerData>.Instance._battleStageData[2].pcnt == 0 )
				{
					_upUIroot_battleCenter.SetActive(false);
				}
			}
		}
		else
		{
			_upUIroot_battle.SetActive(false);
			_upUIroot_battleCenter.SetActive(false);
		}

		InitFlower();	

		_tempStarCount = 0;

		// Scale and scale speed given to every bottom plant further down: 3 by default, 6 for
		// battle, vegetable and cherry modes, and for a reduced board whose clear type includes
		// the cherry bonus.
		float scale = 3;

		if( ManagerBlock._clearType == GameClearType.BATTLE_MODE )
		{
			for (int i = 0; i < _upPlants.Length; i++)
			{
				_upPlants[i].SetActive(false);
			}

			UIAnchor anchor = ManagerBlock.instanse._anchorBlock.GetComponent<UIAnchor>();
			anchor.transform.localPosition = new Vector3( 0f, -90f, 0f ) ;

			_normalUI.SetActiveRecursively( false );

			scale = 6;
		}
		// 야채 스테이지라면
		else if ( ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE )
		{
			foreach ( var downPlant in _downPlants )
			{
				downPlant.transform.localPosition += Vector3.down * 90f;
			}

			UIAnchor anchor = ManagerBlock.instanse._anchorBlock.GetComponent<UIAnchor>();
			anchor.transform.localPosition = new Vector3( 0f, -153f, 0f ) ;

			_normalUI.SetActiveRecursively( false );

			scale = 6;
		}
		else if (ManagerGame.bonusStageType == ManagerGame.BonusStageType.CHERRY)
		{
			for (int i = 0; i < _upPlants.Length; i++)
			{
				_upPlants[i].SetActive(true);
			}
			scale = 6;
		}
		else if (ManagerBlock.instanse._data.reduceMode)
		{
			// A reduced board is enlarged to 1.1 and moved. AllRemove restores the anchor's scale
			// and position.
			UIAnchor anchor = ManagerBlock.instanse._anchorBlock.GetComponent<UIAnchor>();

			anchor.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			anchor.transform.localPosition = new Vector3(42.15f, -30f, 0f);

			for (int i = 0; i < _upPlants.Length; i++)
			{
				_upPlants[i].SetActive(true);
			}

			if( ManagerBlock.IsSetClearType( GameClearType.CHERRY_BONUS_MODE ) )
				scale = 6;
		}
		else
		{
			for (int i = 0; i < _upPlants.Length; i++)
			{
				_upPlants[i].SetActive(true);
			}
		}
		
		// 보너스 스테이지에서는 스카이 배경을 비활성화, 체리 배경 활성화
		if ( ManagerGame.bonusStageType != ManagerGame.BonusStageType.NONE )
		{
			_skyBg.gameObject.SetActive( false );
			_cherryBg.gameObject.SetActive( true );

			if ( ManagerGame.bonusStageType == ManagerGame.BonusStageType.CHERRY )
			{
				_cherryBg.mainTexture = Resources.Load( BONUS_MODE_BG_PATH + CHERRY_BONUS_MODE_BG_TEXTURE_NAME ) as Texture;
			}
			else if ( ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE )
			{
				_cherryBg.mainTexture = Resources.Load( BONUS_MODE_BG_PATH + VEGETABLE_BONUS_MODE_BG_TEXTURE_NAME ) as Texture;
			}

			for (int i = 0; i < _clouds.Length; ++i)
			{
				_clouds[i].SetActive(false);
			}
		}
		else
		{
			_cherryBg.gameObject.SetActive( false );
		}

		for (int i = 0; i < _downPlants.Length; i++)
		{
			_downPlants[i]._scale = scale;
			_downPlants[i]._scaleSpeed = scale;
		}

		// Outside the tool the unused score-plus sprite is destroyed; in the tool it is only
		// hidden. Unity defers Destroy to the end of the frame, so the SetActive call below still
		// works on it.
		if ( ManagerTool.instanse == null && 
			ManagerBlock.instanse._useScorePlusItem == false &&
			ManagerBlock.instanse._useUpgradeScorePlusItem == false )
		{

			Destroy( _spriteScorePlusItem.gameObject );
		}

		if( ManagerBlock.instanse._useScorePlusItem == false && ManagerBlock.instanse._useUpgradeScorePlusItem == false )
		{
			_spriteScorePlusItem.gameObject.SetActive( false );
		}

		// In the tool, battle stages reuse the battle template itself as the resurrection button.
		// Other stages get three copies of the item template, placed 92, 184 and 276 units left of
		// it, with types cast from 2, 3 and 4.
		if ( ManagerTool.instanse != null )
		{
			if ( ManagerBlock.instanse._data.battleModeOn )
			{
				_battleGameItem._type = TypeGameItem.BATTLE_RESURRECTION;
				_battleGameItem.Reflesh();
				_listGameItem.Add(_battleGameItem);
			}
			else
			{
				for ( int i = 0; i < IN_GAME_ITEM_COUNT; i++ )
				{
					GameItem temp = NGUITools.AddChild(_gameItem._transform.parent.gameObject, _gameItem.gameObject).GetComponent<GameItem>();
					temp._transform.localPosition = _gameItem._transform.localPosition + Vector3.left * IN_GAME_ITEM_PADDING * (i + 1);
					temp._type = (TypeGameItem)(1 + (1 + i));

					if (i == 0 && ManagerWorld._selectStage < HAMMER_ITEM_OPEN_STAGE && ManagerTool.instanse == null)
					{
						temp._type = TypeGameItem.eLock;
					}

					if (i == 1 || i == 2)
					{

						if (ManagerTool.instanse == null)
						{

							temp._type = TypeGameItem.eLock;
						}
					}

					temp.Reflesh();
					_listGameItem.Add(temp);
				}	
			}
		}

		// The boss environment is turned off here because ShowMainEnvironment's vegetable branch
		// leaves it as it was.
		if ( ManagerGame.bonusStageType == ManagerGame.BonusStageType.VEGETABLE )
		{
			SetVegetableStageUI();
			_mainEnvironmentBoss.SetActive(false);
		}
		else
		{
			vegetableUpUIRoot.SetActive(false);
		}

		// The templates are hidden once every copy has been made from them.
		_gameItem.gameObject.SetActive(false);
		_battleGameItem.gameObject.SetActive(false);

		ShowFlagIcon();
	}

	/// <summary>
	/// Shows the flag-event icon only outside the tool, while the flag event runs, this stage is
	/// still uncleared and the flag limit has not been reached. HideFlagIcon, called when the third
	/// star blooms, checks the same conditions.
	/// </summary>
	private void ShowFlagIcon()
	{
		if ( ManagerTool.instanse != null )
			return;

		if ( MonoSingleton<ManagerData>.Instance.IsFlagEvent() &&
			MonoSingleton<FlagEventManager>.Instance.IsNotClearStage( ManagerWorld._selectStage ) &&
			!MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount() )
		{
			MonoSingleton<FlagEventManager>.Instance.ShowFlagIcon();
		}
	}

	private void HideFlagIcon()
	{
		if ( ManagerTool.instanse != null )
			return;

		if ( MonoSingleton<ManagerData>.Instance.IsFlagEvent() &&
			!MonoSingleton<FlagEventManager>.Instance.IsCompleteMaxFlagCount() &&
			MonoSingleton<FlagEventManager>.Instance.IsNotClearStage( ManagerWorld._selectStage ) )
		{
			MonoSingleton<FlagEventManager>.Instance.HideFlagIcon();
		}
	}

	/// <summary>
	/// Hides all three UI roots and every environment. It also returns the board anchor to unit
	/// scale at the origin, undoing the moves made in GameStart.
	/// </summary>
	public void AllRemove()
	{
		_upUIroot.SetActiveRecursively(false);
		_downUIroot.SetActiveRecursively(false);
		_centerUIroot.SetActiveRecursively(false);
		HideMainEnvironment();

		UIAnchor anchor = ManagerBlock.instanse._anchorBlock.GetComponent<UIAnchor>();
		anchor.transform.localScale = Vector3.one;
		anchor.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Scales the base score by Global._comboCount: 0 gives x1, 1 gives x1, 2 gives x1.5, 3 gives
	/// x2, 4 gives x2.5, and 5 or more gives x4. The score-plus items raise only the displayed
	/// number, by a truncated 10% or 20%. AddTotalScore receives the unboosted value.
	/// </summary>
	public void CreateComboLabel(Vector3 vec, int score, Vector3 color)
	{
		float tempScore = 0f;

		if( StageTutorial.instanse != null )
		{
			return;
		}

		if ( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE ) )
		{
			return;
		}

		if (Global._comboCount == 0)
		{
			tempScore = score;
		}
		else if (Global._comboCount == 1)
		{
			tempScore = score * Global._comboCount;
		}
		else if (Global._comboCount == 2)
		{
			tempScore = score * 1.5f;
		}
		else if (Global._comboCount == 3)
		{
			tempScore = score * 2.0f;
		}
		else if (Global._comboCount == 4)
		{
			tempScore = score * 2.5f;
		}
		else if (Global._comboCount >= 5)
		{
			tempScore = score * 4.0f;
		}

		float viewScore = tempScore;

		if ( ManagerBlock.instanse._useScorePlusItem )
		{
			// Only the bonus is truncated, so a fraction can remain: 45 points at combo 2 gives
			// 67.5, plus (int)6.75 = 6, and the label shows 73.5.
			viewScore += ( int )( viewScore * 0.1f );
		}
		else if( ManagerBlock.instanse._useUpgradeScorePlusItem )
		{
			viewScore += ( int ) ( viewScore * 0.2f );
		}

		// A zero base score creates no label and adds nothing.
		if (score != 0)
		{
			UILabel temp = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, _objBlockScore.gameObject).GetComponent<UILabel>();
			temp.transform.localPosition = vec;
			temp.text = viewScore.ToString();
			ManagerBlock.instanse.AddTotalScore( tempScore );
		}
	}

	/// <summary>
	/// Same multiplier table as CreateComboLabel, but driven by the comboCount argument instead of
	/// Global._comboCount. Counts of 1 or less use x1.
	/// </summary>
	public void CreateScoreLabel(Vector3 vec, int score, Vector3 color, int comboCount = 1)
	{

		if( StageTutorial.instanse != null )
		{
			return;
		}

		if ( ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE ) )
		{
			return;
		}
		
		float t = 1f;

		if( comboCount == 2 )
		{
			t = 1.5f;
		}
		else if( comboCount == 3 )
		{
			t = 2f;
		}
		else if( comboCount == 4 )
		{
			t = 2.5f;
		}
		else if( comboCount >= 5 )
		{
			t = 4f;
		}

		float tScore = score * t;

		float viewScore = tScore;
		if ( ManagerBlock.instanse._useScorePlusItem )
		{
			viewScore += ( int )( viewScore * 0.1f );
		}
		else if( ManagerBlock.instanse._useUpgradeScorePlusItem )
		{
			viewScore += ( int ) ( viewScore * 0.2f );
		}

		if (tScore != 0f)
		{
			UILabel temp = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, _objBlockScore.gameObject).GetComponent<UILabel>();
			temp.transform.localPosition = vec;
			temp.text = viewScore.ToString();
			ManagerBlock.instanse.AddTotalScore( tScore );
		}
	}	

	/// <summary>
	/// The A environment is always shown. Battle shows the boss set and the vegetable mode shows
	/// its own set. The vegetable branch leaves B and the boss set untouched, so GameStart hides
	/// the boss set itself.
	/// </summary>
	public void ShowMainEnvironment(int index = 0)
	{
		_mainEnvironmentA.SetActive(true);

		if ( ManagerBlock.IsSetClearType( GameClearType.BATTLE_MODE) )
		{
			_mainEnvironmentB.SetActive(false);
			_mainEnvironmentBoss.SetActive(true);
			mainEnvironmentVegetable.SetActive(false);
		}
		else if( ManagerBlock.IsSetClearType( GameClearType.VEGETABLE_BONUS_MODE ) )
		{
			mainEnvironmentVegetable.SetActive(true);
		}
		else
		{
			_mainEnvironmentB.SetActive(true);
			_mainEnvironmentBoss.SetActive(false);
			mainEnvironmentVegetable.SetActive(false);
		}
	}

	public void HideMainEnvironment()
	{
		_mainEnvironmentA.SetActive(false);
		_mainEnvironmentB.SetActive(false);
		_mainEnvironmentBoss.SetActive(false);
		mainEnvironmentVegetable.SetActive(false);
	}

	/// <summary>
	/// Half alpha together with the disabled button marks the dragon as unusable.
	/// EnableDraongGaugeUI restores full alpha and the button.
	/// </summary>
	public void DisableDragnGuageUI()
	{
		_btnUseDragon.enabled = false;
		_iconThunderbolt.alpha = 0.5f;
		_textThunderbolt.alpha = 0.5f;
		_iconThunderboltDragon.alpha = 0.5f;
		_imgGaugeBG.alpha = 0.5f;
		_imgGauge.alpha = 0.5f;
	}

	public void EnableDraongGaugeUI()
	{
		_btnUseDragon.enabled = true;
		_iconThunderbolt.alpha = 1f;
		_textThunderbolt.alpha = 1f;
		_iconThunderboltDragon.alpha = 1f;
		_imgGaugeBG.alpha = 1f;
		_imgGauge.alpha = 1f;
	}

	/// <summary>
	/// Story stages and chapter bonus stages get the four-slot item bar. Anything else, including
	/// battle stages, gets the battle buttons.
	/// </summary>
	private void SetGameItem()
	{
		// 스토리 or 챕터 보너스 스테이지일 경우
		if ( ManagerWorld._selectStage > 0 || ManagerWorld._selectBingoChapter > 0 )
		{
			SetNormalGameItem();
		}
		else
		{
			SetBattleGameItem();
		}
	}

	private const float IN_GAME_ITEM_PADDING = 92f;                     // 인 게임 아이템 간격
	private const float IN_GAME_ITEM_POSITION_X = 300f;                 // 인 게임 아이템 시작 버튼의 x 좌표
	private const float IN_GAME_ITEM_POSITION_Y = 51f;                  // 인 게임 아이템 버튼의 y 좌표
	private const int IN_GAME_ITEM_MAX_COUNT = 4;                       // 인 게임 아이템의 최대 갯수
	private const int IN_GAME_ITEM_COUNT = 3;                           // 노말 스테이지 등에서 쓸수 있는 아이템의 갯수.
	private const float IN_BATTLE_GAEM_ITEM_POSITION_X = 300f;			// 배틀 모드 아이템 시작 위치.
	private const float IN_BATTLE_GAME_ITEM_POSITION_Y = 60f;			// 배틀 모드 아이템 높이
	private const float IN_BATTLE_GAME_ITEM_PADDING = 105f;				// 배틀 모드 아이템 패딩.

		/// <summary>
	/// 배틀모드 아이템 생성
	/// </summary>
	private void SetBattleGameItem()
	{
		// The resurrection button needs four or more battle records. The rainbow button needs six
		// or more, plus one of these: tower 1 or higher, a non-zero pcnt on the sixth record, more
		// than six records, or the "blttutshow1_1" preference above 0. Buttons sit at x 300 and
		// 195, y 60.
		if (MonoSingleton<ManagerData>.Instance._battleStageData.Count >= 4)
		{
			GameItem temp = MakeBattleItem( TypeGameItem.BATTLE_RESURRECTION );
			temp.transform.localPosition = new Vector3( IN_BATTLE_GAEM_ITEM_POSITION_X, IN_BATTLE_GAME_ITEM_POSITION_Y );
			_listGameItem.Add( temp );
		}
		
		if ( MonoSingleton<ManagerData>.Instance._battleStageData.Count >= 6 )
		{
			if (WindowBattleStage._selectTower >= 1)
			{
				GameItem temp = MakeBattleItem( TypeGameItem.BATTLE_RAINBOW );
				temp.transform.localPosition = new Vector3( IN_BATTLE_GAEM_ITEM_POSITION_X, IN_BATTLE_GAME_ITEM_POSITION_Y ) + Vector3.left * IN_BATTLE_GAME_ITEM_PADDING * 1;
				_listGameItem.Add( temp );
			}
			else
			{
				int temp_n = PlayerPrefs.GetInt( "blttutshow1_1", 0 );
				if ( MonoSingleton<ManagerData>.Instance._battleStageData[5].pcnt > 0 || MonoSingleton<ManagerData>.Instance._battleStageData.Count > 6 || temp_n > 0 )
				{
					GameItem temp = MakeBattleItem( TypeGameItem.BATTLE_RAINBOW );
					temp.transform.localPosition = new Vector3( IN_BATTLE_GAEM_ITEM_POSITION_X, IN_BATTLE_GAME_ITEM_POSITION_Y ) + Vector3.left * IN_BATTLE_GAME_ITEM_PADDING * 1;
					_listGameItem.Add( temp );
				}
			}
		}
	}

	/// <summary>
	/// 게임 아이템 생성 유틸..
	/// </summary>
	/// <param name="inType"></param>
	/// <returns></returns>
	private GameItem MakeBattleItem( TypeGameItem inType )
	{
		// Copies the battle template under the battle item root. The caller sets the position.
		GameItem temp = NGUITools.AddChild( _downUIRootBattle.gameObject, _battleGameItem.gameObject).GetComponent<GameItem>();
		temp._type = inType;
		temp.Reflesh();
		return temp;
	}

	/// <summary>
	/// 야채 스테이지 UI 세팅..
	/// </summary>
	private void SetVegetableStageUI()
	{
		// The basket and targets are built before the roots switch, so they appear under
		// vegetableUpUIRoot once it is shown.
		CreateVegetableBasket();
		CreateVegetableStageTargetUI();

		_downUIroot.gameObject.SetActive( false );
		_upUIroot_battleCenter.gameObject.SetActive( false );
		_normalUI.gameObject.SetActive( false );
		vegetableUpUIRoot.SetActive(true);
	}

	/// <summary>
	/// 바구니 생성..
	/// </summary>
	private void CreateVegetableBasket()
	{
		// Loads the basket prefab from Resources, places it at its start position, and stores it
		// in vegetableBasket for other code to use.
		GameObject basketPrefab = Resources.Load( VEGETABLE_TARGET_PATH + VEGETABLE_BASKET_OBJECT_NAME ) as GameObject;
		VegetableBasket basket = NGUITools.AddChild( vegetableUpUIRoot, basketPrefab ).GetComponent<VegetableBasket>();
		basket.transform.localPosition = BASKET_INIT_POSITION;
		vegetableBasket = basket;
	}

	/// <summary>
	/// 야채 스테이지 레시피
	/// </summary>
	private void CreateVegetableStageTargetUI()
	{
		// The cast binds to i before the + 1, so the five targets take the enum values 1 to 5 in
		// order.
		for ( int i = 0; i < 5; i++ )
			vegetableTargetList.Add( MakeItem( (VegetableTarget.VegetableTargetType) i + 1 , VEGETABLE_TARGET_UI_POSITION + ( Vector3.right * vegetableSpace * i ) ) );
	}

	/// <summary>
	/// 야채 스테이지 아이템을 만들어줌..
	/// </summary>
	/// <param name="inType"></param>
	/// <returns></returns>
	private VegetableTarget MakeItem( VegetableTarget.VegetableTargetType inType, Vector3 inPosition )
	{
		// The prefab is loaded again for each target. The scale is reset to one after AddChild.
		GameObject prefab = Resources.Load( VEGETABLE_TARGET_PATH + VEGETABLE_TARGET_OBJECT_NAME ) as GameObject;
		VegetableTarget item = NGUITools.AddChild( vegetableUpUIRoot, prefab ).GetComponent<VegetableTarget>();
		item.SetTargetType(inType);
		item.transform.localPosition = inPosition;
		item.transform.localScale = Vector3.one;
		return item;
	}

	/// <summary>
	/// 타겟 찾아서 해당 타겟의 위치 리턴
	/// </summary>
	/// <param name="inType"></param>
	/// <returns></returns>
	public Vector3 GetTargetVegetablePosition( VegetableTarget.VegetableTargetType inType )
	{
		// Returns the world position of the first target of that type, or Vector3.one when none
		// matches.
		for ( int i = 0; i < vegetableTargetList.Count; i++ )
		{
			if ( vegetableTargetList[i].targetType == inType )
			{
				return vegetableTargetList[i].transform.position;
			}
		}
		return Vector3.one;
	}

	/// <summary>
	/// 블럭 타입을 입력 받아서, 야채 스테이지 타겟 타입을 리턴해줌..
	/// </summary>
	/// <param name="inType"></param>
	/// <returns></returns>
	public VegetableTarget.VegetableTargetType GetTargetTypeByBlockType( BlockType inType )
	{
		// Maps each of five animal block types to its vegetable target type. Any other block type
		// gives NONE.
		if ( inType == BlockType.blockRabbit )
			return VegetableTarget.VegetableTargetType.ACORN;
		else if ( inType == BlockType.blockBear )
			return VegetableTarget.VegetableTargetType.CARROT;
		else if ( inType == BlockType.blockKangaroo )
			return VegetableTarget.VegetableTargetType.RADISH;
		else if ( inType == BlockType.blockTiger )
			return VegetableTarget.VegetableTargetType.MUSHROOM;
		else if ( inType == BlockType.blockWolf )
			return VegetableTarget.VegetableTargetType.CHERRY;

		return VegetableTarget.VegetableTargetType.NONE;
	}
}
