/*
 * Runs one piece of a match-three board as a Unity component drawn with NGUI sprites. The Type and
 * Item setters pick sprite names, create or remove child labels and overlays, and bump shared
 * Global and ManagerBlock counters. The State setter does most of the work: a request to PANG runs
 * the type- and item-specific outcome, such as spawned BlockBomb objects, fly-to-UI effects, score
 * and conversion into another block. The other states set up falling or swapping. UpdateBlock must
 * be called every frame by its owner; it animates each state, drops the block through
 * BlockBackData cells via RefleshTargetPos, and removes it with PangDestroyData and then
 * PangDestroyObject. BlockDrag and OnPress turn player swipes into SWITCH or SWITCH_FALE pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// One instance per board piece; its grid position lives in _indexX/_indexY and must match the
/// BlockBackData cell whose _objBlock points back at it.
/// </summary>
public class Block : MonoBehaviour
{
	/// <summary>
	/// Set by the Type setter in vegetable bonus mode; a nonzero value makes the pang path spawn a
	/// FlyTargetVegetable of this kind.
	/// </summary>
	public VegetableTarget.VegetableTargetType vegetableTargetType;
	public bool _firstPang;
	public int bombType;

	/// <summary>
	/// Cached in Awake; the property setters and UpdateBlock read it, so Awake must have run before
	/// any of them.
	/// </summary>
	[NonSerialized]
	public Transform _transform;

	public Slime _backSlime;

	/// <summary>
	/// When this is non-null at pang time, a FlyCherry is launched toward the cherry counter and
	/// the sprite is destroyed.
	/// </summary>
	[NonSerialized]
	public UISprite _spriteCherry;

	/// <summary>
	/// Main visual; nearly every setter rewrites its spriteName, so it must be assigned in the
	/// prefab before Type or Item is set.
	/// </summary>
	public UISprite _spriteBody;

	/// <summary>
	/// Second copy of the body used while the block enters through a portal or skips a gap; it gets
	/// a negative blockRatio and is destroyed once the block lands or its ratio reaches 0.
	/// </summary>
	public UISprite _spriteBodyDummy;

	/// <summary>
	/// Only its depth is touched here, when a jump lands.
	/// </summary>
	[NonSerialized]
	public UILabel _textPlusCount;

	/// <summary>
	/// Count label built lazily by setters for count-based items (time bombs, seeds, locks, crack
	/// makers, magma) and destroyed when the block pangs.
	/// </summary>
	[NonSerialized]
	public UILabel _labelCount;

	/// <summary>
	/// Backing field of Type; code that reads _type directly skips nothing, but writing it directly
	/// would bypass the setter's sprite and counter updates.
	/// </summary>
	public BlockType _type;

	/// <summary>
	/// Secondary sprite: crack-maker box label, seed plant label or the vine-flower count sprite;
	/// destroyLabel and the pang paths remove it.
	/// </summary>
	public UISprite _boxLabel;

	/// <summary>
	/// Flame overlay that alternates between two frames; made for bombs, for time and apple bombs
	/// at a count of 3 or less, and destroyed once Item is none of those four.
	/// </summary>
	public UISprite _BombEffect;

	/// <summary>
	/// Pending type that SwapType applies; a zero value means nothing is pending.
	/// </summary>
	[NonSerialized]
	public BlockType _tempType;

	/// <summary>
	/// Hits left on a plant pot; each pang lowers it and it is part of the pot sprite name, e.g.
	/// limit 3 with 2 left gives "plantpot3_2".
	/// </summary>
	[NonSerialized]
	public int _pangCount;

	/// <summary>
	/// Multi-purpose counter: time-bomb turns, lock hits, crack-maker hits, seed countdown,
	/// vine-flower hits and the laboratory-animal stage all live here.
	/// </summary>
	public int _count;

	/// <summary>
	/// Value of an apple or clock block; it sets the sprite and how many fly objects a pang
	/// launches.
	/// </summary>
	public int _bonusCount;

	[NonSerialized]
	public bool _enableCreateItem;

	[NonSerialized]
	public bool _createItem;

	[NonSerialized]
	public static int _uniqueIndexCount = 1;

	[NonSerialized]
	public bool _matchBlock;

	/// <summary>
	/// Two-hit counter for HP and skill blocks, separate from _pangCount: the Type setter makes it
	/// 2, the first pang leaves 1 and swaps to the coloured sprite, the second finishes the block.
	/// </summary>
	private int pangCount;

	/// <summary>
	/// Becomes true as soon as a PANG request is processed.
	/// </summary>
	[NonSerialized]
	public bool _pang;

	/// <summary>
	/// When false, BlockDrag returns at once; vines and lock bomb/line items clear it.
	/// </summary>
	public bool _drag = true;

	private int _offsetX = 1;

	private int _offsetY = 1;

	/// <summary>
	/// When false, RefleshTargetPos never moves this block down.
	/// </summary>
	public bool _move = true;

	/// <summary>
	/// When true, the PANG branch of UpdateBlock never fades or removes the block.
	/// </summary>
	public bool _skipDestroy;

	public bool _startPot;

	/// <summary>
	/// Once true, every later write to State is ignored; the second stage of a bomb sets it right
	/// after its final PANG.
	/// </summary>
	private bool _skipChangeState;

	/// <summary>
	/// Tag handed to spawned BlockBomb objects and side effects; pots set it to -3, HP and skill
	/// blocks lower it by one, and armed bombs raise it by one before detonating.
	/// </summary>
	public int _pangUniqueIndex = -2;

	/// <summary>
	/// Extra factor in every idle scale formula; pang animations shrink or grow it.
	/// </summary>
	private float _spriteScale = 1f;

	/// <summary>
	/// Marks a pang caused by a bomb or an exit cell; with _takeGameItem it selects the score-label
	/// path at the end of PANG.
	/// </summary>
	[NonSerialized]
	public bool _takeEffectBomb;

	[NonSerialized]
	public bool _takeGameItem;

	/// <summary>
	/// When true, the PANG path skips BlockPangSideEffect for this block.
	/// </summary>
	[NonSerialized]
	public bool _skipSideEffect;

	/// <summary>
	/// When true, the PANG path skips the back-cell effect and the net-plant check.
	/// </summary>
	[NonSerialized]
	public bool _skipBackEffect;

	/// <summary>
	/// Number of stages of a plant pot; it appears in the sprite name and picks the apple or key
	/// bonus (2 gives 3, 3 gives 5, else 1).
	/// </summary>
	[NonSerialized]
	public int _limitPangCount = 1;

	/// <summary>
	/// Counts down in UpdateBlock; when it crosses zero with a normal item, the base sprite is
	/// restored and the timer parks at -1.
	/// </summary>
	[NonSerialized]
	public float _closeEyeTimer = -1f;

	/// <summary>
	/// If nonzero, the pang fade also slides the block from _stageBeforePos toward this point.
	/// </summary>
	[NonSerialized]
	public Vector3 _pangGatherEffect = Vector3.zero;

	/// <summary>
	/// If nonzero, BlockDrag refuses swipes in any other direction.
	/// </summary>
	[NonSerialized]
	public Vector3 _allowedDir = Vector3.zero;

	/// <summary>
	/// Suffix of the event sprite name; the value 1 also plays a different sound on pang.
	/// </summary>
	public int eventBlockType;

	/// <summary>
	/// Bit position in Global._eventItem; each index is credited only once.
	/// </summary>
	[NonSerialized]
	public int eventIndex;

	/// <summary>
	/// Entry added to treasureItemGetList on pang; with type 4 it is also part of the fly sprite
	/// name.
	/// </summary>
	public int treasureIndex;

	/// <summary>
	/// Bit set in ManagerBlock.treasureGetList when opened.
	/// </summary>
	public int treasurePosIndex;

	/// <summary>
	/// 1 to 3 pick a named sprite with a count label; 4 picks a stamp-specific sprite with no
	/// label.
	/// </summary>
	public int treasureType;

	public int treasureCount;

	/// <summary>
	/// Ice overlay made when iceCount becomes 4 and removed when it drops below 2.
	/// </summary>
	[NonSerialized]
	public UISprite _freezeDynamite;

	private int IceCount;

	/// <summary>
	/// While true, CoWarring flickers the body; UpdateBlock clears it when the block moves away
	/// from the lava.
	/// </summary>
	private bool onLavaWarring;

	/// <summary>
	/// The first DecCount or IncCount call after creation only clears this, so a new block skips
	/// one countdown.
	/// </summary>
	public bool _newCreate = true;

	/// <summary>
	/// Picks the ice-apple sprites for an apple pot and turns it into an ice apple when grown.
	/// </summary>
	public bool _iceApplePlantPot;

	/// <summary>
	/// Passed to the crack-maker bomb when this block's count runs out.
	/// </summary>
	public int _crackTypeCount;

	/// <summary>
	/// CRACK or APPLE; picks the crack-maker label sprite, and only CRACK changes the crack-maker
	/// counters.
	/// </summary>
	public BoxType _boxType;

	/// <summary>
	/// Position captured whenever State really changes; swap, swap-fail and gather animations lerp
	/// from it.
	/// </summary>
	[NonSerialized]
	public Vector3 _stageBeforePos = Vector3.zero;

	public BlockState _state = BlockState.MOVE;

	public SeedType seedType;

	public int seedCount;

	/// <summary>
	/// Background sprite for lock blocks, made once; the Item setter destroys it for any non-lock
	/// item.
	/// </summary>
	private UISprite rockBlockBgSprite;

	/// <summary>
	/// While true, UpdateBlock plays a damped squash; ShakeLockBlock starts it.
	/// </summary>
	private bool rockBlockSquash;

	/// <summary>
	/// While true, UpdateBlock plays the colour-change pulse of a lock-change block.
	/// </summary>
	private bool changeRockBlockType;

	/// <summary>
	/// Shared timer for both lock animations; each start resets it to 0.
	/// </summary>
	private float rockEventTimer;

	/// <summary>
	/// Decides whether a pang removes a vine (true) or only shakes it (false).
	/// </summary>
	public bool checkVineCanPang;

	/// <summary>
	/// Connectors join only neighbours with the same vineType.
	/// </summary>
	public int vineType;

	private UISprite vineConnectUpSprite;

	private UISprite vineConnectRightSprite;

	public UISprite spritePlantPlace;

	/// <summary>
	/// Guard so ShakeVineBlock starts at most one noise coroutine at a time.
	/// </summary>
	private bool vineBlockShakeAnimation;

	/// <summary>
	/// Passed to FlyAnimal as the amount it collects.
	/// </summary>
	[NonSerialized]
	public int _collect = 1;

	/// <summary>
	/// Local position the block moves or swaps toward; RefleshTargetPos and the switch states set
	/// it.
	/// </summary>
	[NonSerialized]
	public Vector3 _targetPos = Vector3.zero;

	private bool _skipPang;

	public BlockItem _item;

	[NonSerialized]
	public float _pangRemoveDelay = 0.15f;

	/// <summary>
	/// Time since the last real state change; most animations key off it.
	/// </summary>
	public float _stateTimer;

	/// <summary>
	/// Runs the idle pulse of line items.
	/// </summary>
	private float _effectTimer;

	/// <summary>
	/// Two bee effect objects created when Type becomes blockBee; the second gets a 1-second
	/// interval.
	/// </summary>
	private GameObject[] _effectBee = new GameObject[2];

	/// <summary>
	/// BlockBomb owned by this block; it is replaced at a bomb's second stage and destroyed in
	/// PangDestroyObject.
	/// </summary>
	private BlockBomb _tempBomb;

	public int _indexY;

	public int _indexX;

	/// <summary>
	/// Live blocks; Start adds each block, PangDestroyData moves it to _listBlockTemp and
	/// PangDestroyObject drops it. Neither list is created here, so both must exist before any
	/// block starts or pangs.
	/// </summary>
	public static List<Block> _listBlock;

	public static List<Block> _listBlockTemp;

	/// <summary>
	/// Each block in WAIT adds one per UpdateBlock; this class never resets it.
	/// </summary>
	public static int _waitCount;

	/// <summary>
	/// Rises by 1 per second while falling and sinks by 2 per second in WAIT down to 0; a swipe
	/// sets 1000 and 999 on the swapped pair.
	/// </summary>
	[NonSerialized]
	public float _itemMakePriority;

	/// <summary>
	/// Swap partner; both blocks point at each other during SWITCH or SWITCH_FALE.
	/// </summary>
	[NonSerialized]
	public Block _switchBlock;

	/// <summary>
	/// Fall phase that grows up to Global.PI90; its sine scales fall speed and its ratio to PI90
	/// sets the stretch.
	/// </summary>
	[NonSerialized]
	public float _velocity;

	/// <summary>
	/// Scale factor dropped to 0.6 by DecCount and raised at 2 per second back to 1, giving a
	/// shrink on each tick.
	/// </summary>
	private float _timeBombDecTime = 1f;

	/// <summary>
	/// Delay before the pang fade; a negative value hides the body at once.
	/// </summary>
	public float _pangAlphaDelay;

	/// <summary>
	/// Colour picked for a twin rainbow's second blast.
	/// </summary>
	[NonSerialized]
	public BlockType _rainbowPangType;

	/// <summary>
	/// Bomb whose rainbowPangList contains this block; the block removes itself when it pangs.
	/// </summary>
	[NonSerialized]
	public BlockBomb _blockBombForRainbow;

	/// <summary>
	/// When set, a pang shows a score label even if no bomb or game item caused it.
	/// </summary>
	[NonSerialized]
	public bool _pangRainbow;

	private bool _flash;

	/// <summary>
	/// True once a bomb, switch bomb or twin rainbow is armed by its first pang; the second stage
	/// fires from UpdateBlock.
	/// </summary>
	private bool _bombSecond;

	private bool _bombThird;

	/// <summary>
	/// Number of armed bombs: raised when armed and lowered when the second stage fires.
	/// </summary>
	public static int _liveBombBlock;

	/// <summary>
	/// Seconds until an armed bomb's second stage; counted down every UpdateBlock.
	/// </summary>
	private float _bombSecondTimer;

	private float _bombThirdTimer;

	[NonSerialized]
	public bool _tempCheckW;

	[NonSerialized]
	public bool _tempCheckH;

	/// <summary>
	/// While true, WAIT plays a strong bounce for 1.5 seconds; DecCount sets it at ice level 4.
	/// </summary>
	[NonSerialized]
	public bool _squash;

	/// <summary>
	/// Starts a fade-out of the body in UpdateBlock; a special item, bee type or dummy sprite
	/// cancels it.
	/// </summary>
	[NonSerialized]
	public bool _changeBee;

	private float _alpha;

	private float _timer;

	/// <summary>
	/// While false, a running jump holds at 0.7 so the block stays in the air until JummpEnd.
	/// </summary>
	private bool _jumpEnd;

	/// <summary>
	/// Jump progress from 1 down to 0; 0 means no jump.
	/// </summary>
	public float _jumpTimer;

	/// <summary>
	/// Dark copy of the body drawn as a shadow during a jump; destroyed on landing.
	/// </summary>
	private UISprite _shadowBody;

	/// <summary>
	/// 1 when the last swipe found no swappable neighbour; on release OnPress then plays the
	/// turn-head animation.
	/// </summary>
	public int _actionCantMove;

	/// <summary>
	/// First and second portals this block passed through, plus a repeat counter, used to spot a
	/// block cycling between portals.
	/// </summary>
	private Potal _potal;

	private Potal _potal2;

	public int _potalCount;

	/// <summary>
	/// Guard so PangDestroyData runs its bookkeeping only once.
	/// </summary>
	private bool _dataDelete;

	public Vector3 _blockWay = Vector3.zero;

	/// <summary>
	/// Direction of the last swipe; the turn-head animation stretches the sprite along it.
	/// </summary>
	public Vector3 _turnHeadDir = Vector3.right;

	/// <summary>
	/// -1 when idle; otherwise turn-head progress from 0 to 1 at 3 per second, about a third of a
	/// second.
	/// </summary>
	public float _turnHeadTimer = -1f;

	/// <summary>
	/// Swipe movement summed across BlockDrag calls; OnPress clears it.
	/// </summary>
	public Vector2 _dragDelta = Vector2.zero;

	/// <summary>
	/// Ice level of a time bomb. The overlay exists only from the moment the level is set to
	/// exactly 4 until it drops below 2, e.g. 4 then 3 then 2 keeps it and 1 removes it.
	/// </summary>
	public int iceCount
	{
		get
		{
			return IceCount;
		}
		set
		{
			IceCount = value;
			if (IceCount == 4 && _freezeDynamite == null)
			{
				_freezeDynamite = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objTimeBombIce).GetComponent<UISprite>();
				_freezeDynamite.transform.position = _transform.position;
				// Position is set in world space first, then the overlay is parented to the body
				// so it follows the body's animations.
				_freezeDynamite.transform.parent = _spriteBody.transform;
				_freezeDynamite.depth = 6;
			}
			if (IceCount < 2 && _freezeDynamite != null)
			{
				UnityEngine.Object.Destroy(_freezeDynamite.gameObject);
				_freezeDynamite = null;
			}
			// The overlay sprite tracks the time-bomb size; other items keep whatever sprite the
			// prefab gave it.
			if (_freezeDynamite != null)
			{
				if (Item == BlockItem.eSmallTimeBomb)
				{
					_freezeDynamite.spriteName = "freeze_dynamite1_3";
				}
				else if (Item == BlockItem.eLargeTimeBomb)
				{
					_freezeDynamite.spriteName = "freeze_dynamite3_3";
				}
				_freezeDynamite.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// Writing updates the count label if one exists; the apple-pot path sets it before converting
	/// to an apple so the apple sprite matches.
	/// </summary>
	public int bonusCount
	{
		get
		{
			return _bonusCount;
		}
		set
		{
			_bonusCount = value;
			if (_labelCount != null)
			{
				_labelCount.text = value.ToString();
				_labelCount.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// When true, a PANG request is turned into MOVE; the pang path sets it after a block has
	/// panged, and armed bombs clear it to detonate again.
	/// </summary>
	public bool SkipPang
	{
		get
		{
			return _skipPang;
		}
		set
		{
			_skipPang = value;
		}
	}

	public BlockType TempType
	{
		get
		{
			return _tempType;
		}
		set
		{
			_tempType = value;
		}
	}

	/// <summary>
	/// Acts only on a real change. Each branch picks the sprite and often raises a Global counter;
	/// leaving a type does not lower its counter here, that happens in the pang path or
	/// PangDestroyObject.
	/// </summary>
	public BlockType Type
	{
		get
		{
			return _type;
		}
		set
		{
			if (_type != value)
			{
				_type = value;
				// Setting Item here runs the Item setter too, which rewrites the sprite; the
				// rainbow body name is set before it.
				if (value == BlockType.blockRainbow)
				{
					_spriteBody.spriteName = "blockRainbow01";
					Item = BlockItem.eNormal;
					destroyLabel();
				}
				else if (value == BlockType.blockMagma)
				{
					// A magma block always starts at count 3, shown by a label below the centre.
					_spriteBody.spriteName = value.ToString();
					_count = 3;
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(0f, -9f, 0f);
					_labelCount.MakePixelPerfect();
				}
				else if (value.ToString().Contains("Black"))
				{
					_spriteBody.spriteName = ManagerBlock.instanse.GetBlackTypeSpriteName(value, Item);
				}
				else if (value == BlockType.blockApple)
				{
					if (_labelCount != null)
					{
						UnityEngine.Object.Destroy(_labelCount);
						_labelCount = null;
					}
					if (_boxLabel == null)
					{
						UnityEngine.Object.Destroy(_boxLabel);
						_boxLabel = null;
					}
					if (_freezeDynamite != null)
					{
						UnityEngine.Object.Destroy(_freezeDynamite);
						_freezeDynamite = null;
					}
					// Only 1, 3, 5 and -3 have apple sprites; any other value is forced to 1, e.g.
					// bonus 4 becomes 1 with "apple_plus1".
					if (_bonusCount == 1)
					{
						_spriteBody.spriteName = "apple_plus1";
					}
					else if (_bonusCount == 3)
					{
						_spriteBody.spriteName = "apple_plus3";
					}
					else if (_bonusCount == 5)
					{
						_spriteBody.spriteName = "apple_plus5";
					}
					else if (_bonusCount == -3)
					{
						_spriteBody.spriteName = "apple_minus3";
					}
					else
					{
						_bonusCount = 1;
						_spriteBody.spriteName = "apple_plus1";
					}
				}
				else if (value == BlockType.blockClock)
				{
					if (_labelCount != null)
					{
						UnityEngine.Object.Destroy(_labelCount);
						_labelCount = null;
					}
					if (_freezeDynamite != null)
					{
						UnityEngine.Object.Destroy(_freezeDynamite);
						_freezeDynamite = null;
					}
					// Only 3, 5, 7 and 10 have clock sprites; any other value is forced to 1.
					if (_bonusCount == 3)
					{
						_spriteBody.spriteName = "clock_plus3";
					}
					else if (_bonusCount == 5)
					{
						_spriteBody.spriteName = "clock_plus5";
					}
					else if (_bonusCount == 7)
					{
						_spriteBody.spriteName = "clock_plus7";
					}
					else if (_bonusCount == 10)
					{
						_spriteBody.spriteName = "clock_plus10";
					}
					else
					{
						_bonusCount = 1;
						_spriteBody.spriteName = "clock_plus1";
					}
					Global._clockCount++;
				}
				else if (value == BlockType.blockKey)
				{
					Global._keyLiveCount++;
					_spriteBody.spriteName = value.ToString();
				}
				else if (value == BlockType.blockDoll)
				{
					Global._dollLiveCount++;
					_spriteBody.spriteName = value.ToString();
				}
				else if (value == BlockType.blockDuck)
				{
					_spriteBody.depth = 60;
					_spriteBody.spriteName = value.ToString();
				}
				else if (value == BlockType.blockLaboratoryAnimal)
				{
					// Sprite name is the type name plus the stage count; at count 1 it uses the
					// first blink frame that UpdateBlock alternates.
					_spriteBody.spriteName = value.ToString() + _count;
					if (count == 1)
					{
						_spriteBody.spriteName = "blockLaboratoryAnimal1_0";
					}
					_spriteBody.MakePixelPerfect();
					Global._laboratorAnimalCount++;
				}
				else if (value == BlockType.plantPot)
				{
					// Pots use a bottom pivot and a 39-unit drop so they stand on the cell; the
					// turn-head reset in UpdateBlock reapplies the same drop.
					_spriteBody.spriteName = "plantpot" + _limitPangCount + "_" + _pangCount;
					_spriteBody.MakePixelPerfect();
					_spriteBody.pivot = UIWidget.Pivot.Bottom;
					_spriteBody.depth = 10;
					_spriteBody.cachedTransform.localPosition = Vector3.down * 39f;
					_spriteBody.MakePixelPerfect();
					_pangUniqueIndex = -3;
					Global._plantPotCreateCount++;
				}
				else if (value == BlockType.applePlantPot)
				{
					_spriteBody.spriteName = "plantpotapple" + _limitPangCount + "_" + _pangCount;
					if (_iceApplePlantPot)
					{
						_spriteBody.spriteName = "plantpotIceApple" + _limitPangCount + "_" + _pangCount;
					}
					_spriteBody.MakePixelPerfect();
					_spriteBody.pivot = UIWidget.Pivot.Bottom;
					_spriteBody.depth = 10;
					_spriteBody.cachedTransform.localPosition = Vector3.down * 39f;
					_spriteBody.MakePixelPerfect();
					_pangUniqueIndex = -3;
					Global._applePlantPotCreateCount++;
					Global._displayApplePlantCount++;
				}
				else if (value == BlockType.keyPlantPot)
				{
					_spriteBody.spriteName = "keyPlantpot" + _limitPangCount + "_" + _pangCount;
					_spriteBody.MakePixelPerfect();
					_spriteBody.pivot = UIWidget.Pivot.Bottom;
					// Depth follows the row so lower pots draw above upper ones; RefleshTargetPos
					// updates it as the block falls.
					_spriteBody.depth = _indexY + 5;
					_spriteBody.cachedTransform.localPosition = Vector3.down * 39f;
					_spriteBody.MakePixelPerfect();
					_pangUniqueIndex = -3;
					Global._keyPlantCount++;
				}
				else if (value == BlockType.blockHP20)
				{
					// The first pang of an HP or skill block only swaps the grey sprite for the
					// coloured one; pangCount 2 gives two hits.
					_pangUniqueIndex--;
					pangCount = 2;
					if (pangCount == 0)
					{
						pangCount = 1;
					}
					_spriteBody.spriteName = "heartblock_20gray";
					_spriteBody.MakePixelPerfect();
					Global._blockHp20Count++;
				}
				else if (value == BlockType.blockHP50)
				{
					_pangUniqueIndex--;
					pangCount = 2;
					if (pangCount == 0)
					{
						pangCount = 1;
					}
					_spriteBody.spriteName = "heartblock_30gray";
					_spriteBody.MakePixelPerfect();
					Global._blockHp50Count++;
				}
				else if (value == BlockType.blockSkill01)
				{
					_pangUniqueIndex--;
					pangCount = 2;
					if (pangCount == 0)
					{
						pangCount = 1;
					}
					_spriteBody.spriteName = "skillblockgray";
					_spriteBody.MakePixelPerfect();
					Global._blockSkill01Count++;
				}
				else if (value == BlockType.blockHoney)
				{
					_spriteBody.spriteName = value.ToString();
					_spriteBody.MakePixelPerfect();
					Global._honeyCount++;
				}
				else if (value == BlockType.blockBee)
				{
					_spriteBody.spriteName = value.ToString() + "1";
					_spriteBody.MakePixelPerfect();
					// Two bee effects are attached; the State setter destroys both when the bee
					// pangs.
					_effectBee[0] = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._effectBee.gameObject);
					_effectBee[1] = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._effectBee.gameObject);
					EffectBee component = _effectBee[1].GetComponent<EffectBee>();
					component._interval = 1f;
				}
				else if (value == BlockType.blockEvent)
				{
					_spriteBody.spriteName = value.ToString() + eventBlockType;
					_spriteBody.depth = _indexY + 5;
					_spriteBody.MakePixelPerfect();
				}
				else if (value == BlockType.blockVine)
				{
					// A vine pins its back cell so nothing falls through it, cannot be dragged and
					// links to neighbours of the same vineType.
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					_spriteBody.spriteName = "vine";
					_spriteBody.depth = 4;
					_spriteBody.MakePixelPerfect();
					_drag = false;
					makeVineConnector();
				}
				else if (value == BlockType.blockVineFlower)
				{
					if (Type == BlockType.eNum)
					{
						Type = ManagerBlock.instanse.GetRandBlockType();
					}
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					_spriteBody.spriteName = "vine";
					_spriteBody.depth = 4;
					_spriteBody.MakePixelPerfect();
					if (_boxLabel == null)
					{
						_boxLabel = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
					}
					// The flower's remaining hits are shown by the box-label sprite, e.g. count 2
					// gives "vinenormal2".
					_boxLabel.spriteName = "vinenormal" + _count;
					_boxLabel.transform.localPosition = new Vector3(0f, 17.5f, 0f);
					_boxLabel.depth = 5;
					_boxLabel.MakePixelPerfect();
					_drag = false;
					makeVineConnector();
				}
				else
				{
					// Ordinary colours keep their item's look after a colour change, e.g. a block
					// with eLineH recoloured to X shows "XlineH".
					_spriteBody.spriteName = value.ToString();
					if (ManagerBlock.instanse.CheckBombBlock(Item))
					{
						if (Item == BlockItem.eLineH)
						{
							_spriteBody.spriteName = _type.ToString() + "lineH";
						}
						else if (Item == BlockItem.eLineV)
						{
							_spriteBody.spriteName = _type.ToString() + "lineV";
						}
						else if (Item == BlockItem.eBomb)
						{
							_spriteBody.spriteName = _type.ToString() + "Bomb";
						}
					}
					else if (Item == BlockItem.eTimeBomb)
					{
						_spriteBody.spriteName = "LargeTimer" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLargeTimeBomb)
					{
						_spriteBody.spriteName = "LargeTimer" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eSmallTimeBomb)
					{
						_spriteBody.spriteName = "SmallTimer" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eCactus)
					{
						_spriteBody.spriteName = "cactus_" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eBlockCrackMaker)
					{
						_spriteBody.spriteName = "blockCmaker" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eAppleBomb)
					{
						_spriteBody.spriteName = "Abomb" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eSeed)
					{
						_spriteBody.spriteName = "blockSeed" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLockBlock)
					{
						_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLockChangeBlock)
					{
						_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLockBomb)
					{
						_spriteBody.spriteName = "Rockbomb" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLockLineH)
					{
						_spriteBody.spriteName = "RocklineH" + ManagerBlock.instanse.GetAttribute(Type);
					}
					else if (Item == BlockItem.eLockLineW)
					{
						_spriteBody.spriteName = "RocklineV" + ManagerBlock.instanse.GetAttribute(Type);
					}
				}
				// During matching collaboration event stages, one animal type with a normal, bomb
				// or line item gets an event-specific sprite suffix.
				if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && ManagerWorld.IsEventStage() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && Type == BlockType.blockWildpig && (Item == BlockItem.eNormal || Item == BlockItem.eBomb || Item == BlockItem.eLineH || Item == BlockItem.eLineV))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_snoopy";
				}
				else if (MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerWorld.IsBingoStage() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && Type == BlockType.blockWildpig && (Item == BlockItem.eNormal || Item == BlockItem.eBomb || Item == BlockItem.eLineH || Item == BlockItem.eLineV))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && ManagerWorld.IsEventStage() && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && Type == BlockType.blockKangaroo && (Item == BlockItem.eNormal || Item == BlockItem.eBomb || Item == BlockItem.eLineH || Item == BlockItem.eLineV))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_funasyy";
				}
				// In vegetable bonus mode the target kind follows the new type.
				if (ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
				{
					vegetableTargetType = ManagerGameUI.instanse.GetTargetTypeByBlockType(Type);
				}
				_spriteBody.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// _item is written only at the end, so inside this setter Item still returns the old value.
	/// Each branch sets the sprite, makes any labels and updates the counters the pang path later
	/// lowers.
	/// </summary>
	public BlockItem Item
	{
		get
		{
			return _item;
		}
		set
		{
			if (_item != value)
			{
				// Uses the old item: a label from a previous nonzero item is dropped before the
				// new branch may rebuild it.
				if (_labelCount != null && Item != 0)
				{
					UnityEngine.Object.Destroy(_labelCount.gameObject);
					_labelCount = null;
				}
				// The ice overlay is removed only when the block has no ice.
				if (_freezeDynamite != null && IceCount == 0)
				{
					UnityEngine.Object.Destroy(_freezeDynamite);
					_freezeDynamite = null;
				}
				if (value == BlockItem.eLineH)
				{
					// A type of eNum means no colour yet; such items use a fixed placeholder
					// sprite at half alpha.
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "blockKangaroolineH";
						_spriteBody.alpha = 0.5f;
					}
					else
					{
						_spriteBody.spriteName = _type.ToString() + "lineH";
					}
					destroyLabel();
				}
				else if (value == BlockItem.eLineV)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "blockKangaroolineV";
						_spriteBody.alpha = 0.5f;
					}
					else
					{
						_spriteBody.spriteName = _type.ToString() + "lineV";
					}
					destroyLabel();
				}
				else if (value == BlockItem.eBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "blockKangarooBomb";
						_spriteBody.alpha = 0.5f;
					}
					else
					{
						_spriteBody.spriteName = _type.ToString() + "Bomb";
					}
					if (_BombEffect == null)
					{
						_BombEffect = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
						_BombEffect.spriteName = "boomfire_1";
						_BombEffect.transform.localPosition = new Vector3(28f, 25f, 0f);
						_BombEffect.depth = _spriteBody.depth + 1;
						_BombEffect.MakePixelPerfect();
						_BombEffect.transform.localScale = Vector3.one * 0.85f;
					}
					destroyLabel();
				}
				else if (value == BlockItem.eHalfBomb)
				{
					_spriteBody.spriteName = _type.ToString() + "Bomb";
					destroyLabel();
				}
				else if (value == BlockItem.eBlockCrackMaker)
				{
					// A crack maker needs a real colour, so a placeholder type is replaced by a
					// random one before the sprite is picked.
					if (Type == BlockType.eNum)
					{
						Type = ManagerBlock.instanse.GetRandBlockType();
					}
					_spriteBody.spriteName = "blockCmaker" + ManagerBlock.instanse.GetAttribute(Type);
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					if (_boxLabel == null)
					{
						_boxLabel = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
						if (_boxType == BoxType.CRACK)
						{
							_boxLabel.spriteName = "boxLabel_A";
						}
						else if (_boxType == BoxType.APPLE)
						{
							_boxLabel.spriteName = "boxLabel_B";
						}
						_boxLabel.transform.localPosition = new Vector3(-18f, -11f, 0f);
						_boxLabel.depth = 4;
						_boxLabel.MakePixelPerfect();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(28f, -19f, 0f);
					if (_boxType == BoxType.CRACK)
					{
						Global._blockCrackMaker++;
					}
					// Unlike lock items, a crack maker leaves its back cell movable.
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = true;
				}
				else if (value == BlockItem.eAppleBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "AbombRabbit";
					}
					else
					{
						_spriteBody.spriteName = "Abomb" + ManagerBlock.instanse.GetAttribute(Type);
					}
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(14f, -2f, 0f);
					// Raised here and lowered when the apple bomb pangs outside lava mode.
					ManagerBlock.instanse.appleBombCount++;
				}
				else if (value == BlockItem.eSeed)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "blockSeedRabbit";
					}
					else
					{
						_spriteBody.spriteName = "blockSeed" + ManagerBlock.instanse.GetAttribute(Type);
					}
					_spriteBody.MakePixelPerfect();
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(24f, -20f, 0f);
					if (_boxLabel == null)
					{
						_boxLabel = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
						_boxLabel.spriteName = "plantlabel" + seedCount;
						_boxLabel.transform.localPosition = new Vector3(-8f, -12f, 0f);
						_boxLabel.depth = 4;
						_boxLabel.MakePixelPerfect();
					}
					// Raised here and lowered when the seed pangs.
					ManagerBlock.instanse.blockSeedCount++;
				}
				else if (value == BlockItem.eLockBlock)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "RockblockRabbit";
					}
					else
					{
						_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
					}
					// Lock blocks pin their cell; the background sprite is made once and the body
					// is moved to a bottom-right pivot over it.
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					if (rockBlockBgSprite == null)
					{
						rockBlockBgSprite = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._objBoxLabel).GetComponent<UISprite>();
						rockBlockBgSprite.transform.localPosition = _spriteBody.transform.localPosition;
						rockBlockBgSprite.spriteName = "RockblockBG";
						rockBlockBgSprite.MakePixelPerfect();
						_spriteBody.MakePixelPerfect();
						_spriteBody.pivot = UIWidget.Pivot.BottomRight;
						_spriteBody.cachedTransform.localPosition = new Vector3(37f, -39f, 0f);
					}
				}
				else if (value == BlockItem.eLockChangeBlock)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "RockblockRabbit";
					}
					else
					{
						_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
					}
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					if (rockBlockBgSprite == null)
					{
						rockBlockBgSprite = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._objBoxLabel).GetComponent<UISprite>();
						rockBlockBgSprite.transform.localPosition = _spriteBody.transform.localPosition;
						rockBlockBgSprite.spriteName = "RockblockBG";
						rockBlockBgSprite.MakePixelPerfect();
						_spriteBody.MakePixelPerfect();
						_spriteBody.pivot = UIWidget.Pivot.BottomRight;
						_spriteBody.cachedTransform.localPosition = new Vector3(37f, -39f, 0f);
					}
				}
				else if (value == BlockItem.eLockBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "RockbombRabbit";
					}
					else
					{
						_spriteBody.spriteName = "Rockbomb" + ManagerBlock.instanse.GetAttribute(Type);
					}
					// Lock bombs and lock lines pin their cell, cannot be dragged and show their
					// remaining hits.
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(24f, -20f, 0f);
					_drag = false;
				}
				else if (value == BlockItem.eLockLineH)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "RocklineHRabbit";
					}
					else
					{
						_spriteBody.spriteName = "RocklineH" + ManagerBlock.instanse.GetAttribute(Type);
					}
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(24f, -20f, 0f);
					_drag = false;
				}
				else if (value == BlockItem.eLockLineW)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "RocklineVRabbit";
					}
					else
					{
						_spriteBody.spriteName = "RocklineV" + ManagerBlock.instanse.GetAttribute(Type);
					}
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 45;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(24f, -20f, 0f);
					_drag = false;
				}
				else if (value == BlockItem.eCactus)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "cactus_Kangaroo";
						_spriteBody.alpha = 0.5f;
					}
					else
					{
						_spriteBody.spriteName = "cactus_" + ManagerBlock.instanse.GetAttribute(Type);
					}
					ManagerBlock.GetBlockBack(_indexX, _indexY)._move = false;
				}
				else if (value == BlockItem.eTimeBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "Timer_Kangaroo";
						_spriteBody.alpha = 0.5f;
					}
					else
					{
						_spriteBody.spriteName = "Timer_" + ManagerBlock.instanse.GetAttribute(Type);
					}
					// A plain time bomb takes its turn count from the stage data.
					_count = ManagerBlock.instanse._data.TimeBombTimer;
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(9f, -6f, 0f);
					Global._timeBombCount++;
				}
				else if (value == BlockItem.eSmallTimeBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "SmallTimerBear";
					}
					else
					{
						_spriteBody.spriteName = "SmallTimer" + ManagerBlock.instanse.GetAttribute(Type);
					}
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 30;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(18.1f, -3f, 0f);
					Global._smallTimeBombLiveCount++;
					Global._totalTimeBombCount++;
				}
				else if (value == BlockItem.eLargeTimeBomb)
				{
					if (Type == BlockType.eNum)
					{
						_spriteBody.spriteName = "LargeTimerBear";
					}
					else
					{
						_spriteBody.spriteName = "LargeTimer" + ManagerBlock.instanse.GetAttribute(Type);
					}
					if (_labelCount == null)
					{
						_labelCount = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objCount.gameObject).GetComponent<UILabel>();
					}
					_labelCount.text = _count.ToString();
					_labelCount.fontSize = 30;
					_labelCount.depth = _spriteBody.depth + 1;
					_labelCount.transform.localPosition = new Vector3(18.1f, -3f, 0f);
					// Large time bombs raise the same live counter as small ones, plus a
					// large-bomb creation total.
					Global._smallTimeBombLiveCount++;
					Global._largeTimeBombTotalCreateCount++;
					Global._totalTimeBombCount++;
				}
				else if (value == BlockItem.eMoveLeft)
				{
					// Move-arrow items raise a counter here, shift Global.tempMoveWay on pang and
					// lower the counter in PangDestroyObject.
					_spriteBody.spriteName = "left_" + ManagerBlock.instanse.GetAttribute(Type);
					Global._leftBlockCount++;
				}
				else if (value == BlockItem.eMoveLeft3)
				{
					_spriteBody.spriteName = "left3_" + ManagerBlock.instanse.GetAttribute(Type);
					Global._left3BlockCount++;
				}
				else if (value == BlockItem.eMoveRight)
				{
					_spriteBody.spriteName = "right_" + ManagerBlock.instanse.GetAttribute(Type);
					Global._rightBlockCount++;
				}
				else if (value == BlockItem.eMoveRight3)
				{
					_spriteBody.spriteName = "right3_" + ManagerBlock.instanse.GetAttribute(Type);
					Global._right3BlockCount++;
				}
				else if (value >= BlockItem.eLineV && value <= BlockItem.eChangeRainbow)
				{
					string text = value.ToString() + "H";
					_spriteBody.spriteName = text;
				}
				else if (value == BlockItem.eRainbowStickItem)
				{
					_spriteBody.spriteName = "blockRainbow01";
				}
				if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage() && (value == BlockItem.eBomb || value == BlockItem.eLineH || value == BlockItem.eLineV || value == BlockItem.blockWildpig))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_snoopy";
				}
				else if (MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerWorld.IsBingoStage() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && Type == BlockType.blockWildpig && (value == BlockItem.eBomb || value == BlockItem.eLineH || value == BlockItem.eLineV || value == BlockItem.blockWildpig))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && ManagerWorld.IsEventStage() && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && Type == BlockType.blockKangaroo && (value == BlockItem.eBomb || value == BlockItem.eLineH || value == BlockItem.eLineV || value == BlockItem.blockKangaroo))
				{
					_spriteBody.spriteName = _spriteBody.spriteName + "_funasyy";
				}
				// The lock background belongs only to the two lock-block items.
				if (value != BlockItem.eLockBlock && value != BlockItem.eLockChangeBlock && rockBlockBgSprite != null)
				{
					UnityEngine.Object.Destroy(rockBlockBgSprite.gameObject);
					rockBlockBgSprite = null;
				}
			}
			_item = value;
		}
	}

	/// <summary>
	/// Removes the box label and count label objects and clears both fields.
	/// </summary>
	private void destroyLabel()
	{
		if (_boxLabel != null)
		{
			UnityEngine.Object.Destroy(_boxLabel.gameObject);
			_boxLabel = null;
		}
		if (_labelCount != null)
		{
			UnityEngine.Object.Destroy(_labelCount.gameObject);
			_labelCount = null;
		}
	}

	/// <summary>
	/// The setter adds the given value to _count instead of replacing it, e.g. count = 1 with
	/// _count 0 gives 1; a time bomb at 0 or below ends the game.
	/// </summary>
	public int count
	{
		get
		{
			return _count;
		}
		set
		{
			_count += value;
			if (_count <= 0 && Item == BlockItem.eTimeBomb)
			{
				ManagerGame.State = GameState.eGameOver;
			}
			else if (Type == BlockType.blockLaboratoryAnimal && _count == 1)
			{
				_spriteBody.spriteName = value + _count.ToString();
			}
		}
	}

	/// <summary>
	/// Runs the transition logic. While _skipChangeState is set nothing changes; PANG is handled
	/// only when the block is not already in PANG; at the end the state timer and start position
	/// reset on any real change.
	/// </summary>
	public BlockState State
	{
		get
		{
			return _state;
		}
		set
		{
			if (_skipChangeState)
			{
				return;
			}
			if (value == BlockState.PANG && _state != value)
			{
				if (SkipPang)
				{
					// The recursive set takes the MOVE branch, which zeroes velocity.
					State = BlockState.MOVE;
					return;
				}
				// Looked up once for the whole pang; several branches below use it without a null
				// check.
				BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
				_pang = true;
				// Each hit spawns the plant effect, lowers _pangCount, plays the sound for the new
				// count and keeps the pot while hits remain; e.g. 2 left becomes 1 and animates,
				// the next hit reaches 0 and falls through to removal.
				if (_type == BlockType.plantPot)
				{
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					_pangCount--;
					Global.AudioPlay(Global._instanse._audioPlant[_pangCount], AudioPriority.eSideEffect);
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					if (_pangCount > 0)
					{
						PangAnimation();
						return;
					}
					Global._plantPotCreateCount--;
				}
				else if (_type == BlockType.applePlantPot)
				{
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					_pangCount--;
					Global.AudioPlay(Global._instanse._audioPlant[_pangCount], AudioPriority.eSideEffect);
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					if (_pangCount > 0)
					{
						PangAnimation();
						return;
					}
					// A grown apple pot turns into an apple on the spot; bonusCount is set before
					// Type so the apple sprite matches, and the return keeps the block on the
					// board.
					if (_limitPangCount == 2)
					{
						bonusCount = 3;
					}
					else if (_limitPangCount == 3)
					{
						bonusCount = 5;
					}
					else
					{
						bonusCount = 1;
					}
					Global._displayApplePlantCount--;
					_spriteBody.pivot = UIWidget.Pivot.Center;
					// The fly starts before Type changes; StartCoroutine runs its first step at
					// once, so at least the first target entry is checked against the pot type.
					StartCoroutine(CreateFlyAnimal());
					Type = BlockType.blockApple;
					if (_iceApplePlantPot)
					{
						Type = BlockType.blockIceApple;
					}
					return;
				}
				else if (_type == BlockType.keyPlantPot)
				{
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					_pangCount--;
					Global.AudioPlay(Global._instanse._audioPlant[_pangCount], AudioPriority.eSideEffect);
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					if (_pangCount > 0)
					{
						PangAnimation();
						return;
					}
					if (_limitPangCount == 2)
					{
						bonusCount = 3;
					}
					else if (_limitPangCount == 3)
					{
						bonusCount = 5;
					}
					else
					{
						bonusCount = 1;
					}
					StartCoroutine(CreateFlyAnimal());
					// When the current stage reaches the key-plant window's end, a new window is
					// set: min = stage + probKeyPlantPotMinStage, max = stage +
					// probKeyPlantPotMaxStage + _KeyPlantCreateCount.
					if (ManagerBlock.instanse._KeyPlantMaxStage <= Global._stageCount.Value)
					{
						ManagerBlock.instanse._KeyPlantMinStage = Global._stageCount.Value + ManagerBlock.instanse._data.probKeyPlantPotMinStage;
						ManagerBlock.instanse._KeyPlantMaxStage = Global._stageCount.Value + ManagerBlock.instanse._data.probKeyPlantPotMaxStage + ManagerBlock.instanse._KeyPlantCreateCount;
					}
					Global._keyPlantCount--;
					ManagerBlock.instanse.MakeKey(_indexX, _indexY);
				}
				else if (_item == BlockItem.eAppleBomb)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					// A net-plant cell absorbs the hit and the block stays.
					if (blockBack._netPlants != null)
					{
						blockBack._netPlants.OnPang(0);
						return;
					}
					if (_labelCount != null)
					{
						UnityEngine.Object.Destroy(_labelCount.gameObject);
						_labelCount = null;
					}
					// Outside lava mode the apple bomb leaves an apple worth 1 in its cell,
					// carrying this block's _pangUniqueIndex.
					if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
					{
						ManagerBlock.instanse.appleBombCount--;
						Block appleBlock = ManagerBlock.instanse.MakeBlockApple(_indexX, _indexY, 1);
						Global.AudioPlay(Global._instanse._audioCreateBomb, AudioPriority.eCreateItem);
						appleBlock._pangUniqueIndex = _pangUniqueIndex;
					}
				}
				else if (_item == BlockItem.eSeed)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					if (blockBack._netPlants != null)
					{
						blockBack._netPlants.OnPang(0);
						return;
					}
					if (_labelCount != null)
					{
						UnityEngine.Object.Destroy(_labelCount.gameObject);
						_labelCount = null;
					}
					if (_boxLabel != null)
					{
						UnityEngine.Object.Destroy(_boxLabel.gameObject);
						_boxLabel = null;
					}
					if (seedType == SeedType.APPLE)
					{
						ManagerBlock.instanse.AppleSeedToPlantCount--;
					}
					ManagerBlock.instanse.blockSeedCount--;
				}
				else if (_item == BlockItem.eLockBlock)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _pangUniqueIndex);
					ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, Type);
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPang, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					ShakeLockBlock();
					StartCoroutine(CreateFlyAnimal());
					return;
				}
				else if (Type == BlockType.blockVineFlower)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					Global.AudioPlay(Global._instanse._audioPlant[1], AudioPriority.eSideEffect);
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					_count--;
					PangAnimation();
					if (_count <= 0)
					{
						destroyLabel();
						Item = BlockItem.eNormal;
						Type = BlockType.blockVine;
						ManagerBlock.instanse.CheckVineState(this, vineType);
					}
					else
					{
						_boxLabel.spriteName = "vinenormal" + _count;
						_boxLabel.MakePixelPerfect();
					}
					return;
				}
				else if (Type == BlockType.blockVine)
				{
					// A vine pangs only when checkVineCanPang is set, which also frees its back
					// cell; otherwise it shakes and stays.
					if (checkVineCanPang)
					{
						destroyLabel();
						destroyVineConnector();
						Global.AudioPlay(Global._instanse._audioPlant[0], AudioPriority.eSideEffect);
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectVine, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
						blockBack._move = true;
					}
					else
					{
						ShakeVineBlock();
						return;
					}
				}
				else if (_item == BlockItem.eLockChangeBlock)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _pangUniqueIndex);
					ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, Type);
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPang, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					// Switches to a different random colour but keeps the old-colour sprite;
					// UpdateBlock's change animation shows the new colour after 0.125 seconds.
					changeRockBlockType = true;
					rockBlockSquash = false;
					rockEventTimer = 0f;
					StartCoroutine(CreateFlyAnimal());
					BlockType blockType = Type;
					BlockType randBlockType = ManagerBlock.instanse.GetRandBlockType();
					// Retries until the colour differs; this ends only if GetRandBlockType can
					// return another type.
					while (randBlockType == Type)
					{
						randBlockType = ManagerBlock.instanse.GetRandBlockType();
					}
					Type = randBlockType;
					_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(blockType);
					return;
				}
				else if (Item == BlockItem.eLockBomb || Item == BlockItem.eLockLineH || Item == BlockItem.eLockLineW)
				{
					// Each hit lowers the count; at 0 the lock fires its bomb, changes to another
					// colour and resets to 3. The branch always returns, so e.g. a count of 3
					// takes three hits to fire and the block stays.
					_count--;
					if (Item == BlockItem.eLockBomb && _count == 0)
					{
						if (blockBack != null && blockBack._crack != null)
						{
							blockBack._crack.OnPang();
						}
						BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						bomb._uniqueIndex = _pangUniqueIndex;
						bomb._block = this;
						bomb._indexX = _indexX;
						bomb._indexY = _indexY;
						bomb._type = BlockBombType.eHalfBomb;
						BlockType randBlockType = ManagerBlock.instanse.GetRandBlockType();
						while (randBlockType == Type)
						{
							randBlockType = ManagerBlock.instanse.GetRandBlockType();
						}
						Type = randBlockType;
						_count = 3;
					}
					else if (Item == BlockItem.eLockLineH && _count == 0)
					{
						if (blockBack != null && blockBack._crack != null)
						{
							blockBack._crack.OnPang();
						}
						BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						bomb._uniqueIndex = _pangUniqueIndex;
						bomb._block = this;
						bomb._indexX = _indexX;
						bomb._indexY = _indexY;
						bomb._type = BlockBombType.eLockLineH;
						bomb._blockType = Type;
						BlockType randBlockType = ManagerBlock.instanse.GetRandBlockType();
						while (randBlockType == Type)
						{
							randBlockType = ManagerBlock.instanse.GetRandBlockType();
						}
						Type = randBlockType;
						_count = 3;
					}
					else if (Item == BlockItem.eLockLineW && _count == 0)
					{
						if (blockBack != null && blockBack._crack != null)
						{
							blockBack._crack.OnPang();
						}
						BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						bomb._uniqueIndex = _pangUniqueIndex;
						bomb._block = this;
						bomb._indexX = _indexX;
						bomb._indexY = _indexY;
						bomb._type = BlockBombType.eLockLineV;
						bomb._blockType = Type;
						BlockType randBlockType = ManagerBlock.instanse.GetRandBlockType();
						while (randBlockType == Type)
						{
							randBlockType = ManagerBlock.instanse.GetRandBlockType();
						}
						Type = randBlockType;
						_count = 3;
					}
					if (_labelCount != null)
					{
						_labelCount.text = _count.ToString();
					}
					return;
				}
				else if (_item == BlockItem.eBlockCrackMaker)
				{
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
					if (blockBack._netPlants != null)
					{
						blockBack._netPlants.OnPang(0);
						return;
					}
					// Each hit lowers the count and triggers side and back effects; with hits left
					// the block animates, takes a random colour and stays.
					_count--;
					ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _pangUniqueIndex);
					ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, Type);
					if (_labelCount != null)
					{
						_labelCount.text = _count.ToString();
					}
					if (_count <= 0)
					{
						if (_labelCount != null)
						{
							UnityEngine.Object.Destroy(_labelCount.gameObject);
							_labelCount = null;
						}
						if (_boxLabel != null)
						{
							UnityEngine.Object.Destroy(_boxLabel.gameObject);
							_boxLabel = null;
						}
						if (_boxType == BoxType.CRACK)
						{
							Global._blockCrackMaker--;
							Global._crackMakerBlockBomb++;
						}
						// At zero the box opens and a crack-maker BlockBomb owned through
						// _tempBomb is spawned, then the general pang path continues.
						_spriteBody.spriteName = "blockCmakerOpen";
						_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						_tempBomb._indexX = _indexX;
						_tempBomb._indexY = _indexY;
						_tempBomb._block = this;
						_tempBomb._uniqueIndex = _pangUniqueIndex;
						_tempBomb._type = BlockBombType.eCrackMaker;
						_tempBomb._boxType = _boxType;
						_tempBomb._blockType = Type;
						_tempBomb._crackTypeCount = _crackTypeCount;
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectDust, _transform.position, Quaternion.identity);
					}
					else
					{
						PangAnimation();
						Type = ManagerBlock.instanse.GetRandBlockType();
						return;
					}
				}
				// General path for every block that reached this point, including grown plain
				// pots, seeds and opened crack makers.
				if (blockBack != null && blockBack._slime != null)
				{
					blockBack._slime.OnPang();
				}
				if (blockBack != null && !_skipBackEffect)
				{
					if (blockBack._netPlants != null)
					{
						blockBack._netPlants.OnPang(0);
						return;
					}
					// Back-cell scoring: apple bombs pass their type, non-special blocks pass
					// eNone, and a laboratory animal at stage 1 does so only when _backCrackEffect
					// is set.
					if (Item == BlockItem.eAppleBomb)
					{
						ManagerBlock.score += ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, Type);
					}
					else if (!ManagerBlock.instanse.CheckSpecialBlockType(Type, Item, BlockCheckType.Type))
					{
						ManagerBlock.score += ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, BlockType.eNone);
					}
					else if (Type == BlockType.blockLaboratoryAnimal && _count == 1 && ManagerBlock.instanse._backCrackEffect)
					{
						ManagerBlock.score += ManagerBlock.instanse.BlockPangBackEffect(_indexX, _indexY, BlockType.eNone);
					}
				}
				if (_blockBombForRainbow != null)
				{
					_blockBombForRainbow.rainbowPangList.Remove(this);
				}
				if (_labelCount != null)
				{
					UnityEngine.Object.Destroy(_labelCount.gameObject);
					_labelCount = null;
				}
				if (_freezeDynamite != null)
				{
					UnityEngine.Object.Destroy(_freezeDynamite);
					_freezeDynamite = null;
				}
				if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
				{
					ManagerBattle.instance.PangBlock(this, Type);
				}
				// Normal colours, pots and honey fly a collect animal only when the stage has an
				// animal-block goal.
				if (ManagerBlock.instanse.CheckNormalBlock(Type) || Type == BlockType.plantPot || Type == BlockType.waterPlantPot || Type == BlockType.blockHoney)
				{
					if (ManagerBlock.IsSetClearType(GameClearType.ANIMAL_BLOCK))
					{
						StartCoroutine(CreateFlyAnimal());
					}
				}
				if (Type == BlockType.blockApple)
				{
					Global.AudioPlay(Global._instanse._audioApple, AudioPriority.eSpecialPang);
					if (!ManagerGame.instanse.isStageClear && !Door._doorOpen)
					{
						// One apple flies per bonus point, staggered by 0.05 seconds each; a
						// negative bonus such as -3 flies three apples of type 3 with delays
						// -0.15, -0.1 and -0.05.
						if (bonusCount > 0)
						{
							for (int i = 0; i < _bonusCount; i++)
							{
								FlyApple flyApple = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyApple.gameObject).GetComponent<FlyApple>();
								flyApple._delay = 0.05f * i;
								flyApple._startStart = _transform.position;
								flyApple.transform.position = flyApple._startStart;
								flyApple._startEnd = Door.instanse._board.transform.position;
							}
						}
						else if (bonusCount < 0)
						{
							for (int j = _bonusCount; j < 0; j++)
							{
								FlyApple flyApple = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyApple.gameObject).GetComponent<FlyApple>();
								flyApple._delay = 0.05f * j;
								flyApple._startStart = _transform.position;
								flyApple.transform.position = flyApple._startStart;
								flyApple._startEnd = Door.instanse._board.transform.position;
								flyApple.appleType = 3;
							}
						}
					}
					else if (!ManagerGame.instanse.isStageClear || bonusCount >= 0)
					{
						ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, 3000, new Vector3(255f, 255f, 255f));
					}
				}
				else if (Type == BlockType.blockIceApple)
				{
					Global.AudioPlay(Global._instanse._audioApple, AudioPriority.eSpecialPang);
					if (!ManagerGame.instanse.isStageClear)
					{
						FlyApple flyIceApple = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objFlyApple.gameObject).GetComponent<FlyApple>();
						flyIceApple._delay = 0.05f;
						flyIceApple._startStart = _transform.position;
						flyIceApple.transform.position = flyIceApple._startStart;
						// In lava mode the ice apple flies to the lava sign's height beside the
						// door and draws above it.
						if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
						{
							flyIceApple._startEnd = Door.instanse._board.transform.position;
						}
						else
						{
							flyIceApple._startEnd = new Vector3(Door.instanse._transform.position.x - 0.17f, LavaSign.instance._transform.position.y, 0f);
							UISprite appleSprite = flyIceApple.GetComponent<UISprite>();
							appleSprite.depth = 52;
						}
						flyIceApple.appleType = 1;
					}
					else
					{
						ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, 3000, new Vector3(255f, 255f, 255f));
					}
				}
				else if (Type == BlockType.blockCherry5)
				{
					Global.AudioPlay(Global._instanse._audioCherry, AudioPriority.eSpecialPang);
					for (int k = 0; k < 5; k++)
					{
						FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
						flyCherry._delay = 0.05f * k;
						flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
						flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
					}
				}
				else if (Type == BlockType.blockCherry10)
				{
					Global.AudioPlay(Global._instanse._audioCherry, AudioPriority.eSpecialPang);
					for (int l = 0; l < 10; l++)
					{
						FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
						flyCherry._delay = 0.05f * l;
						flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
						flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
					}
				}
				else if (Type == BlockType.blockDuck)
				{
					Global.AudioPlay(Global._instanse._audioDuck, AudioPriority.eSpecialPang);
					ManagerGameUI.instanse.RemoveCollectUI();
				}
				else if (Type == BlockType.blockCandy)
				{
					Global.AudioPlay(Global._instanse._audioClickItem, AudioPriority.eSpecialPang);
					ManagerGameUI.instanse.RemoveCollectUI();
				}
				else if (Type == BlockType.blockKey)
				{
					FlyKey flyKey = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyKey.gameObject).GetComponent<FlyKey>();
					flyKey._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
					flyKey.transform.position = flyKey._startStart;
					// With one target the key flies to the target background; with several it
					// flies to the eKey entry, the last one if more than one matches.
					if (ManagerGameUI.instanse._listTargetUIObj.Count == 1)
					{
						flyKey._startEnd = ManagerGameUI.instanse._tTargetBg.cachedTransform.position;
					}
					else
					{
						for (int m = 0; m < ManagerGameUI.instanse._listTargetUIObj.Count; m++)
						{
							if (ManagerGameUI.instanse._listTargetUIObj[m]._type == GameMissionTargetType.eKey)
							{
								flyKey._startEnd = ManagerGameUI.instanse._listTargetUIObj[m].transform.position;
							}
						}
					}
				}
				else if (Type == BlockType.blockClock)
				{
					Global.AudioPlay(Global._instanse._audioTimeBlock, AudioPriority.eSpecialPang);
					// Time flies to the board unless the stage is clear with a time limit of 0, in
					// which case a score label appears.
					if (!ManagerGame.instanse.isStageClear || Global._limitTime.Value != 0)
					{
						FlyTime flyTime = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerGameUI.instanse._objFlyTime).GetComponent<FlyTime>();
						flyTime._addTime = bonusCount;
						flyTime._startStart = _transform.position;
						flyTime._startEnd = Door.instanse._board.transform.position;
					}
					else
					{
						ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, 3000, new Vector3(255f, 255f, 255f));
					}
				}
				else if (Type == BlockType.blockLaboratoryAnimal)
				{
					// A laboratory animal at stage 1 or above spawns a rock bomb; at 0 it moves to
					// stage 1 through the additive count setter.
					if (_count >= 1)
					{
						_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						_tempBomb._indexX = _indexX;
						_tempBomb._indexY = _indexY;
						_tempBomb._block = this;
						_tempBomb._uniqueIndex = _pangUniqueIndex;
						_tempBomb._type = BlockBombType.eRockBomb;
						_tempBomb._blockType = Type;
					}
					else
					{
						count = 1;
					}
					blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
					if (blockBack._slime != null)
					{
						blockBack._slime.OnPang();
					}
				}
				else if (Type == BlockType.blockHP20)
				{
					// The first hit only reveals the coloured sprite; the second sends one HP fly
					// to each living battle unit, with callback "GetHp1" on the first only.
					pangCount--;
					if (pangCount == 1)
					{
						_spriteBody.spriteName = "heartblock_20";
						_spriteBody.MakePixelPerfect();
						return;
					}
					int flyCount = 0;
					for (int n = 0; n < ManagerBattle.instance._blockList.Count; n++)
					{
						if (ManagerBattle.instance._blockList[n]._life > 0)
						{
							UnitFlyItem flyHp = UnityEngine.Object.Instantiate(ManagerBattle.instance._objFlyHP).GetComponent<UnitFlyItem>();
							flyHp._type = UnitFlyItemType.eHP;
							flyHp._transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
							flyHp._transform.localScale = Vector3.one;
							flyHp._transform.position = ManagerBattle.instance._blockList[n]._transform.position;
							flyHp._tEndPos = ManagerBattle.instance._blockList[n]._transform;
							flyHp._transform.position = _transform.position;
							flyHp._sprite.spriteName = "effect_bt_hp1";
							flyHp._sprite.MakePixelPerfect();
							flyHp._startPos = flyHp._transform.localPosition;
							float distance = (flyHp._tEndPos.localPosition - flyHp._startPos).magnitude;
							// Speed is 700 divided by distance, clamped to 1..1.5, e.g. distance
							// 560 gives 1.25 and 350 gives 1.5.
							flyHp._speed = Mathf.Clamp(700f / distance, 1f, 1.5f);
							if (flyCount == 0)
							{
								flyHp._functionName = "GetHp1";
							}
							flyCount++;
						}
					}
					Global._blockHp20Count--;
				}
				else if (Type == BlockType.blockHP50)
				{
					pangCount--;
					if (pangCount == 1)
					{
						_spriteBody.spriteName = "heartblock_30";
						_spriteBody.MakePixelPerfect();
						return;
					}
					int flyCount = 0;
					for (int n = 0; n < ManagerBattle.instance._blockList.Count; n++)
					{
						if (ManagerBattle.instance._blockList[n]._life > 0)
						{
							UnitFlyItem flyHp = UnityEngine.Object.Instantiate(ManagerBattle.instance._objFlyHP).GetComponent<UnitFlyItem>();
							flyHp._type = UnitFlyItemType.eHP;
							flyHp._transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
							flyHp._transform.localScale = Vector3.one;
							flyHp._transform.position = ManagerBattle.instance._blockList[n]._transform.position;
							flyHp._tEndPos = ManagerBattle.instance._blockList[n].transform;
							flyHp._transform.position = _transform.position;
							flyHp._startPos = flyHp._transform.localPosition;
							float distance = (flyHp._tEndPos.localPosition - flyHp._startPos).magnitude;
							flyHp._speed = Mathf.Clamp(700f / distance, 1f, 1.5f);
							if (flyCount == 0)
							{
								flyHp._functionName = "GetHp2";
							}
							flyCount++;
						}
					}
					Global._blockHp50Count--;
				}
				else if (Type == BlockType.blockSkill01)
				{
					pangCount--;
					if (pangCount == 1)
					{
						_spriteBody.spriteName = "skillblock01";
						_spriteBody.MakePixelPerfect();
						return;
					}
					UnitFlyItem flyThunderbolt = UnityEngine.Object.Instantiate(ManagerBattle.instance._objFlyThunderbolt).GetComponent<UnitFlyItem>();
					flyThunderbolt._type = UnitFlyItemType.eThunderbolt;
					flyThunderbolt._transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
					flyThunderbolt._transform.localScale = Vector3.one;
					flyThunderbolt._transform.position = ManagerGameUI.instanse._iconThunderbolt.cachedTransform.position;
					// The fly is placed on the thunderbolt icon, its end pose is taken from there,
					// then it is moved back onto this block to start.
					flyThunderbolt._tEndPos = flyThunderbolt._transform;
					flyThunderbolt._endPos = flyThunderbolt._transform.localPosition;
					flyThunderbolt._transform.position = _transform.position;
					flyThunderbolt._startPos = flyThunderbolt._transform.localPosition;
					float distance = (flyThunderbolt._tEndPos.localPosition - flyThunderbolt._startPos).magnitude;
					flyThunderbolt._speed = Mathf.Clamp(700f / distance, 1f, 1.5f);
					flyThunderbolt._functionName = "GetThunderbolt";
					Global._blockSkill01Count--;
				}
				else if (Type == BlockType.blockEvent)
				{
					if (eventBlockType == 1)
					{
						Global.AudioPlay(Global._instanse._audioGetWaterMelon, AudioPriority.eSystem);
						for (int n = 0; n < _bonusCount; n++)
						{
							FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
							flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
							flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
							flyCherry.pangCherry();
						}
					}
					else if (_bonusCount > 0)
					{
						for (int n = 0; n < _bonusCount; n++)
						{
							FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
							flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
							flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
							flyCherry.pangCherry();
						}
					}
					// In a collection stamp event each event index counts only once, checked and
					// set through its bit in Global._eventItem.
					if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.COLLECTION && MonoSingleton<ManagerData>.Instance.IsMainEvent() && (Global._eventItem & (1 << eventIndex)) == 0)
					{
						Global._eventItemGetCount.Value++;
						Global._eventItem |= 1 << eventIndex;
					}
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPang, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
				}
				else if (Type == BlockType.blockTreasure)
				{
					// Once the stage is clear a treasure pang returns before any bookkeeping.
					if (ManagerGame.instanse.isStageClear)
					{
						return;
					}
					_spriteBody.spriteName = Type.ToString() + "_open";
					ManagerBlock.instanse.treasureGetCount.Value++;
					ManagerBlock.instanse.treasureGetList |= 1 << treasurePosIndex;
					ManagerBlock.instanse.treasureItemGetList.Add(treasureIndex);
					if (MonoSingleton<ManagerData>.Instance != null && ManagerWorld._selectStageEventStage > 0 && MonoSingleton<ManagerData>.Instance.getStampEventType() == StampEventType.TREASUREBOX && MonoSingleton<ManagerData>.Instance.IsMainEvent())
					{
						string spriteName = string.Empty;
						if (treasureType == 1)
						{
							spriteName = "diamond";
						}
						else if (treasureType == 2)
						{
							spriteName = "clover";
						}
						else if (treasureType == 3)
						{
							spriteName = "cherry";
						}
						else if (treasureType == 4)
						{
							spriteName = "treasure" + (WindowStamp._stampIndex + 1) + "_" + treasureIndex;
						}
						FlyTreasure flyTreasure = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyTreasure.gameObject).GetComponent<FlyTreasure>();
						flyTreasure._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
						flyTreasure.transform.position = flyTreasure._startStart;
						// Each opened treasure flies to the box slot matching the number collected
						// so far, so the first goes to slot 0.
						flyTreasure._startEnd = ManagerGameUI.instanse._listTreasureBox[ManagerBlock.instanse.treasureItemGetList.Count - 1].transform.position;
						flyTreasure._sprite.spriteName = spriteName;
						flyTreasure._sprite.MakePixelPerfect();
						if (treasureType < 4)
						{
							flyTreasure._bonusCount = treasureCount;
							UILabel countLabel = NGUITools.AddChild(flyTreasure.gameObject, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
							countLabel.text = treasureCount.ToString();
							countLabel.depth = flyTreasure._sprite.depth + 1;
							countLabel.pivot = UIWidget.Pivot.Right;
							countLabel.transform.localPosition = new Vector3(25f, -17f, 0f);
							countLabel.MakePixelPerfect();
							flyTreasure._bonusCountLabel = countLabel.gameObject;
						}
					}
					else if (MonoSingleton<ManagerData>.Instance == null)
					{
						string spriteName2 = string.Empty;
						if (treasureType == 1)
						{
							spriteName2 = "diamond";
						}
						else if (treasureType == 2)
						{
							spriteName2 = "clover";
						}
						else if (treasureType == 3)
						{
							spriteName2 = "cherry";
						}
						else if (treasureType == 4)
						{
							spriteName2 = "treasure";
						}
						FlyTreasure flyTreasure = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyTreasure.gameObject).GetComponent<FlyTreasure>();
						flyTreasure._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
						flyTreasure.transform.position = flyTreasure._startStart;
						flyTreasure._startEnd = ManagerGameUI.instanse._listTreasureBox[ManagerBlock.instanse.treasureItemGetList.Count - 1].transform.position;
						flyTreasure._sprite.spriteName = spriteName2;
						flyTreasure._sprite.MakePixelPerfect();
						if (treasureType < 4)
						{
							flyTreasure._bonusCount = treasureCount;
							UILabel countLabel = NGUITools.AddChild(flyTreasure.gameObject, ManagerBlock.instanse._objBackCollectText.gameObject).GetComponent<UILabel>();
							countLabel.text = treasureCount.ToString();
							countLabel.depth = flyTreasure._sprite.depth + 1;
							countLabel.pivot = UIWidget.Pivot.Right;
							countLabel.transform.localPosition = new Vector3(25f, -17f, 0f);
							countLabel.MakePixelPerfect();
							flyTreasure._bonusCountLabel = countLabel.gameObject;
						}
					}
					// Treasure blocks stay visible longer while their fly starts.
					_pangAlphaDelay = 0.8f;
					_pangRemoveDelay = 0.8f;
				}
				if (_spriteCherry != null)
				{
					FlyCherry flyCherry = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyCherry.gameObject).GetComponent<FlyCherry>();
					flyCherry._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
					flyCherry._startEnd = ManagerGameUI.instanse._cherryPos.position;
					UnityEngine.Object.Destroy(_spriteCherry.gameObject);
					_spriteCherry = null;
				}
				if (vegetableTargetType != 0)
				{
					FlyTargetVegetable flyVegetable = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse.flyTargetVegetable.gameObject).GetComponent<FlyTargetVegetable>();
					flyVegetable.startPosition = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
					flyVegetable.transform.position = flyVegetable.startPosition;
					flyVegetable.type = vegetableTargetType;
				}
				if (Type == BlockType.blockDuck)
				{
					Global._duckPangCount.Value++;
				}
				if (Type == BlockType.blockCandy)
				{
					Global._candyPangCount.Value++;
				}
				// Move-arrow items shift Global.tempMoveWay by 1 or 3 to the left (negative) or
				// right.
				if (Item == BlockItem.eMoveLeft)
				{
					Global.tempMoveWay--;
				}
				else if (Item == BlockItem.eMoveLeft3)
				{
					Global.tempMoveWay -= 3;
				}
				else if (Item == BlockItem.eMoveRight)
				{
					Global.tempMoveWay++;
				}
				else if (Item == BlockItem.eMoveRight3)
				{
					Global.tempMoveWay += 3;
				}
				if (Item == BlockItem.eTimeBomb)
				{
					Global._timeBombCount--;
				}
				if (_item == BlockItem.eBomb)
				{
					// The first pang only arms the bomb: it spawns a full blast, sets a 2-second
					// fuse (0.7 in race mode) and SkipPang, then drops back to MOVE. UpdateBlock
					// fires the second stage when the fuse runs out.
					if (!_bombSecond)
					{
						_liveBombBlock++;
						_bombSecond = true;
						_bombSecondTimer = 2f;
						if (ManagerBlock.IsSetClearType(GameClearType.RACE))
						{
							_bombSecondTimer = 0.7f;
						}
						_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						_tempBomb._uniqueIndex = _pangUniqueIndex;
						_tempBomb._block = this;
						_tempBomb._indexX = _indexX;
						_tempBomb._indexY = _indexY;
						_tempBomb._type = BlockBombType.eBomb;
						ManagerBlock.score += ManagerBlock.instanse._scoreEBomb;
						SkipPang = true;
					}
					State = BlockState.MOVE;
					return;
				}
				if (_item == BlockItem.eSwitchBomb)
				{
					if (!_bombSecond)
					{
						_liveBombBlock++;
						_bombSecond = true;
						_bombSecondTimer = 2f;
						if (ManagerBlock.IsSetClearType(GameClearType.RACE))
						{
							_bombSecondTimer = 0.7f;
						}
						_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						_tempBomb._uniqueIndex = _pangUniqueIndex;
						_tempBomb._block = this;
						_tempBomb._indexX = _indexX;
						_tempBomb._indexY = _indexY;
						_tempBomb._type = BlockBombType.eSwitchBomb;
						ManagerBlock.score += ManagerBlock.instanse._scoreEBomb;
						SkipPang = true;
					}
					State = BlockState.MOVE;
					return;
				}
				if (_item == BlockItem.eSmallTimeBomb)
				{
					// Outside lava mode a time bomb leaves an apple worth the stage's small or
					// large bonus, carrying this block's pang index.
					if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
					{
						Global._smallTimeBombLiveCount--;
						Block appleBlock = ManagerBlock.instanse.MakeBlockApple(_indexX, _indexY, ManagerBlock.instanse._data.smallTimeBombBonusCount);
						Global.AudioPlay(Global._instanse._audioCreateBomb, AudioPriority.eCreateItem);
						appleBlock._pangUniqueIndex = _pangUniqueIndex;
					}
					if (IceCount > 0)
					{
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectCountICe, _transform.position, Quaternion.identity);
					}
				}
				else if (_item == BlockItem.eLargeTimeBomb)
				{
					if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
					{
						Global._smallTimeBombLiveCount--;
						Block appleBlock = ManagerBlock.instanse.MakeBlockApple(_indexX, _indexY, ManagerBlock.instanse._data.largeTimeBombBonusCount);
						Global.AudioPlay(Global._instanse._audioCreateBomb, AudioPriority.eCreateItem);
						appleBlock._pangUniqueIndex = _pangUniqueIndex;
					}
					if (IceCount > 0)
					{
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectCountICe, _transform.position, Quaternion.identity);
					}
				}
				if (_type == BlockType.blockRainbow)
				{
					if (_item == BlockItem.eChangeRainbow)
					{
						BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						bomb._uniqueIndex = _pangUniqueIndex;
						bomb._block = this;
						bomb._indexX = _indexX;
						bomb._indexY = _indexY;
						bomb._type = BlockBombType.eChangeRainbow;
					}
					else if (_item == BlockItem.eTwinRainbow)
					{
						// A twin rainbow arms like a bomb and returns before cleanup; UpdateBlock
						// later fires it with the most common colour.
						if (!_bombSecond)
						{
							_liveBombBlock++;
							_bombSecond = true;
							_bombSecondTimer = 2f;
							BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
							bomb._indexX = _indexX;
							bomb._indexY = _indexY;
							bomb._block = this;
							bomb._type = BlockBombType.eTwinRainbow;
						}
						return;
					}
					else if (_item == BlockItem.eCleanRainbow)
					{
						_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						_tempBomb._uniqueIndex = _pangUniqueIndex;
						_tempBomb._block = this;
						_tempBomb._indexX = _indexX;
						_tempBomb._indexY = _indexY;
						_tempBomb._type = BlockBombType.eCleanRainbow;
					}
					else if (_item != BlockItem.eSwitchDummy)
					{
						BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
						bomb._uniqueIndex = _pangUniqueIndex;
						bomb._indexX = _indexX;
						bomb._indexY = _indexY;
						bomb._block = this;
						bomb._type = BlockBombType.eRainbow;
					}
					// Rainbows other than the clean kind get a free light effect; the clean
					// rainbow's light belongs to its bomb and lasts up to 100 seconds.
					if (_item != BlockItem.eCleanRainbow)
					{
						EffectRainbowLight rainbowLight = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
						rainbowLight._rainbow = true;
						_pangAlphaDelay = 0.3f;
						_pangRemoveDelay = 1f;
					}
					else
					{
						_tempBomb.effect = NGUITools.AddChild(base.gameObject, ManagerBlock.instanse._effectRainbowLight).GetComponent<EffectRainbowLight>();
						_tempBomb.effect._rainbow = true;
						_tempBomb.effect.maxTime = 100f;
						_pangAlphaDelay = 0.3f;
						_pangRemoveDelay = 1f;
					}
				}
				else if (_item == BlockItem.eRainbowStickItem)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._block = this;
					bomb._blockType = _type;
					bomb._type = BlockBombType.eRainbowStickItem;
					_pangRemoveDelay = 1f;
				}
				else if (_item == BlockItem.eLineH)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eLineH;
					bomb._blockType = Type;
				}
				else if (_item == BlockItem.eLineV)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eLineV;
					bomb._blockType = Type;
				}
				else if (_item == BlockItem.eHalfBomb)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eHalfBomb;
				}
				else if (_item == BlockItem.eSwitchLineH)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eSwitchLineH;
					bomb._blockType = Type;
				}
				else if (_item == BlockItem.eSwitchLineV)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eSwitchLineV;
					bomb._blockType = Type;
				}
				else if (_item == BlockItem.eSwitchLargeLineH)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eSwitchLargeLineH;
					bomb._blockType = Type;
					// Large switch lines stay on screen for 1.5 seconds and ignore later pang
					// requests.
					_pangRemoveDelay = 1.5f;
					SkipPang = true;
				}
				else if (_item == BlockItem.eSwitchLargeLineV)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eSwitchLargeLineV;
					bomb._blockType = Type;
					_pangRemoveDelay = 1.5f;
					SkipPang = true;
				}
				else if (_item == BlockItem.eSwitchDummy)
				{
					BlockBomb bomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
					bomb._uniqueIndex = _pangUniqueIndex;
					bomb._block = this;
					bomb._indexX = _indexX;
					bomb._indexY = _indexY;
					bomb._type = BlockBombType.eSwitchDummy;
				}
				// Neighbour side effects apply only to plain blocks: not armed, not special and
				// not carrying a bomb item.
				if (!_skipSideEffect && !_bombSecond && !ManagerBlock.instanse.CheckSpecialBlockType(Type, Item, BlockCheckType.Type) && !ManagerBlock.instanse.CheckBombBlock(Item))
				{
					ManagerBlock.score += ManagerBlock.instanse.BlockPangSideEffect(_indexX, _indexY, _pangUniqueIndex, _takeEffectBomb);
				}
				_spriteBody.color = Color.white;
				// Marks the block as panged so a later PANG request after a state change is
				// redirected to MOVE.
				SkipPang = true;
				if (_labelCount != null)
				{
					UnityEngine.Object.Destroy(_labelCount.gameObject);
					_labelCount = null;
				}
				if (_freezeDynamite != null)
				{
					UnityEngine.Object.Destroy(_freezeDynamite);
					_freezeDynamite = null;
				}
				if (Type == BlockType.blockBee)
				{
					UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectHoney, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					Global.AudioPlay(Global._instanse._audioBeePang, AudioPriority.eBlockPang);
					if (_effectBee[0] != null)
					{
						UnityEngine.Object.Destroy(_effectBee[0]);
					}
					if (_effectBee[1] != null)
					{
						UnityEngine.Object.Destroy(_effectBee[1]);
					}
				}
				else if (Type < BlockType.eNum)
				{
					if (Item == BlockItem.eCactus)
					{
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectCactus, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
					else if (Item == BlockItem.eSeed)
					{
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPlant, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
					else
					{
						UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectPang, _transform.position - ManagerBlock.instanse._groundMoveTransform.position, Quaternion.identity);
					}
				}
				// Score gathered by the effects above in ManagerBlock.score is shown once on this
				// block and then reset to 0; bombs and rainbows show a fixed 1000.
				if (_takeEffectBomb || _takeGameItem)
				{
					if (Item >= BlockItem.eLineV && Item <= BlockItem.eChangeRainbow)
					{
						ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, 1000, new Vector3(255f, 255f, 255f));
					}
					else if (Type == BlockType.blockKey)
					{
						ManagerGameUI.instanse.CreateComboLabel(base.transform.localPosition, ManagerBlock.instanse._scoreKey, new Vector3(255f, 255f, 255f));
					}
					else if (Type == BlockType.blockHoney)
					{
						ManagerGameUI.instanse.CreateComboLabel(base.transform.localPosition, ManagerBlock.instanse._scoreHoney, new Vector3(255f, 255f, 255f));
					}
					else if (Type != BlockType.blockLaboratoryAnimal)
					{
						ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, ManagerBlock.score + ManagerBlock.instanse._scoreNormalBlock, new Vector3(255f, 255f, 255f));
					}
					ManagerBlock.score = 0;
				}
				else if (_pangRainbow)
				{
					ManagerGameUI.instanse.CreateScoreLabel(base.transform.localPosition, ManagerBlock.score + ManagerBlock.instanse._scoreNormalBlock, new Vector3(255f, 255f, 255f));
					ManagerBlock.score = 0;
				}
			}
			else if (value == BlockState.MOVE)
			{
				// Falling always starts from rest.
				_velocity = 0f;
			}
			else if (value == BlockState.SWITCH)
			{
				_velocity = 0f;
				// Only the target moves now; the grid indices swap when the animation ends in
				// UpdateBlock.
				_targetPos = ManagerBlock.GetPosByIndex(_switchBlock._indexX, _switchBlock._indexY);
			}
			else if (value == BlockState.SWITCH_FALE)
			{
				_velocity = 0f;
				_targetPos = ManagerBlock.GetPosByIndex(_switchBlock._indexX, _switchBlock._indexY);
			}
			// Also runs after PANG processing, so the PANG timer starts at 0 and _stageBeforePos
			// holds the position at pang time.
			if (_state != value)
			{
				_stateTimer = 0f;
				_stageBeforePos = _transform.localPosition;
			}
			_state = value;
		}
	}

	/// <summary>
	/// Walks the goal UI entries and sends one FlyAnimal to the first whose collect type matches,
	/// then stops. It yields a frame per non-matching entry, so later entries are checked after the
	/// caller may have changed Type.
	/// </summary>
	private IEnumerator CreateFlyAnimal()
	{
		int i = 0;
		while (i < ManagerGameUI.instanse._listTargetUIObj.Count)
		{
			if (i < ManagerGameUI.instanse._anmimalIndex.Count)
			{
				if (ManagerBlock.instanse._data.collectType[ManagerGameUI.instanse._anmimalIndex[i]] == (int)Type && ManagerGameUI.instanse._listTargetUIObj[i]._targetCount != null)
				{
					FlyAnimal flyAnimal = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyAnimal.gameObject).GetComponent<FlyAnimal>();
					flyAnimal._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
					flyAnimal.transform.position = flyAnimal._startStart;
					flyAnimal._startEnd = ManagerGameUI.instanse._listTargetUIObj[i].transform.position;
					flyAnimal._type = Type;
					flyAnimal._collect = _collect;
					flyAnimal._sprite.spriteName = Type.ToString() + "blur";
					if (ManagerWorld.IsEventStage() && MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && MonoSingleton<ManagerData>.Instance._eventStageData[MonoSingleton<ManagerData>.Instance._eventStageData.Count - 1]._type == EventStageType.eFunasyyi && Type == BlockType.blockKangaroo)
					{
						flyAnimal._sprite.spriteName = "blockKangarooblur_funassy";
					}
					flyAnimal._sprite.MakePixelPerfect();
					break;
				}
				// Collect type 49 accepts any of the three pot kinds, all shown as a plantPot fly.
				if (ManagerBlock.instanse._data.collectType[ManagerGameUI.instanse._anmimalIndex[i]] == 49 && (Type == BlockType.waterPlantPot || Type == BlockType.applePlantPot || Type == BlockType.keyPlantPot))
				{
					FlyAnimal flyAnimal = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBlock.instanse._objFlyAnimal.gameObject).GetComponent<FlyAnimal>();
					flyAnimal._startStart = _transform.position - ManagerBlock.instanse._groundMoveTransform.position;
					flyAnimal.transform.position = flyAnimal._startStart;
					flyAnimal._startEnd = ManagerGameUI.instanse._listTargetUIObj[i].transform.position;
					flyAnimal._type = BlockType.plantPot;
					flyAnimal._collect = _collect;
					flyAnimal._sprite.spriteName = BlockType.plantPot.ToString() + "blur";
					flyAnimal._sprite.MakePixelPerfect();
					break;
				}
				yield return null;
			}
			i++;
		}
		yield return null;
	}

	/// <summary>
	/// Writing also resets the body to opaque white; UpdateBlock pulses brightness while it is
	/// true.
	/// </summary>
	public bool flash
	{
		get
		{
			return _flash;
		}
		set
		{
			_flash = value;
			_spriteBody.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	private void Awake()
	{
		_transform = base.transform;
	}

	/// <summary>
	/// Registers into the shared static list, which must already exist.
	/// </summary>
	private void Start()
	{
		_listBlock.Add(this);
	}

	/// <summary>
	/// Per-frame update called by its owner. Order: item sprite animations, flame cleanup, blink
	/// timer, fade, the state machine, rotation and scale, jump, then effects that never run during
	/// PANG.
	/// </summary>
	public void UpdateBlock()
	{
		if (_bombSecond)
		{
			_bombSecondTimer -= Global._deltaTime;
		}
		BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
		_stateTimer += Global._deltaTime;
		// Set by the state branches; the default scale later uses x = scaleRatio and y = 2 -
		// scaleRatio, so 0.8 gives 0.8 by 1.2.
		float scaleRatio = 1f;
		if (Type == BlockType.blockRainbow && _state != BlockState.PANG)
		{
			_spriteBody.spriteName = "blockRainbow01";
		}
		else if (_item == BlockItem.eBomb && _state != BlockState.PANG)
		{
			if (_BombEffect == null)
			{
				_BombEffect = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
				_BombEffect.spriteName = "boomfire_1";
				_BombEffect.transform.localPosition = new Vector3(28f, 25f, 0f);
				_BombEffect.depth = _spriteBody.depth + 1;
				_BombEffect.MakePixelPerfect();
				_BombEffect.transform.localScale = Vector3.one * 0.85f;
			}
			// The integer part of time×7 flips the flame frame about every 1/7 second, e.g. 0.2
			// seconds gives 1 and "boomfire_2".
			if ((int)(_stateTimer * 7f) % 2 == 0)
			{
				_BombEffect.spriteName = "boomfire_1";
			}
			else
			{
				_BombEffect.spriteName = "boomfire_2";
			}
			if (ManagerGame.instanse._eventType == EventStageType.eBonoBono && Type == BlockType.blockWolf)
			{
				if ((int)(_stateTimer * 7f) % 2 == 0)
				{
					_spriteBody.spriteName = "blockWolfBomb_bono";
				}
				else
				{
					_spriteBody.spriteName = "blockWolfBomb__bono";
				}
			}
		}
		else if (Type == BlockType.blockLaboratoryAnimal && _count == 1)
		{
			if ((int)(_stateTimer * 7f) % 2 == 0)
			{
				_spriteBody.spriteName = "blockLaboratoryAnimal1_0";
			}
			else
			{
				_spriteBody.spriteName = "blockLaboratoryAnimal1_1";
			}
		}
		else if (Item == BlockItem.eSmallTimeBomb && _count <= 3)
		{
			if (_BombEffect == null)
			{
				_BombEffect = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
				_BombEffect.spriteName = "boomfire_1";
				_BombEffect.transform.localPosition = new Vector3(-29f, 30f, 0f);
				_BombEffect.depth = _spriteBody.depth + 1;
				_BombEffect.MakePixelPerfect();
			}
			if ((int)(_stateTimer * 7f) % 2 == 0)
			{
				_BombEffect.spriteName = "boomfire_1";
			}
			else
			{
				_BombEffect.spriteName = "boomfire_2";
			}
		}
		else if (Item == BlockItem.eLargeTimeBomb && _count <= 3)
		{
			if (_BombEffect == null)
			{
				_BombEffect = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
				_BombEffect.spriteName = "boomfire_1";
				_BombEffect.transform.localPosition = new Vector3(-30f, 32f, 0f);
				_BombEffect.depth = _spriteBody.depth + 1;
				_BombEffect.MakePixelPerfect();
			}
			if ((int)(_stateTimer * 7f) % 2 == 0)
			{
				_BombEffect.spriteName = "boomfire_1";
			}
			else
			{
				_BombEffect.spriteName = "boomfire_2";
			}
		}
		else
		{
			// When a time bomb's count rises above 3 again, its flame is removed.
			if ((Item == BlockItem.eLargeTimeBomb || Item == BlockItem.eSmallTimeBomb) && _count > 3 && _BombEffect != null)
			{
				UnityEngine.Object.Destroy(_BombEffect.gameObject);
				_BombEffect = null;
			}
			else if (Item == BlockItem.eAppleBomb && _count <= 3)
			{
				if (_BombEffect == null)
				{
					_BombEffect = NGUITools.AddChild(_spriteBody.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
					_BombEffect.spriteName = "boomfire_1";
					_BombEffect.transform.localPosition = new Vector3(-22f, 29f, 0f);
					_BombEffect.depth = _spriteBody.depth + 1;
					_BombEffect.MakePixelPerfect();
				}
				if ((int)(_stateTimer * 7f) % 2 == 0)
				{
					_BombEffect.spriteName = "boomfire_1";
				}
				else
				{
					_BombEffect.spriteName = "boomfire_2";
				}
			}
			else if (Type == BlockType.blockBee)
			{
				// Bees wobble by ±3% and cycle three frames.
				float beeWave = Mathf.Sin(_stateTimer * 20f);
				_transform.localScale = Vector3.one * (1f + 0.03f * beeWave);
				if ((int)(_stateTimer * 7f) % 3 == 0)
				{
					_spriteBody.spriteName = "blockBee1";
				}
				else if ((int)(_stateTimer * 7f) % 3 == 1)
				{
					_spriteBody.spriteName = "blockBee2";
				}
				else
				{
					_spriteBody.spriteName = "blockBee3";
				}
			}
		}
		// Drops the flame once the item no longer uses it.
		if (_BombEffect != null && Item != BlockItem.eLargeTimeBomb && Item != BlockItem.eSmallTimeBomb && Item != BlockItem.eAppleBomb && Item != BlockItem.eBomb)
		{
			UnityEngine.Object.Destroy(_BombEffect.gameObject);
			_BombEffect = null;
		}
		if (_closeEyeTimer > 0f)
		{
			_closeEyeTimer -= Global._deltaTime;
			if (_closeEyeTimer <= 0f && Item == BlockItem.eNormal)
			{
				if (MonoSingleton<ManagerData>.Instance.IsSnoopyEvent() && Type == BlockType.blockWildpig && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsEventStage())
				{
					_spriteBody.spriteName = Type.ToString() + "_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsBingoEvent() && MonoSingleton<ManagerBingo>.Instance.IsCollaborationEvent() && ManagerGame.instanse._eventType == EventStageType.eSnoopy && ManagerWorld.IsBingoStage() && Type == BlockType.blockWildpig)
				{
					_spriteBody.spriteName = Type.ToString() + "_snoopy";
				}
				else if (MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && ManagerGame.instanse._eventType == EventStageType.eFunasyyi && ManagerWorld.IsEventStage() && Type == BlockType.blockKangaroo && (Item == BlockItem.eNormal || Item == BlockItem.eBomb || Item == BlockItem.eLineH || Item == BlockItem.eLineV))
				{
					_spriteBody.spriteName = Type.ToString() + "_funasyy";
				}
				else
				{
					_spriteBody.spriteName = Type.ToString();
				}
				_closeEyeTimer = -1f;
			}
		}
		// The fade runs over 0.4 seconds (timer grows at 2.5 per second), easing alpha from 1
		// toward 0, and stops when the timer passes 1.
		if (_changeBee)
		{
			if (Item != 0)
			{
				_spriteBody.color = Color.white;
				_changeBee = false;
			}
			if (Type == BlockType.blockBee)
			{
				_spriteBody.color = Color.white;
				_changeBee = false;
			}
			if (_spriteBodyDummy != null)
			{
				_spriteBody.color = Color.white;
				_changeBee = false;
			}
			_timer += Global._deltaTime * 2.5f;
			float fadeRatio = 1f - Mathf.Cos(_timer * Global.PI90);
			if (_timer > 1f)
			{
				_timer = 0f;
				_changeBee = false;
			}
			_alpha = Mathf.Lerp(1f, 0f, fadeRatio);
			_spriteBody.color = new Color(1f, 1f, 1f, _alpha);
		}
		if (_state == BlockState.WAIT)
		{
			_waitCount++;
			_itemMakePriority -= Global._deltaTime * 2f;
			if (_itemMakePriority < 0f)
			{
				_itemMakePriority = 0f;
			}
			// Landing bounce in the first second while velocity exceeds 0.5: a damped sine, e.g. t
			// 0.05 gives sin(1)/e^0.4 ≈ 0.56, so the block sits about 11 units off target at scale
			// 1.11.
			if (_stateTimer < 1f && _velocity > 0.5f)
			{
				float bounce = Mathf.Sin(_stateTimer * 20f) / Mathf.Exp(_stateTimer * 8f);
				_transform.localPosition = _targetPos + Vector3.up * 20f * -bounce;
				scaleRatio = 1f + 0.2f * bounce;
				BlockBackData currentBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
				if (currentBack != null)
				{
					currentBack._velocity = 0f;
				}
			}
			else
			{
				scaleRatio = 1f;
				_velocity = 0f;
			}
			if (_spriteBodyDummy != null)
			{
				UnityEngine.Object.Destroy(_spriteBodyDummy.gameObject);
				_spriteBodyDummy = null;
			}
			if (_squash)
			{
				_changeBee = false;
				if (_stateTimer > 1.5f)
				{
					_squash = false;
				}
				float squashWave = Mathf.Sin(_stateTimer * 20f) / Mathf.Exp(_stateTimer * 8f);
				_transform.localPosition = _targetPos + Vector3.up * 20f * -squashWave;
				scaleRatio = 1f + 0.5f * squashWave;
			}
			// Bomb second stage: lowers the armed count, bumps the pang index, clears SkipPang,
			// swaps the owned bomb for a half blast, and writes _item directly to skip the setter.
			// The final PANG then takes the general path and the state is locked.
			if (_item == BlockItem.eBomb && _bombSecond && _bombSecondTimer <= 0f)
			{
				_liveBombBlock--;
				_pangUniqueIndex++;
				SkipPang = false;
				if (_tempBomb != null)
				{
					UnityEngine.Object.Destroy(_tempBomb.gameObject);
				}
				_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
				_tempBomb._indexX = _indexX;
				_tempBomb._indexY = _indexY;
				_tempBomb._uniqueIndex = _pangUniqueIndex;
				_tempBomb._type = BlockBombType.eHalfBomb;
				_item = BlockItem.eNormal;
				State = BlockState.PANG;
				_skipChangeState = true;
			}
			if (_item == BlockItem.eSwitchBomb && _bombSecond && _bombSecondTimer <= 0f)
			{
				_liveBombBlock--;
				_pangUniqueIndex++;
				SkipPang = false;
				if (_tempBomb != null)
				{
					UnityEngine.Object.Destroy(_tempBomb.gameObject);
				}
				_tempBomb = NGUITools.AddChild(ManagerBlock.instanse._anchorBlock, ManagerBlock.instanse._objBomb.gameObject).GetComponent<BlockBomb>();
				_tempBomb._indexX = _indexX;
				_tempBomb._indexY = _indexY;
				_tempBomb._uniqueIndex = _pangUniqueIndex;
				_tempBomb._type = BlockBombType.eSwitchHalfBomb;
				_item = BlockItem.eNormal;
				State = BlockState.PANG;
				_skipChangeState = true;
			}
			// The twin rainbow's item becomes normal but its type stays rainbow, so the PANG path
			// spawns a plain rainbow bomb with the chosen colour.
			if (_item == BlockItem.eTwinRainbow && _bombSecond && _bombSecondTimer <= 0f)
			{
				_liveBombBlock--;
				_item = BlockItem.eNormal;
				_rainbowPangType = ManagerBlock.instanse.GetBlockCountRank();
				State = BlockState.PANG;
			}
			// True means the block has claimed a cell below or through a portal.
			if (RefleshTargetPos())
			{
				State = BlockState.MOVE;
			}
			if (ManagerBlock.IsSetClearType(GameClearType.LAVA))
			{
				// Key, honey and key-pot blocks within Lava._incIndex + 1 columns start a flicker;
				// moving further out stops it.
				if (_indexX > Lava._incIndex + 1)
				{
					onLavaWarring = false;
				}
				else if (!onLavaWarring && (Type == BlockType.blockKey || Type == BlockType.blockHoney || Type == BlockType.keyPlantPot))
				{
					OnLavaWarring();
				}
			}
		}
		else if (_state == BlockState.MOVE)
		{
			// Pinned items return straight to WAIT through the field, so the state timer is not
			// reset.
			if (Item == BlockItem.eCactus || Item == BlockItem.eLockBlock || Item == BlockItem.eLockChangeBlock || Item == BlockItem.eLockBomb || Item == BlockItem.eLockLineH || Item == BlockItem.eLockLineW || Type == BlockType.blockVine || Type == BlockType.blockVineFlower)
			{
				_state = BlockState.WAIT;
				return;
			}
			_itemMakePriority += Global._deltaTime;
			// Within 10 units of the target it tries to claim the next cell, so a long fall does
			// not stop at each cell.
			if (Vector3.Distance(_transform.localPosition, _targetPos) < 10f)
			{
				RefleshTargetPos();
			}
			if (Vector3.Distance(_transform.localPosition, _targetPos) < 1f)
			{
				bool pangByExit = false;
				if (blockBack != null)
				{
					// On landing, a key on a lock-exit cell or honey on a honey-exit cell pangs at
					// once and counts as bomb-taken.
					if (_type == BlockType.blockKey)
					{
						if (blockBack._lockExit != null)
						{
							_takeEffectBomb = true;
							State = BlockState.PANG;
							pangByExit = true;
							Global.AudioPlay(Global._instanse._audioKeyPang, AudioPriority.eOther);
							if (ManagerBlock.instanse._keyMaxStage <= Global._stageCount.Value)
							{
								ManagerBlock.instanse._keyMinStage = Global._stageCount.Value + ManagerBlock.instanse._data.probKeyMinStage;
								ManagerBlock.instanse._keyMaxStage = Global._stageCount.Value + ManagerBlock.instanse._data.probKeyMaxStage + ManagerBlock.instanse._keyCreateCount;
							}
						}
					}
					else if (_type == BlockType.blockHoney)
					{
						if (blockBack._honeyExit != null)
						{
							_takeEffectBomb = true;
							State = BlockState.PANG;
							pangByExit = true;
							Global.AudioPlay(Global._instanse._audioHoneyGet, AudioPriority.eOther);
						}
					}
					else if (_type == BlockType.blockHP20 || _type == BlockType.blockHP50 || _type == BlockType.blockSkill01)
					{
						// HP and skill blocks leave through an exit only when side effects are
						// off; pangCount 1 lets one pang finish them.
						if (!ManagerBlock.instanse._data.sideEffect && blockBack._lockExit != null)
						{
							pangCount = 1;
							State = BlockState.PANG;
							pangByExit = true;
						}
					}
				}
				if (!pangByExit)
				{
					State = BlockState.WAIT;
					_transform.localPosition = _targetPos;
					ManagerBlock.instanse.CallPangCheck();
					Global._instanse.PlayLandAudio();
				}
			}
			else
			{
				// Velocity grows at the drop-speed rate and is capped; speed is sin(velocity)×900
				// units per second, e.g. at sine 1 and 60 fps, 15 units a frame.
				_velocity += Global._deltaTime * ManagerBlock.instanse._blockDropSpeed;
				if (_velocity > Global.PI90)
				{
					_velocity = Global.PI90;
				}
				float dropSpeed = Mathf.Sin(_velocity);
				_transform.localPosition = Vector3.MoveTowards(_transform.localPosition, _targetPos, dropSpeed * Global._deltaTime * 900f);
				float distance = Vector3.Distance(_transform.localPosition, _targetPos);
				// While aligned above the target, the body is masked by distance over the cell
				// interval when the cell above is missing or not ground, so the block appears to
				// slide in.
				if (Mathf.Abs(_transform.localPosition.x - _targetPos.x) < 1f)
				{
					BlockBackData upperBack = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -1);
					if (upperBack == null)
					{
						_spriteBody.blockRatio = distance / Global._blockInterval;
						if (_spriteBodyDummy != null)
						{
							_spriteBodyDummy.blockRatio = -distance / Global._blockInterval;
						}
					}
					else if (!upperBack._ground)
					{
						_spriteBody.blockRatio = distance / Global._blockInterval;
						if (_spriteBodyDummy != null)
						{
							_spriteBodyDummy.blockRatio = -distance / Global._blockInterval;
						}
					}
					else
					{
						_spriteBody.blockRatio = 0f;
					}
					if (_spriteBodyDummy != null && _spriteBody.blockRatio == 0f)
					{
						UnityEngine.Object.Destroy(_spriteBodyDummy.gameObject);
						_spriteBodyDummy = null;
					}
				}
			}
			// Stretches the block as it speeds up, down to 0.8 by 1.2 at the cap.
			scaleRatio = 1f + -0.2f * _velocity / Global.PI90;
		}
		else if (_state == BlockState.PANG)
		{
			if (!_skipDestroy)
			{
				// Crack makers use a fixed 0.4-second removal: the cell is freed at 0.3 and the
				// object at 0.4, with a shrink then grow and fade.
				if (Item == BlockItem.eBlockCrackMaker)
				{
					_pangAlphaDelay = 0f;
					_pangRemoveDelay = 0.4f;
					if (_stateTimer >= _pangRemoveDelay - 0.1f)
					{
						PangDestroyData();
					}
					if (_stateTimer >= _pangRemoveDelay)
					{
						if (_spriteBody.enabled)
						{
							_spriteBody.enabled = false;
						}
						PangDestroyObject();
					}
					if (_stateTimer <= 0.2f)
					{
						float progress = (_stateTimer - _pangAlphaDelay) / _pangRemoveDelay;
						_spriteScale -= progress * 0.09f;
					}
					else if (_stateTimer > 0.3f)
					{
						float progress = (_stateTimer - _pangAlphaDelay) / _pangRemoveDelay;
						_spriteScale += progress * 0.07f;
						_spriteScale = Mathf.Max(_spriteScale, 1.07f);
						_spriteBody.color = new Color(1f, 1f, 1f, 1f - progress * 0.5f);
					}
				}
				else if (_pangAlphaDelay < 0f)
				{
					if (_spriteBody.enabled)
					{
						_spriteBody.enabled = false;
					}
					if (_stateTimer >= _pangRemoveDelay)
					{
						PangDestroyData();
						PangDestroyObject();
					}
				}
				else if (_stateTimer >= 0.4f + _pangAlphaDelay)
				{
					if (_spriteBody.enabled)
					{
						_spriteBody.enabled = false;
					}
					if (_stateTimer >= _pangRemoveDelay)
					{
						PangDestroyData();
						PangDestroyObject();
					}
				}
				else if (_stateTimer >= _pangAlphaDelay)
				{
					// Fades along a cosine over 0.4 seconds after the alpha delay; with a gather
					// point the fade runs 1.3 times faster while the block slides to that point.
					if (_pangGatherEffect != Vector3.zero)
					{
						float fade = Mathf.Cos(Global.PI90 * ((_stateTimer - _pangAlphaDelay) * 1.3f) / 0.4f);
						_spriteScale = Mathf.Max(fade, 0.7f);
						_spriteBody.color = new Color(1f, 1f, 1f, fade);
						_transform.localPosition = Vector3.Lerp(_stageBeforePos, _pangGatherEffect, (_stateTimer - _pangAlphaDelay) * 1.3f / 0.4f);
					}
					else
					{
						float fade = Mathf.Cos(Global.PI90 * ((_stateTimer - _pangAlphaDelay) / 0.4f));
						_spriteScale = Mathf.Max(fade, 0.4f);
						_spriteBody.color = new Color(1f, 1f, 1f, fade);
					}
				}
				// Frees the cell once the remove delay passes even while the fade runs, e.g. delay
				// 0 and remove delay 0.15 free the cell at 0.15 and destroy the object at 0.4.
				if (_stateTimer >= _pangRemoveDelay)
				{
					PangDestroyData();
				}
			}
		}
		else if (_state == BlockState.SWITCH)
		{
			// Swap progress grows at 6 per second to Global.PI90 and is eased by its sine. The
			// first of the pair to finish swaps indices and cells for both and clears both links,
			// so the partner later only enters WAIT.
			float switchRatio = _stateTimer * 6f;
			if (switchRatio > Global.PI90)
			{
				switchRatio = Global.PI90;
				State = BlockState.WAIT;
				if (_switchBlock != null)
				{
					int indexX = _switchBlock._indexX;
					int indexY = _switchBlock._indexY;
					_switchBlock._indexX = _indexX;
					_switchBlock._indexY = _indexY;
					_indexX = indexX;
					_indexY = indexY;
					ManagerBlock.GetBlockBack(_switchBlock._indexX, _switchBlock._indexY)._objBlock = _switchBlock;
					ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock = this;
					// After the swap, a switch-type partner pangs; its _switchBlock is this block,
					// so if this block is also switch-type both fire.
					if (SwitchBomb(_switchBlock))
					{
						_switchBlock.State = BlockState.PANG;
						if (SwitchBomb(_switchBlock._switchBlock))
						{
							_switchBlock._switchBlock.State = BlockState.PANG;
						}
					}
					_switchBlock._switchBlock = null;
					_switchBlock = null;
				}
				ManagerBlock.instanse.CallPangCheck();
			}
			switchRatio = Mathf.Sin(switchRatio);
			scaleRatio = 1f;
			_transform.localPosition = Vector3.Lerp(_stageBeforePos, _targetPos, switchRatio);
		}
		else if (_state == BlockState.SWITCH_FALE)
		{
			// A failed swap runs to the partner and back over 0 to π of a sine, then snaps to its
			// own cell. A horizontal swap squashes by up to 16%, a vertical one stretches by up to
			// 10%.
			float failRatio = _stateTimer * 6f;
			if (failRatio > (float)Math.PI)
			{
				failRatio = (float)Math.PI;
				_transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY);
				_targetPos = _transform.localPosition;
				State = BlockState.WAIT;
			}
			failRatio = Mathf.Sin(failRatio);
			if (Mathf.Abs(_stageBeforePos.x - _targetPos.x) > Mathf.Abs(_stageBeforePos.y - _targetPos.y))
			{
				scaleRatio = 1f - failRatio * 0.16f;
			}
			else
			{
				scaleRatio = 1f + failRatio * 0.1f;
			}
			_transform.localPosition = Vector3.Lerp(_stageBeforePos, _targetPos, failRatio);
		}
		if (_state == BlockState.SWITCH || _state == BlockState.SWITCH_FALE)
		{
			_spriteBody.cachedTransform.localRotation = Quaternion.identity;
		}
		else
		{
			// Tilts the body by up to 40 degrees while sliding sideways, e.g. half a cell off
			// target gives sin(π/2)×40 = 40.
			float offsetRatio = (_targetPos.x - _transform.localPosition.x) / Global._blockInterval;
			_spriteBody.cachedTransform.localRotation = Quaternion.Euler(Vector3.forward * Mathf.Sin(offsetRatio * (float)Math.PI) * 40f);
		}
		// Turn-head animation after a blocked swipe: width and height trade up to 30 units along
		// _turnHeadDir and the sprite nudges that way; pinned items and vines skip it.
		if (_turnHeadTimer >= 0f && Item != BlockItem.eLockChangeBlock && Item != BlockItem.eLockBlock && Type != BlockType.blockVine && Type != BlockType.blockVineFlower)
		{
			_turnHeadTimer += Global._deltaTime * 3f;
			if (_turnHeadTimer >= 1f)
			{
				_turnHeadTimer = -1f;
				_spriteBody.width = 78;
				_spriteBody.height = 78;
				_spriteBody.cachedTransform.localPosition = Vector3.zero;
				if (Type == BlockType.plantPot || Type == BlockType.applePlantPot || Type == BlockType.keyPlantPot)
				{
					_spriteBody.cachedTransform.localPosition += Vector3.down * 39f;
					_spriteBody.MakePixelPerfect();
				}
			}
			else
			{
				float turnCurve = ManagerBlock.instanse._curveBlockTurnHead.Evaluate(_turnHeadTimer);
				int baseHeight = 78;
				// Taller pot stages use a taller base height so the squash keeps their
				// proportions.
				if (Type == BlockType.plantPot && _pangCount > 2)
				{
					baseHeight = 94;
				}
				else if (Type == BlockType.applePlantPot && _pangCount == 2)
				{
					baseHeight = 84;
				}
				else if (Type == BlockType.applePlantPot && _pangCount == 3)
				{
					baseHeight = 102;
				}
				if (_turnHeadDir.x == 0f)
				{
					if (_turnHeadDir.y > 0f)
					{
						_spriteBody.width = 78 + (int)(turnCurve * 30f);
						_spriteBody.height = baseHeight - (int)(turnCurve * 30f);
					}
					else
					{
						_spriteBody.width = 78 + (int)(turnCurve * 30f);
						_spriteBody.height = baseHeight - (int)(turnCurve * 30f);
					}
				}
				else if (_turnHeadDir.x > 0f)
				{
					_spriteBody.width = 78 - (int)(turnCurve * 30f);
					_spriteBody.height = baseHeight + (int)(turnCurve * 30f);
				}
				else
				{
					_spriteBody.width = 78 - (int)(turnCurve * 30f);
					_spriteBody.height = baseHeight + (int)(turnCurve * 30f);
				}
				_spriteBody.cachedTransform.localPosition = _turnHeadDir * 15f * turnCurve;
				if (Type == BlockType.plantPot || Type == BlockType.applePlantPot)
				{
					_spriteBody.cachedTransform.localPosition += Vector3.down * 39f;
				}
			}
		}
		else if (scaleRatio == 1f && _item == BlockItem.eLineV)
		{
			// Line items pulse idle, 5% bigger and 10% smaller along their axis, with the other
			// axis mirrored.
			_effectTimer += Global._deltaTime;
			float pulse = Mathf.Sin(_effectTimer * 5f);
			if (pulse > 0f)
			{
				pulse = 1f + pulse * 0.05f;
			}
			else
			{
				pulse = 1f + pulse * 0.1f;
			}
			_spriteBody.cachedTransform.localScale = new Vector3(pulse * _spriteScale, (2f - pulse) * _spriteScale, 1f);
		}
		else if (scaleRatio == 1f && _item == BlockItem.eLineH)
		{
			_effectTimer += Global._deltaTime;
			float pulse = Mathf.Sin(_effectTimer * 5f);
			if (pulse > 0f)
			{
				pulse = 1f + pulse * 0.05f;
			}
			else
			{
				pulse = 1f + pulse * 0.1f;
			}
			_spriteBody.cachedTransform.localScale = new Vector3((2f - pulse) * _spriteScale, pulse * _spriteScale, 1f);
		}
		else if (scaleRatio == 1f && _item == BlockItem.eBomb)
		{
			if (!_bombSecond)
			{
				float bombScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * 3f)) * 0.07f;
				_spriteBody.cachedTransform.localScale = new Vector3(bombScale * _spriteScale, bombScale * _spriteScale, 1f);
			}
		}
		else if (scaleRatio == 1f && (Item == BlockItem.eSmallTimeBomb || Item == BlockItem.eLargeTimeBomb || Item == BlockItem.eAppleBomb) && IceCount < 2)
		{
			// Time and apple bombs pulse faster as they near zero: 3 normally, 12 at 3 or less, 18
			// at 1; heavy ice (2 or more) stops the pulse.
			float pulseSpeed = 3f;
			if (_count == 1)
			{
				pulseSpeed = 18f;
			}
			else if (_count <= 3)
			{
				pulseSpeed = 12f;
			}
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * pulseSpeed)) * 0.07f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f) * _timeBombDecTime;
			_timeBombDecTime += Global._deltaTime * 2f;
			if (_timeBombDecTime > 1f)
			{
				_timeBombDecTime = 1f;
			}
		}
		else if (scaleRatio == 1f && Item == BlockItem.eSeed && IceCount < 2)
		{
			float pulseSpeed = 3f;
			if (_count == 1)
			{
				pulseSpeed = 18f;
			}
			else if (_count <= 2)
			{
				pulseSpeed = 12f;
			}
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * pulseSpeed)) * 0.07f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f) * _timeBombDecTime;
			_timeBombDecTime += Global._deltaTime * 2f;
			if (_timeBombDecTime > 1f)
			{
				_timeBombDecTime = 1f;
			}
		}
		else if (scaleRatio == 1f && _type == BlockType.blockLaboratoryAnimal && _count == 1)
		{
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * 3f)) * 0.07f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f);
		}
		else if (scaleRatio == 1f && Type == BlockType.blockApple && bonusCount == -3)
		{
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * 5f)) * 0.035f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f);
		}
		else if (rockBlockSquash)
		{
			// Lock-block squash: a damped sine for 1.5 seconds, then scale 1.
			rockEventTimer += Global._deltaTime;
			float squashWave = Mathf.Sin(rockEventTimer * 20f) / Mathf.Exp(rockEventTimer * 8f);
			scaleRatio = 1f + 0.3f * squashWave;
			_spriteBody.transform.localScale = Vector3.one * scaleRatio;
			if (rockEventTimer > 1.5f)
			{
				rockBlockSquash = false;
				_spriteBody.transform.localScale = Vector3.one;
			}
		}
		else if (changeRockBlockType)
		{
			// Lock-change pulse: the new colour sprite appears after 0.125 seconds and the normal
			// look returns after 0.25.
			rockEventTimer += Global._deltaTime;
			float changeWave = Mathf.Cos(rockEventTimer * Global.PI90 * 4f * 4f);
			scaleRatio = (1f + changeWave) * 0.5f;
			_spriteBody.transform.localScale = Vector3.one * scaleRatio;
			_spriteBody.color = new Color(1f, 1f, 1f, changeWave);
			if (rockEventTimer > 0.25f)
			{
				changeRockBlockType = false;
				_spriteBody.transform.localScale = Vector3.one;
				_spriteBody.color = Color.white;
				_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
			}
			else if (rockEventTimer > 0.125f)
			{
				_spriteBody.spriteName = "Rockblock" + ManagerBlock.instanse.GetAttribute(Type);
			}
		}
		else
		{
			_spriteBody.cachedTransform.localScale = new Vector3(scaleRatio * _spriteScale, (2f - scaleRatio) * _spriteScale, 1f);
		}
		// When an apple is neither turning nor jumping, its size and offset are reset to the cell
		// default.
		if (_turnHeadTimer == -1f && _jumpTimer == 0f && _type == BlockType.blockApple)
		{
			_spriteBody.width = 78;
			_spriteBody.height = 78;
			_spriteBody.cachedTransform.localPosition = Vector3.zero;
		}
		// Jump timer falls at 1.2 per second (2 in race mode); the curve lifts the body up to 30
		// units while a damped wobble squashes it.
		if (_jumpTimer > 0f)
		{
			if (ManagerBlock.IsSetClearType(GameClearType.RACE))
			{
				_jumpTimer -= Global._deltaTime * 2f;
			}
			else
			{
				_jumpTimer -= Global._deltaTime * 1.2f;
			}
			if (!_jumpEnd && _jumpTimer < 0.7f)
			{
				_jumpTimer = 0.7f;
			}
			float t = ManagerBlock.instanse._curveBlockJump.Evaluate(1f - _jumpTimer);
			_spriteBody.cachedTransform.localPosition = Vector3.up * 30f * t;
			float jumpWave = Mathf.Sin(Time.time * 20f) / Mathf.Exp((1f - _jumpTimer) * 3f);
			_spriteBody.cachedTransform.localScale = new Vector3(1f + 0.4f * jumpWave, 1f - 0.4f * jumpWave, 1f);
			if (_shadowBody != null)
			{
				_shadowBody.cachedTransform.localScale = Vector3.one * (1f - t * 0.1f);
				// On landing the body goes to depth 2 over ground or 60 otherwise, its attached
				// labels follow, and the shadow is removed.
				if (_jumpTimer <= 0f)
				{
					BlockBackData landBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
					if (landBack != null && landBack._ground)
					{
						_spriteBody.depth = 2;
					}
					else
					{
						_spriteBody.depth = 60;
					}
					_spriteBody.cachedTransform.localPosition = Vector3.zero;
					_spriteBody.MakePixelPerfect();
					if (_labelCount != null)
					{
						_labelCount.depth = _spriteBody.depth + 1;
					}
					if (_spriteCherry != null)
					{
						_spriteCherry.depth = _spriteBody.depth + 1;
					}
					if (_textPlusCount != null)
					{
						_textPlusCount.depth = _spriteBody.depth + 1;
					}
					UnityEngine.Object.Destroy(_shadowBody.gameObject);
					_shadowBody = null;
				}
			}
		}
		// None of the idle pulses below may override the pang fade.
		if (_state == BlockState.PANG)
		{
			return;
		}
		// An armed bomb pulses fast between 0.7 and 1.1 until its second stage.
		if (_bombSecond && _item == BlockItem.eBomb)
		{
			float bombScale = 0.7f + Mathf.Abs(Mathf.Sin(_stateTimer * 19f)) * 0.4f;
			_spriteBody.cachedTransform.localScale = new Vector3(bombScale * _spriteScale, bombScale * _spriteScale, 1f);
		}
		else if (_bombSecond && _item == BlockItem.eSwitchBomb)
		{
			float bombScale = 0.7f + Mathf.Abs(Mathf.Sin(_stateTimer * 19f)) * 0.4f;
			_spriteBody.cachedTransform.localScale = new Vector3(bombScale * _spriteScale, bombScale * _spriteScale, 1f);
		}
		else if ((_item == BlockItem.eSmallTimeBomb || _item == BlockItem.eLargeTimeBomb || _item == BlockItem.eAppleBomb) && IceCount < 2)
		{
			float pulseSpeed = 3f;
			if (_count == 1)
			{
				pulseSpeed = 18f;
			}
			else if (_count <= 3)
			{
				pulseSpeed = 12f;
			}
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * pulseSpeed)) * 0.07f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f) * _timeBombDecTime;
			_timeBombDecTime += Global._deltaTime * 2f;
			if (_timeBombDecTime > 1f)
			{
				_timeBombDecTime = 1f;
			}
		}
		else if (_item == BlockItem.eSeed && IceCount < 2)
		{
			float pulseSpeed = 3f;
			if (_count == 1)
			{
				pulseSpeed = 18f;
			}
			else if (_count <= 2)
			{
				pulseSpeed = 12f;
			}
			float pulseScale = 1f + Mathf.Abs(Mathf.Sin(_stateTimer * pulseSpeed)) * 0.07f;
			_spriteBody.cachedTransform.localScale = new Vector3(pulseScale * _spriteScale, pulseScale * _spriteScale, 1f) * _timeBombDecTime;
			_timeBombDecTime += Global._deltaTime * 2f;
			if (_timeBombDecTime > 1f)
			{
				_timeBombDecTime = 1f;
			}
		}
		else if (_bombSecond && _item == BlockItem.eTwinRainbow)
		{
			float brightness = 0.7f + Mathf.Sin(Time.time * 30f) * 0.3f;
			_spriteBody.color = new Color(brightness, brightness, brightness, 1f);
		}
		if (_flash)
		{
			float brightness = 0.85f + Mathf.Sin(Time.time * 10f) * 0.15f;
			_spriteBody.color = new Color(brightness, brightness, brightness, 1f);
		}
	}

	/// <summary>
	/// Flickers the body while onLavaWarring holds, then restores white.
	/// </summary>
	private IEnumerator CoWarring()
	{
		while (onLavaWarring)
		{
			_spriteBody.color = Color.white * (0.8f + Mathf.Sin(Time.time * 50f) * 0.2f);
			yield return null;
		}
		_spriteBody.color = Color.white;
		yield return null;
	}

	/// <summary>
	/// Each call starts another coroutine; UpdateBlock calls it only while the flag is false.
	/// </summary>
	public void OnLavaWarring()
	{
		onLavaWarring = true;
		StartCoroutine(CoWarring());
	}

	/// <summary>
	/// Starts a held jump: a shadow copy is made at depth 3, the body is lifted 25 depth units, and
	/// the jump stops at 0.7 until JummpEnd.
	/// </summary>
	public void JummpStart()
	{
		_jumpEnd = false;
		if (_shadowBody == null)
		{
			_shadowBody = NGUITools.AddChild(base.gameObject, _spriteBody.gameObject).GetComponent<UISprite>();
			_shadowBody.color = new Color(0f, 0f, 0f, 0.4f);
			_shadowBody.depth = 3;
			_spriteBody.depth += 25;
		}
		_jumpTimer = 1f;
	}

	public void JummpEnd()
	{
		_jumpEnd = true;
	}

	/// <summary>
	/// Same as JummpStart but lands by itself without waiting for JummpEnd.
	/// </summary>
	public void JummpStartAuto()
	{
		_jumpEnd = true;
		if (_shadowBody == null)
		{
			_shadowBody = NGUITools.AddChild(base.gameObject, _spriteBody.gameObject).GetComponent<UISprite>();
			_shadowBody.color = new Color(0f, 0f, 0f, 0.4f);
			_shadowBody.depth = 3;
			_spriteBody.depth += 25;
		}
		_jumpTimer = 1f;
	}

	/// <summary>
	/// Turns swipe movement into a swap. It returns while the board is busy, failed, cleared,
	/// paused or has no moves, time or targets left, and during battle mode unless the battle is
	/// live. A valid swipe makes the two blocks SWITCH or SWITCH_FALE.
	/// </summary>
	public void BlockDrag(Vector2 delta)
	{
		ManagerBlock.instanse.ClearMatchList();
		if (!_drag)
		{
			return;
		}
		if (ManagerGame.instanse.stageFailTimeBomb)
		{
			return;
		}
		if (ManagerGame.instanse.stageFailSlime)
		{
			return;
		}
		if (ManagerBlock.GetBlockBack(_indexX, _indexY)._netPlants != null)
		{
			return;
		}
		if (FlyGameItem.instance != null)
		{
			return;
		}
		if (ManagerGame.State != GameState.ePlay || Global._moveCount.Value == 0 || Global._limitTime.Value == 0)
		{
			return;
		}
		if (ManagerBlock._failType != GameFailType.eTimer && !ManagerBlock.instanse.CheckState())
		{
			return;
		}
		if (BlockBomb._liveCount > 0 || ManagerGame.instanse.isStageClear)
		{
			return;
		}
		if (Door.instanse != null && Door.instanse.IsCrear())
		{
			return;
		}
		if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
		{
			if (!ManagerBlock._endBattleEvent)
			{
				return;
			}
			if (ManagerBattle.instance != null)
			{
				bool allDead = true;
				for (int i = 0; i < ManagerBattle.instance._blockList.Count; i++)
				{
					if (ManagerBattle.instance._blockList[i]._life > 0)
					{
						allDead = false;
						break;
					}
				}
				if (allDead)
				{
					return;
				}
				if (ManagerBattle.instance._enemyList.Count == 0)
				{
					return;
				}
			}
		}
		// Only a single touch may swipe, unless a tutorial is running.
		if (Global._touchCount != 1 && StageTutorial.instanse == null)
		{
			return;
		}
		_dragDelta += delta;
		float absX = Mathf.Abs(_dragDelta.x);
		float absY = Mathf.Abs(_dragDelta.y);
		BlockBackData targetBack = null;
		// The dominant axis must pass 6 units; the neighbour must exist, no wall may sit between
		// the cells, and horizontal moves must stay in the minWCount..maxWCount range.
		if (absX > absY && absX > 6f)
		{
			if (_dragDelta.x > 0f)
			{
				if (ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY) != null && ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY, 1, 0) != null && !ManagerBlock.GetBlockBack(_indexX, _indexY)._sideBlockRight && !ManagerBlock.GetBlockBack(_indexX, _indexY, 1, 0)._sideBlockLeft && _indexX + 1 < Global.maxWCount)
				{
					targetBack = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, 0);
				}
				_turnHeadDir = Vector3.right;
			}
			else
			{
				if (ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY) != null && ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY, -1, 0) != null && !ManagerBlock.GetBlockBack(_indexX, _indexY)._sideBlockLeft && !ManagerBlock.GetBlockBack(_indexX, _indexY, -1, 0)._sideBlockRight && _indexX > Global.minWCount)
				{
					targetBack = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, 0);
				}
				_turnHeadDir = Vector3.left;
			}
		}
		else if (absY > 6f && absX < absY)
		{
			// Screen up means row -1 in the grid, so positive y targets the cell above.
			if (_dragDelta.y > 0f)
			{
				if (ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY) != null && ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY, 0, -1) != null && !ManagerBlock.GetBlockBack(_indexX, _indexY)._sideBlockUp && !ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -1)._sideBlockDown)
				{
					targetBack = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, -1);
				}
				_turnHeadDir = Vector3.up;
			}
			else
			{
				if (ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY) != null && ManagerBlock.GetBlockBackCheckExtend(_indexX, _indexY, 0, 1) != null && !ManagerBlock.GetBlockBack(_indexX, _indexY)._sideBlockDown && !ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 1)._sideBlockUp)
				{
					targetBack = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 1);
				}
				_turnHeadDir = Vector3.down;
			}
		}
		Block targetBlock = null;
		if (targetBack != null && targetBack._objBlock != null)
		{
			targetBlock = targetBack._objBlock;
		}
		// The swipe direction is recorded even when refused, so a locked direction still turns the
		// head on release.
		if (_allowedDir != Vector3.zero && _allowedDir != _turnHeadDir)
		{
			return;
		}
		if (targetBack != null)
		{
			BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
			if (targetBlock != null)
			{
				BlockBackData blockBack2 = ManagerBlock.GetBlockBack(targetBlock._indexX, targetBlock._indexY);
				// Slime on either cell blocks the swap.
				if (blockBack != null && blockBack2 != null && (blockBack._slime != null || blockBack2._slime != null))
				{
					return;
				}
			}
			// Neither block may be a cactus, lock, lock-bomb or lock-line item, or a vine; both
			// cells must be ground, and the target may not hold net plants.
			if (targetBack._objBlock != null && targetBack._objBlock.Item != BlockItem.eCactus && Item != BlockItem.eCactus && targetBack._objBlock.Item != BlockItem.eLockBlock && Item != BlockItem.eLockBlock && targetBack._objBlock.Item != BlockItem.eLockChangeBlock && Item != BlockItem.eLockChangeBlock && targetBack._objBlock.Type != BlockType.blockVine && Type != BlockType.blockVine && targetBack._objBlock.Type != BlockType.blockVineFlower && Type != BlockType.blockVineFlower && targetBack._objBlock.Item != BlockItem.eLockBomb && targetBack._objBlock.Item != BlockItem.eLockLineH && targetBack._objBlock.Item != BlockItem.eLockLineW && Item != BlockItem.eLockBomb && Item != BlockItem.eLockLineH && Item != BlockItem.eLockLineW && ManagerBlock.GetBlockBack(_indexX, _indexY)._ground && targetBack._ground && targetBack._netPlants == null)
			{
				if (State == BlockState.WAIT && targetBack._objBlock.State == BlockState.WAIT)
				{
					// PangCheckSwitch decides if the swap makes a match; if not, both play the
					// failed swap and no move is spent.
					if (ManagerBlock.instanse.PangCheckSwitch(this, targetBack._objBlock))
					{
						// In move-count stages a swap first uses up door ice (outside lava),
						// making the freeze dynamite when the ice runs out; only with no ice is a
						// move spent.
						if (Global._moveCount.Value > 0 && ManagerBlock._failType == GameFailType.eMoveCount)
						{
							if (Global.iceCount > 0)
							{
								if (!ManagerBlock.IsSetClearType(GameClearType.LAVA))
								{
									Global.iceCount--;
									UnityEngine.Object.Instantiate(ManagerBlock.instanse._effectCountICe, Door.instanse._iceSprite.transform.position + new Vector3(0.08f, -0.01f, 0f), Quaternion.identity);
									Door.instanse.shakeDoor();
									Door.instanse.refreshIce();
									if (Global.iceCount < 1)
									{
										ManagerBlock.instanse.makeFreezeDynamite(false);
									}
								}
							}
							else
							{
								Global._moveCount.Value--;
							}
						}
						// The priorities mark this block as the dragged one and the partner as
						// second.
						_itemMakePriority = 1000f;
						_switchBlock = targetBack._objBlock;
						_switchBlock._itemMakePriority = 999f;
						State = BlockState.SWITCH;
						targetBack._objBlock._switchBlock = this;
						targetBack._objBlock.State = BlockState.SWITCH;
						ManagerBlock.instanse.subState = SubState.eMove;
						Global.AudioPlay(Global._instanse._audioSwitch, AudioPriority.eOther);
						_actionCantMove = 0;
					}
					else
					{
						_switchBlock = targetBack._objBlock;
						State = BlockState.SWITCH_FALE;
						targetBack._objBlock._switchBlock = this;
						targetBack._objBlock.State = BlockState.SWITCH_FALE;
						Global.AudioPlay(Global._instanse._audioSwitchFail, AudioPriority.eOther);
						_actionCantMove = 0;
					}
				}
			}
			else
			{
				_actionCantMove = 1;
			}
		}
		else
		{
			_actionCantMove = 1;
		}
	}

	/// <summary>
	/// A press clears any drag and selects this block if none is selected and swaps are allowed; a
	/// release clears the selection and plays the turn head if the last swipe was blocked.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			_actionCantMove = 0;
		}
		_dragDelta = Vector2.zero;
		if (ManagerGame.State == GameState.ePlay && Global._moveCount.Value != 0)
		{
			if (isPressed)
			{
				if (ManagerBlock.instanse.CanBlockSwitch() && ManagerBlock.instanse._selectBlock == null)
				{
					ManagerBlock.instanse._selectBlock = this;
				}
			}
			else
			{
				ManagerBlock.instanse._selectBlock = null;
				if (_actionCantMove == 1)
				{
					_turnHeadTimer = 0f;
				}
			}
		}
	}

	/// <summary>
	/// Key and animal-call blocks report that they cannot pang; every other type can.
	/// </summary>
	public bool CanPang()
	{
		if (_type == BlockType.blockKey || _type == BlockType.blockAnimalCall)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// A cell can take a falling block only if it is movable and empty; a pinned occupant (cactus,
	/// lock, vine) always blocks it.
	/// </summary>
	private bool CanMove(BlockBackData in_back)
	{
		if (in_back._objBlock != null && (in_back._objBlock.Item == BlockItem.eCactus || in_back._objBlock.Item == BlockItem.eLockBlock || in_back._objBlock.Item == BlockItem.eLockChangeBlock || in_back._objBlock.Type == BlockType.blockVine || in_back._objBlock.Type == BlockType.blockVineFlower || in_back._objBlock.Item == BlockItem.eLockBomb || in_back._objBlock.Item == BlockItem.eLockLineH || in_back._objBlock.Item == BlockItem.eLockLineW))
		{
			return false;
		}
		if (in_back._move && in_back._objBlock == null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks if a down-left slide is blocked by walls around the 2×2 square: blockBack is left,
	/// blockBack2 below-left, blockBack3 this cell, blockBack4 below. Any two wall segments that
	/// seal the corner between them return false.
	/// </summary>
	private bool CheckTargetPosLeftSide(int in_indexX, int in_indexY)
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(in_indexX, in_indexY, -1, 0);
		BlockBackData blockBack2 = ManagerBlock.GetBlockBack(in_indexX, in_indexY, -1, 1);
		BlockBackData blockBack3 = ManagerBlock.GetBlockBack(in_indexX, in_indexY);
		BlockBackData blockBack4 = ManagerBlock.GetBlockBack(in_indexX, in_indexY, 0, 1);
		if (blockBack3._sideBlockLeft)
		{
			if (blockBack3._sideBlockDown)
			{
				return false;
			}
			if (blockBack2 != null && blockBack2._sideBlockRight)
			{
				return false;
			}
			if (blockBack4 != null && (blockBack4._sideBlockLeft || blockBack4._sideBlockUp))
			{
				return false;
			}
		}
		if (blockBack3._sideBlockDown)
		{
			if (blockBack3._sideBlockLeft)
			{
				return false;
			}
			if (blockBack != null && (blockBack._sideBlockRight || blockBack._sideBlockDown))
			{
				return false;
			}
			if (blockBack2 != null && blockBack2._sideBlockUp)
			{
				return false;
			}
		}
		if (blockBack != null)
		{
			if (blockBack._sideBlockDown)
			{
				if (blockBack3._sideBlockDown)
				{
					return false;
				}
				if (blockBack4 != null && (blockBack4._sideBlockUp || blockBack4._sideBlockLeft))
				{
					return false;
				}
				if (blockBack2 != null && blockBack2._sideBlockRight)
				{
					return false;
				}
			}
			if (blockBack._sideBlockRight)
			{
				if (blockBack3._sideBlockDown)
				{
					return false;
				}
				if (blockBack4 != null && (blockBack4._sideBlockUp || blockBack4._sideBlockLeft))
				{
					return false;
				}
				if (blockBack2 != null && blockBack2._sideBlockRight)
				{
					return false;
				}
			}
		}
		if (blockBack2 != null)
		{
			if (blockBack2._sideBlockUp)
			{
				if (blockBack2._sideBlockRight)
				{
					return false;
				}
				if (blockBack3._sideBlockDown)
				{
					return false;
				}
				if (blockBack4 != null && (blockBack4._sideBlockLeft || blockBack4._sideBlockUp))
				{
					return false;
				}
			}
			if (blockBack2._sideBlockRight)
			{
				if (blockBack2._sideBlockUp)
				{
					return false;
				}
				if (blockBack3._sideBlockLeft)
				{
					return false;
				}
				if (blockBack != null && (blockBack._sideBlockDown || blockBack._sideBlockRight))
				{
					return false;
				}
			}
		}
		if (blockBack4 != null)
		{
			if (blockBack4._sideBlockUp)
			{
				if (blockBack3._sideBlockLeft)
				{
					return false;
				}
				if (blockBack != null && (blockBack._sideBlockRight || blockBack._sideBlockDown))
				{
					return false;
				}
				if (blockBack2 != null && blockBack2._sideBlockUp)
				{
					return false;
				}
			}
			if (blockBack4._sideBlockLeft)
			{
				if (blockBack3._sideBlockLeft)
				{
					return false;
				}
				if (blockBack != null && (blockBack._sideBlockRight || blockBack._sideBlockDown))
				{
					return false;
				}
				if (blockBack2 != null && blockBack2._sideBlockUp)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Mirror of the left check for a down-right slide: blockBack is this cell, blockBack2 right,
	/// blockBack3 below, blockBack4 below-right.
	/// </summary>
	private bool CheckTargetPosRightSide(int in_indexX, int in_indexY)
	{
		BlockBackData blockBack = ManagerBlock.GetBlockBack(in_indexX, in_indexY);
		BlockBackData blockBack2 = ManagerBlock.GetBlockBack(in_indexX, in_indexY, 1, 0);
		BlockBackData blockBack3 = ManagerBlock.GetBlockBack(in_indexX, in_indexY, 0, 1);
		BlockBackData blockBack4 = ManagerBlock.GetBlockBack(in_indexX, in_indexY, 1, 1);
		if (blockBack._sideBlockRight)
		{
			if (blockBack._sideBlockDown)
			{
				return false;
			}
			if (blockBack3 != null && (blockBack3._sideBlockUp || blockBack3._sideBlockRight))
			{
				return false;
			}
			if (blockBack4 != null && blockBack4._sideBlockLeft)
			{
				return false;
			}
		}
		if (blockBack._sideBlockDown)
		{
			if (blockBack._sideBlockRight)
			{
				return false;
			}
			if (blockBack2 != null && (blockBack2._sideBlockLeft || blockBack2._sideBlockDown))
			{
				return false;
			}
			if (blockBack4 != null && blockBack4._sideBlockUp)
			{
				return false;
			}
		}
		if (blockBack2 != null)
		{
			if (blockBack2._sideBlockDown)
			{
				if (blockBack4 != null && blockBack4._sideBlockLeft)
				{
					return false;
				}
				if (blockBack._sideBlockDown)
				{
					return false;
				}
				if (blockBack3 != null && (blockBack3._sideBlockUp || blockBack3._sideBlockRight))
				{
					return false;
				}
			}
			if (blockBack2._sideBlockLeft)
			{
				if (blockBack._sideBlockDown)
				{
					return false;
				}
				if (blockBack3 != null && (blockBack3._sideBlockUp || blockBack3._sideBlockRight))
				{
					return false;
				}
				if (blockBack4 != null && blockBack4._sideBlockLeft)
				{
					return false;
				}
			}
		}
		if (blockBack3 != null)
		{
			if (blockBack3._sideBlockRight)
			{
				if (blockBack._sideBlockRight)
				{
					return false;
				}
				if (blockBack2 != null && (blockBack2._sideBlockLeft || blockBack2._sideBlockDown))
				{
					return false;
				}
				if (blockBack4 != null && blockBack4._sideBlockUp)
				{
					return false;
				}
			}
			if (blockBack3._sideBlockUp)
			{
				if (blockBack._sideBlockRight)
				{
					return false;
				}
				if (blockBack2 != null && (blockBack2._sideBlockLeft || blockBack2._sideBlockDown))
				{
					return false;
				}
				if (blockBack4 != null && blockBack4._sideBlockUp)
				{
					return false;
				}
			}
		}
		if (blockBack4 != null)
		{
			if (blockBack4._sideBlockUp)
			{
				if (blockBack._sideBlockDown)
				{
					return false;
				}
				if (blockBack3 != null && (blockBack3._sideBlockUp || blockBack3._sideBlockRight))
				{
					return false;
				}
				if (blockBack4._sideBlockLeft)
				{
					return false;
				}
			}
			if (blockBack4._sideBlockLeft)
			{
				if (blockBack._sideBlockRight)
				{
					return false;
				}
				if (blockBack2 != null && (blockBack2._sideBlockLeft || blockBack2._sideBlockDown))
				{
					return false;
				}
				if (blockBack4._sideBlockUp)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Tries to claim a new cell in this order: portal, straight down, gap skip (flow 1 or 3), then
	/// diagonal left and right (flow 0 or 3). On success it moves ownership, hands this velocity to
	/// the emptied cell, carries any slime along and returns true.
	/// </summary>
	private bool RefleshTargetPos()
	{
		if (ManagerBlock.GetBlockBack(_indexX, _indexY)._netPlants != null)
		{
			return false;
		}
		if (!_move)
		{
			return false;
		}
		if (ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock != null && (ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eCactus || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Type == BlockType.blockVine || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Type == BlockType.blockVineFlower || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eLockBlock || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eLockChangeBlock || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eLockBomb || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eLockLineH || ManagerBlock.GetBlockBack(_indexX, _indexY)._objBlock.Item == BlockItem.eLockLineW))
		{
			return false;
		}
		BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
		// A block on an active entry portal whose exit cell is free and movable jumps to the exit,
		// drawn starting one cell above it, with a dummy body left at the entry for the slide.
		if (blockBack != null && blockBack._potal != null && !Global._portalPause && blockBack._potal._potal_In && blockBack._potal._friendPoral != null)
		{
			BlockBackData blockBack2 = ManagerBlock.GetBlockBack(blockBack._potal._friendPoral._indexX, blockBack._potal._friendPoral._indexY);
			if (blockBack2._objBlock == null && blockBack2._move)
			{
				_targetPos = ManagerBlock.GetPosByIndex(blockBack._potal._friendPoral._indexX, blockBack._potal._friendPoral._indexY);
				if (_spriteBodyDummy == null)
				{
					_spriteBodyDummy = NGUITools.AddChild(base.gameObject, _spriteBody.gameObject).GetComponent<UISprite>();
					_spriteBodyDummy.cachedTransform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY + 1) - _targetPos;
				}
				_transform.localPosition = ManagerBlock.GetPosByIndex(blockBack._potal._friendPoral._indexX, blockBack._potal._friendPoral._indexY - 1);
				_spriteBody.blockRatio = 1f;
				blockBack._objBlock = null;
				blockBack._velocity = _velocity;
				blockBack2._objBlock = this;
				_indexX = blockBack._potal._friendPoral._indexX;
				_indexY = blockBack._potal._friendPoral._indexY;
				if (Type == BlockType.keyPlantPot || Type == BlockType.blockEvent || Type == BlockType.blockTreasure)
				{
					_spriteBody.depth = _indexY + 5;
				}
				// Portal loop check: after two different portals are recorded, each repeat raises
				// the count; more than one repeat pauses all portals and resets the record, e.g.
				// A, B, A, B pauses on the last step.
				if (_potal == null)
				{
					_potal = blockBack._potal;
				}
				else if (_potal2 == null && _potal != blockBack._potal)
				{
					_potal2 = blockBack._potal;
				}
				else if (_potal == blockBack._potal || _potal2 == blockBack._potal)
				{
					_potalCount++;
					if (_potalCount > 1)
					{
						Global._portalPause = true;
						_potal = null;
						_potal2 = null;
						_potalCount = 0;
					}
				}
				else if (_potal != blockBack._potal && _potal2 != blockBack._potal)
				{
					_potal = blockBack._potal;
					_potal2 = null;
					_potalCount = 0;
				}
				if (blockBack._slime != null)
				{
					blockBack2._slime = blockBack._slime;
					blockBack2._slime._indexX = _indexX;
					blockBack2._slime._indexY = _indexY;
					blockBack._slime = null;
				}
				return true;
			}
		}
		BlockBackData blockBack3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 1);
		if (blockBack3 != null && CanMove(blockBack3) && !ManagerBlock.GetBlockBack(_indexX, _indexY)._sideBlockDown && !ManagerBlock.GetBlockBack(_indexX, _indexY, 0, 1)._sideBlockUp)
		{
			_targetPos = ManagerBlock.GetPosByIndex(_indexX, _indexY + 1);
			BlockBackData blockBack4 = ManagerBlock.GetBlockBack(_indexX, _indexY);
			blockBack4._objBlock = null;
			blockBack4._velocity = _velocity;
			blockBack3._objBlock = this;
			_indexY++;
			if (Type == BlockType.keyPlantPot || Type == BlockType.blockEvent || Type == BlockType.blockTreasure)
			{
				_spriteBody.depth = _indexY + 5;
			}
			if (blockBack4._slime != null)
			{
				blockBack4._slime._indexX = _indexX;
				blockBack4._slime._indexY = _indexY;
				blockBack3._slime = blockBack4._slime;
				blockBack4._slime = null;
			}
			return true;
		}
		// Gap skip: looks downward for the first empty movable ground cell whose upper neighbour
		// exists and is not ground, places the block just above it and leaves a dummy at the old
		// height.
		if (ManagerBlock.instanse._data.flow == 1 || ManagerBlock.instanse._data.flow == 3)
		{
			int offset = 1;
			blockBack3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset);
			if (blockBack3 != null && !blockBack3._ground)
			{
				while (true)
				{
					offset++;
					blockBack3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset);
					if (blockBack3 == null)
					{
						break;
					}
					if (!blockBack3._move || blockBack3._objBlock != null || !blockBack3._ground || ManagerBlock.GetBlockBack(blockBack3._indexX, blockBack3._indexY, 0, -1) == null || ManagerBlock.GetBlockBack(blockBack3._indexX, blockBack3._indexY, 0, -1)._ground)
					{
						continue;
					}
					if (ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset - 1)._objBlock != null && ManagerBlock.GetBlockBack(_indexX, _indexY, 0, offset - 1)._ground)
					{
						break;
					}
					_targetPos = ManagerBlock.GetPosByIndex(_indexX, _indexY + offset);
					_transform.localPosition = ManagerBlock.GetPosByIndex(_indexX, _indexY + offset - 1);
					_spriteBody.blockRatio = 1f;
					BlockBackData blockBack5 = ManagerBlock.GetBlockBack(_indexX, _indexY);
					blockBack5._objBlock = null;
					blockBack5._velocity = _velocity;
					blockBack3._objBlock = this;
					_indexY += offset;
					if (blockBack5._slime != null)
					{
						blockBack3._slime = blockBack5._slime;
						blockBack3._slime._indexX = _indexX;
						blockBack3._slime._indexY = _indexY;
						blockBack5._slime = null;
					}
					if (Type == BlockType.keyPlantPot || Type == BlockType.blockEvent || Type == BlockType.blockTreasure)
					{
						_spriteBody.depth = _indexY + 5;
					}
					if (_spriteBodyDummy == null)
					{
						_spriteBodyDummy = NGUITools.AddChild(base.gameObject, _spriteBody.gameObject).GetComponent<UISprite>();
						_spriteBodyDummy.cachedTransform.localPosition = Vector3.up * 78f * (offset - 1);
					}
					return true;
				}
			}
		}
		if (ManagerBlock.instanse._data.flow == 0 || ManagerBlock.instanse._data.flow == 3)
		{
			blockBack3 = ManagerBlock.GetBlockBack(_indexX, _indexY, -1, 1);
			// Diagonal left needs a free target, no wall blocking the corner, and a target that is
			// not a spawn cell.
			if (blockBack3 != null && CanMove(blockBack3) && CheckTargetPosLeftSide(_indexX, _indexY) && !blockBack3._backStart)
			{
				// Scans the left column upward from this row. A wall, an immovable cell or a
				// pinned block there allows the slide; a normal block above the target refuses it
				// so that block falls straight in; passing row 0 also allows it.
				int checkY = _indexY;
				bool canSlide = true;
				while (true)
				{
					BlockBackData sideBack = ManagerBlock.GetBlockBack(_indexX, checkY, -1, 0);
					if (!sideBack._move)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, -1, -1) != null && ManagerBlock.GetBlockBack(_indexX, checkY, -1, -1)._sideBlockDown && ManagerBlock.GetBlockBack(_indexX, checkY, -1, 0) != null && ManagerBlock.GetBlockBack(_indexX, checkY, -1, 0)._objBlock == null)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, -1, 1) != null && ManagerBlock.GetBlockBack(_indexX, checkY, -1, 1)._sideBlockUp)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, -1, 0) != null && ManagerBlock.GetBlockBack(_indexX, checkY, -1, 0)._sideBlockDown)
					{
						canSlide = true;
						break;
					}
					if (sideBack._objBlock != null)
					{
						if (sideBack._netPlants != null)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eCactus)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockBlock)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockChangeBlock)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Type == BlockType.blockVine || sideBack._objBlock.Type == BlockType.blockVineFlower)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockBomb || sideBack._objBlock.Item == BlockItem.eLockLineH || sideBack._objBlock.Item == BlockItem.eLockLineW)
						{
							canSlide = true;
						}
						else if (sideBack._sideBlockDown)
						{
							canSlide = true;
						}
						else
						{
							canSlide = false;
						}
						break;
					}
					checkY--;
					if (checkY < 0)
					{
						break;
					}
				}
				if (canSlide)
				{
					_targetPos = ManagerBlock.GetPosByIndex(_indexX - 1, _indexY + 1);
					BlockBackData blockBack7 = ManagerBlock.GetBlockBack(_indexX, _indexY);
					blockBack7._objBlock = null;
					blockBack7._velocity = _velocity;
					blockBack3._objBlock = this;
					_indexY++;
					if (Type == BlockType.keyPlantPot || Type == BlockType.blockEvent || Type == BlockType.blockTreasure)
					{
						_spriteBody.depth = _indexY + 5;
					}
					_indexX--;
					if (blockBack7._slime != null)
					{
						blockBack7._slime._indexX = _indexX;
						blockBack7._slime._indexY = _indexY;
						blockBack3._slime = blockBack7._slime;
						blockBack7._slime = null;
					}
					return true;
				}
			}
			// Same rules mirrored for sliding down-right; it is tried only when the left slide did
			// not happen.
			blockBack3 = ManagerBlock.GetBlockBack(_indexX, _indexY, 1, 1);
			if (blockBack3 != null && CanMove(blockBack3) && CheckTargetPosRightSide(_indexX, _indexY) && !blockBack3._backStart)
			{
				int checkY = _indexY;
				bool canSlide = true;
				while (true)
				{
					BlockBackData sideBack = ManagerBlock.GetBlockBack(_indexX, checkY, 1, 0);
					if (!sideBack._move)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, 1, -1) != null && ManagerBlock.GetBlockBack(_indexX, checkY, 1, -1)._sideBlockDown && ManagerBlock.GetBlockBack(_indexX, checkY, 1, 0) != null && ManagerBlock.GetBlockBack(_indexX, checkY, 1, 0)._objBlock == null)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, 1, 1) != null && ManagerBlock.GetBlockBack(_indexX, checkY, 1, 1)._sideBlockUp)
					{
						canSlide = true;
						break;
					}
					if (ManagerBlock.GetBlockBack(_indexX, checkY, 1, 0) != null && ManagerBlock.GetBlockBack(_indexX, checkY, 1, 0)._sideBlockDown)
					{
						canSlide = true;
						break;
					}
					if (sideBack._objBlock != null)
					{
						if (sideBack._netPlants != null)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eCactus)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockBlock)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockChangeBlock)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Type == BlockType.blockVine || sideBack._objBlock.Type == BlockType.blockVineFlower)
						{
							canSlide = true;
						}
						else if (sideBack._objBlock.Item == BlockItem.eLockBomb || sideBack._objBlock.Item == BlockItem.eLockLineH || sideBack._objBlock.Item == BlockItem.eLockLineW)
						{
							canSlide = true;
						}
						else if (sideBack._sideBlockDown)
						{
							canSlide = true;
						}
						else
						{
							canSlide = false;
						}
						break;
					}
					checkY--;
					if (checkY < 0)
					{
						break;
					}
				}
				if (canSlide)
				{
					_targetPos = ManagerBlock.GetPosByIndex(_indexX + 1, _indexY + 1);
					BlockBackData blockBack9 = ManagerBlock.GetBlockBack(_indexX, _indexY);
					blockBack9._objBlock = null;
					blockBack9._velocity = _velocity;
					blockBack3._objBlock = this;
					_indexY++;
					if (Type == BlockType.keyPlantPot || Type == BlockType.blockEvent || Type == BlockType.blockTreasure)
					{
						_spriteBody.depth = _indexY + 5;
					}
					_indexX++;
					if (blockBack9._slime != null)
					{
						blockBack9._slime._indexX = _indexX;
						blockBack9._slime._indexY = _indexY;
						blockBack3._slime = blockBack9._slime;
						blockBack9._slime = null;
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Runs once: frees the grid cell but parks this block in _tempObjBlock, and moves it from the
	/// live list to the temporary list.
	/// </summary>
	private void PangDestroyData()
	{
		if (!_dataDelete)
		{
			_dataDelete = true;
			BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
			blockBack._tempObjBlock = this;
			blockBack._objBlock = null;
			blockBack._velocity = 0f;
			_listBlock.Remove(this);
			_listBlockTemp.Add(this);
		}
	}

	/// <summary>
	/// Final removal. Only the first matching type or item counter is lowered, e.g. honey carrying
	/// a move arrow lowers only the honey count; a cactus reopens its cell if ground. Owned
	/// overlays and bomb are destroyed before the GameObject.
	/// </summary>
	private void PangDestroyObject()
	{
		if (Type == BlockType.blockKey)
		{
		}
		else if (Type == BlockType.blockDoll)
		{
			Global._dollLiveCount--;
		}
		else if (Type == BlockType.blockLaboratoryAnimal)
		{
			Global._laboratorAnimalCount--;
		}
		else if (Type == BlockType.blockHoney)
		{
			Global._honeyCount--;
		}
		else if (Item == BlockItem.eMoveLeft)
		{
			Global._leftBlockCount--;
		}
		else if (Item == BlockItem.eMoveLeft3)
		{
			Global._left3BlockCount--;
		}
		else if (Item == BlockItem.eMoveRight)
		{
			Global._rightBlockCount--;
		}
		else if (Item == BlockItem.eMoveRight3)
		{
			Global._right3BlockCount--;
		}
		else if (Item == BlockItem.eCactus)
		{
			if (ManagerBlock.GetBlockBack(_indexX, _indexY)._ground)
			{
				ManagerBlock.GetBlockBack(_indexX, _indexY)._move = true;
			}
		}
		else if (Type == BlockType.blockClock)
		{
			Global._clockCount--;
		}
		if (_boxLabel != null)
		{
			UnityEngine.Object.Destroy(_boxLabel.gameObject);
		}
		if (_BombEffect != null)
		{
			UnityEngine.Object.Destroy(_BombEffect.gameObject);
		}
		if (_tempBomb != null)
		{
			UnityEngine.Object.Destroy(_tempBomb.gameObject);
			_tempBomb = null;
		}
		BlockBackData blockBack = ManagerBlock.GetBlockBack(_indexX, _indexY);
		blockBack._tempObjBlock = null;
		_listBlockTemp.Remove(this);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// These items fire when swapped, as used at the end of SWITCH.
	/// </summary>
	private bool SwitchBomb(Block block)
	{
		if (block.Item == BlockItem.eSwitchBomb || block.Item == BlockItem.eChangeRainbow || block.Item == BlockItem.eCleanRainbow || block.Item == BlockItem.eTwinRainbow || block.Item == BlockItem.eSwitchLineV || block.Item == BlockItem.eSwitchLineH || block.Item == BlockItem.eSwitchLargeLineV || block.Item == BlockItem.eSwitchLargeLineH || block.Item == BlockItem.eSwitchDummy)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called once per turn. The first call after creation only clears _newCreate; with no ice it
	/// lowers the count by i and updates the label; ice 1 thaws to 0 without counting; ice 4 only
	/// squashes; ice 2 or 3 does nothing.
	/// </summary>
	public int DecCount(int i = 1)
	{
		if (_newCreate)
		{
			_newCreate = false;
		}
		else if (iceCount == 0)
		{
			_count -= i;
			_labelCount.text = _count.ToString();
			// A time-bomb tick starts the shrink-and-recover scale, unless a continue was used or
			// the stage already failed by time bomb.
			if (Item == BlockItem.eSmallTimeBomb || Item == BlockItem.eLargeTimeBomb)
			{
				if (!ManagerGame.instanse.useContinue && !ManagerGame.instanse.stageFailTimeBomb)
				{
					_timeBombDecTime = 0.6f;
				}
			}
		}
		else if (iceCount == 1)
		{
			// Goes through the iceCount setter, so the overlay is removed.
			iceCount = 0;
		}
		else if (iceCount == 4)
		{
			_stateTimer = 0f;
			_squash = true;
		}
		return _count;
	}

	/// <summary>
	/// Only plain time bombs count up; the first call after creation is skipped.
	/// </summary>
	public int IncCount(int i = 1)
	{
		if (Item == BlockItem.eTimeBomb)
		{
			if (_newCreate)
			{
				_newCreate = false;
			}
			else
			{
				_count += i;
				_labelCount.text = _count.ToString();
			}
		}
		return _count;
	}

	public void SetCount(int in_count)
	{
		StartCoroutine(CoSetCount(in_count));
	}

	/// <summary>
	/// Adds one per 0.1 seconds, so 5 takes about half a second, updating the label each step.
	/// </summary>
	private IEnumerator CoSetCount(int in_count)
	{
		for (int i = 0; i < in_count; i++)
		{
			_count++;
			_labelCount.text = count.ToString();
			yield return new WaitForSeconds(0.1f);
		}
		yield return null;
	}

	public void Hide()
	{
		_spriteBody.alpha = 0f;
	}

	public void Show()
	{
		_spriteBody.alpha = 255f;
	}

	/// <summary>
	/// Applies a pending type through the setter, then clears it.
	/// </summary>
	public void SwapType()
	{
		if (_tempType != 0)
		{
			Type = _tempType;
			_tempType = BlockType.eNone;
		}
	}

	/// <summary>
	/// Shrinks and regrows the body with a sprite refresh in between; speed 6 takes about 1/6
	/// second per half.
	/// </summary>
	public void PangAnimation()
	{
		StartCoroutine(CoPang(6f));
	}

	/// <summary>
	/// Same animation, faster at speed 9.
	/// </summary>
	public void GrowAnimation()
	{
		StartCoroutine(CoPang(9f));
	}

	/// <summary>
	/// At the midpoint pot sprites are rebuilt from _limitPangCount and the current _pangCount, so
	/// the new stage appears while the body is smallest.
	/// </summary>
	private IEnumerator CoPang(float speed)
	{
		float t = 0f;
		while (t < 1f)
		{
			_spriteBody.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleOut.Evaluate(t);
			t += Global._deltaTime * speed;
			yield return null;
		}
		if (_type == BlockType.plantPot)
		{
			_spriteBody.spriteName = "plantpot" + _limitPangCount + "_" + _pangCount;
			_spriteBody.MakePixelPerfect();
		}
		else if (_type == BlockType.applePlantPot)
		{
			if (!_iceApplePlantPot)
			{
				_spriteBody.spriteName = "plantpotapple" + _limitPangCount + "_" + _pangCount;
			}
			else if (_iceApplePlantPot)
			{
				_spriteBody.spriteName = "plantpotIceApple" + _limitPangCount + "_" + _pangCount;
			}
			_spriteBody.MakePixelPerfect();
		}
		else if (_type == BlockType.keyPlantPot)
		{
			_spriteBody.spriteName = "keyPlantpot" + _limitPangCount + "_" + _pangCount;
			_spriteBody.MakePixelPerfect();
		}
		t = 0f;
		while (t < 1f)
		{
			_spriteBody.transform.localScale = Vector3.one * ManagerBlock.instanse._curveTreeScaleIn.Evaluate(t);
			t += Global._deltaTime * speed;
			yield return null;
		}
		_spriteBody.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Starts the squash only when neither lock animation is running.
	/// </summary>
	public void ShakeLockBlock()
	{
		if (!changeRockBlockType && !rockBlockSquash)
		{
			rockBlockSquash = true;
			rockEventTimer = 0f;
		}
	}

	/// <summary>
	/// Joins to a left or upper neighbour vine of the same vineType with a connector, and adds a
	/// ground sprite picked from three at random (1 to 3).
	/// </summary>
	private void makeVineConnector()
	{
		Block block = ManagerBlock.GetBlock(_indexX, _indexY, -1, 0);
		if (block != null && (block.Type == BlockType.blockVine || block.Type == BlockType.blockVineFlower) && block.vineType == vineType)
		{
			if (vineConnectRightSprite == null)
			{
				vineConnectRightSprite = NGUITools.AddChild(_transform.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
			}
			vineConnectRightSprite.spriteName = "vine_h";
			vineConnectRightSprite.depth = 3;
			vineConnectRightSprite.MakePixelPerfect();
			vineConnectRightSprite.transform.localPosition = new Vector3(-36f, 0f, 0f);
		}
		block = ManagerBlock.GetBlock(_indexX, _indexY, 0, -1);
		if (block != null && (block.Type == BlockType.blockVine || block.Type == BlockType.blockVineFlower) && block.vineType == vineType)
		{
			if (vineConnectUpSprite == null)
			{
				vineConnectUpSprite = NGUITools.AddChild(_transform.gameObject, ManagerBlock.instanse._objBoxLabel.gameObject).GetComponent<UISprite>();
			}
			vineConnectUpSprite.spriteName = "vine_v";
			vineConnectUpSprite.depth = 3;
			vineConnectUpSprite.MakePixelPerfect();
			vineConnectUpSprite.transform.localPosition = new Vector3(0f, 36f, 0f);
		}
		if (spritePlantPlace == null)
		{
			spritePlantPlace = NGUITools.AddChild(_transform.gameObject, ManagerBlock.instanse.objVinePlace.gameObject).GetComponent<UISprite>();
			int randomNum = UnityEngine.Random.Range(1, 4);
			spritePlantPlace.spriteName = "plantPlace" + randomNum;
			spritePlantPlace.depth = 2;
			spritePlantPlace.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Removes both connectors and the ground sprite so the vine leaves no trace.
	/// </summary>
	private void destroyVineConnector()
	{
		if (vineConnectRightSprite != null)
		{
			UnityEngine.Object.Destroy(vineConnectRightSprite.gameObject);
			vineConnectRightSprite = null;
		}
		if (vineConnectUpSprite != null)
		{
			UnityEngine.Object.Destroy(vineConnectUpSprite.gameObject);
			vineConnectUpSprite = null;
		}
		if (spritePlantPlace != null)
		{
			UnityEngine.Object.Destroy(spritePlantPlace.gameObject);
			spritePlantPlace = null;
		}
	}

	private void ShakeVineBlock()
	{
		if (!vineBlockShakeAnimation)
		{
			vineBlockShakeAnimation = true;
			StartCoroutine(VineNoiseAnimation());
		}
	}

	/// <summary>
	/// Adds a horizontal noise tween for 0.8 seconds, removes it after 1 second, then allows
	/// another shake.
	/// </summary>
	private IEnumerator VineNoiseAnimation()
	{
		TweenNoise noise = _spriteBody.gameObject.AddComponent<TweenNoise>();
		noise.to = Vector3.zero;
		noise.from = Vector3.zero;
		noise.duration = 0.8f;
		noise._amplitudeX = 4f;
		noise._frequencyX = 6f;
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(noise);
		vineBlockShakeAnimation = false;
		yield return null;
	}
}
