/*
 * Runs one battle animal unit: its Spine model, life display, stacked attack stones, death and
 * revival, and a skill read from digits of _data.pr. Start picks the plate sprite, staggers spawn
 * by block type, then CreateAnimal loads the model, fades it in and plays a landing jump. AddStone
 * queues stone types in reserveStone, and Update turns one entry into a crack or a MAX marker
 * every 0.05 s. FireStone sends the stack at the first living enemy. ActionDamage, CoDead,
 * DecReCount and Resurrection move the unit between alive and dead. SetSkillCount arms OnSkill at
 * zero, and UseSkill fires it once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ラビット１体分処理
/// </summary>
public class UnitAnimal : MonoBehaviour
{
	/// <summary>
	/// Signature of the handler held in OnSkill. SetSkill assigns it and UseSkill invokes and
	/// clears it.
	/// </summary>
	public delegate void OnUseSkill();
	[HideInInspector]
	public OnUseSkill OnSkill = null;

	/// <summary>
	/// Crack sprite names chosen in MakeStone by init_block and by the event checks on _data.
	/// </summary>
	private const string SHINCHAN_RABBIT_CRACK_SPRITE_NAME = "battlering_rabbit_cb";
	private const string MARUKO_RABBIT_CRACK_SPRITE_NAME = "battlering_rabbit_mk";
	private const string DEFAULT_RABBIT_CRACK_SPRITE_NAME = "battlering_rabbit";
	private const string MARUKO_BEAR_CRACK_SPRITE_NAME = "battlering_bear_mk";
	private const string SHINCHAN_BEAR_CRACK_SPRITE_NAME = "battlering_bear_cb";
	private const string DEFAULT_BEAR_CRACK_SPRITE_NAME = "battlering_bear";
	private const string SHINCHAN_GIRAFFE_CRACK_SPRITE_NAME = "battlering_giraffe_cb";
	private const string MARUKO_GIRAFFE_CRACK_SPRITE_NAME = "battlering_giraffe_mk";
	private const string DEFAULT_CRACK_SPRITE_NAME = "battlering_giraffe";
	private const string DEFAULT_TIGER_CRACK_SPRITE_NAME = "battlering_tiger";
	private const string DEFAULT_WOLF_CRACK_SPRITE_NAME = "battlering_wolf";
	private const string DEFAULT_WILDPIG_CRACK_SPRITE_NAME = "battlering_wildpig";

	/// <summary>
	/// Plate sprite names for blockSprite, set in Start and again in MakeStone when the first crack
	/// is added.
	/// </summary>
	private const string RABBIT_PLATE_SPRITE_NAME = "plate_rabbit2";
	private const string BEAR_PLATE_SPIRTE_NAME = "plate_bear2";
	private const string GIRAFFE_PLATE_SPRITE_NAME = "plate_giraffe2";
	private const string TIGER_PLATE_SPRITE_NAME = "plate_tiger2";
	private const string WOLF_PLATE_SPRITE_NAME = "plate_wolf2";

	/// <summary>
	/// Suffix for power text once the stone cap is hit. MakeStone uses the no-space form and
	/// MakeAnimalPower the spaced one.
	/// </summary>
	private const string MAX_POWER_LAST_NAME = "MAX";
	private const string MAX_POWER_LAST_NAME02 = " MAX";

	/// <summary>
	/// Model prefabs load from ANIMAL_FILE_PATH + three-digit model number + ANIMAL_FILE_LAST_PATH,
	/// e.g. model 12 gives "Spine/Animal/012/animalData".
	/// </summary>
	private const string ANIMAL_FILE_NAME = "animalData";
	private const string ANIMAL_FILE_LAST_PATH = "/animalData";
	private const string ANIMAL_FILE_PATH = "Spine/Animal/";

	/// <summary>
	/// Colour prefix put before the heal amount in the floating heal label.
	/// </summary>
	private const string HEAL_VALUE_COLOR = "[6AFF47]";

	/// <summary>
	/// Skill icon is "skill" + two-digit type + "_mini". The value badge is "skill_" + value + "x".
	/// </summary>
	private const string SKILL_SPRITE_FIRST_NAME = "skill";
	private const string SKILL_SPRITE_LAST_NAME = "_mini";
	private const string FADE_IN_SKILL_SPRITE_FIRST_NAME = "skill_";
	private const string FADE_IN_SKILL_SPRITE_LAST_NAME = "x";

	private const string ANIMAL_TEXTURE_PATH = "Animal/";
	private const string ANIMAL_TEXTURE_FIRST_NAME = "animalicon";

	private const string DEFAULT_VALUE = "";
	/// <summary>
	/// Animal number that forces init_model to the same number in CreateAnimal, and that takes the
	/// plain _data.cr crack count in Start.
	/// </summary>
	private const int DEFAULT_ANIMAL_INDEX = 999;

	//EventBattleでの利用
	private TypeGameItem useGameItem = TypeGameItem.NONE;

	/// <summary>
	/// Sets the item that changes GetMaxCrackCount. BATTLE_RAINBOW doubles the cap.
	/// </summary>
	public void SetUseGameItem(TypeGameItem inType)
	{
		useGameItem = inType;
	}

	[HideInInspector]
	public int _resurrectionCount = 10;	//復活ボタンに出る初期カウント
	[HideInInspector]
	public Protocol_AnimalCdn_ _data;							//ラビットデータ参照用
	[HideInInspector]
	public Transform _transform;								//trnasform参照用カウント
	[HideInInspector]
	public int _useResurrectionCount = 0;						//復活ボタン使用回数
	[HideInInspector]
	public int _initResurrectionCount = 0;						//復活ボタンに出る初期カウント
	[HideInInspector]
	public List<UnitAnimalAttack> list_Stone = new List<UnitAnimalAttack>();
	[HideInInspector]
	public int _maxCrackCount = 1;
	[HideInInspector]
	public bool dead = false;
	
	private int createCrackCount = 1;
	[HideInInspector]
	public int init_model = 1;	//初期化モデル

	//死亡時に空中に浮かぶテキスト
	public UILabel _textResurrectionCount;
	public UITexture _imgPhoto;

#region AniParam
	/// <summary>
	/// Degrees per second for the skill ring rotation in Update. The second ring turns at half this
	/// rate, in reverse.
	/// </summary>
	private float rotateSpeed = 170.0f;

	/// <summary>
	/// Base X/Y scale of the skill effect once fade-in finishes. Update adds a sine wobble around
	/// it.
	/// </summary>
	private float sscaleX = 1.2f;
	private float sscaleY = 0.6f;

#endregion

	//基本情報
	private EncValue encLife = new EncValue(0);
	/// <summary>
	/// Life is stored through EncValue, and every read and write of _life goes through that
	/// wrapper.
	/// </summary>
	public int _life { get { return encLife.Value; } set { encLife.Value = value; } }

	/// <summary>
	/// Pending stone types. Update removes and builds one at a time, so bursts from AddStone appear
	/// one per 0.05 s.
	/// </summary>
	private List<EUnitUnitStoneType> reserveStone = new List<EUnitUnitStoneType>();

	private float _makeTimer = 0;

	/// <summary>
	/// Shared by all units. Each landing plays battle sound 8, 9 or 10 in turn, then wraps back to
	/// 8.
	/// </summary>
	static public int indexLandAudio = 8;

	/// <summary>
	/// uiLife is the target shown value and uiLifeOld the last settled value. uiLifeTimer runs 0..1
	/// to blend between them in Update. Starting uiLifeOld at -1 makes the first update run.
	/// </summary>
	private int uiLife = 0;
	private int uiLifeOld = -1;
	private float uiLifeTimer = 0;

	[SerializeField]
	private UISprite _shadow = null;

	[SerializeField]
	private GameObject _objSkillEffct = null;

	[SerializeField]
	private UISprite _skillEffect = null;

	[SerializeField]
	private UISprite _skillEffect02 = null;

	[SerializeField]
	private UISprite _skillValue = null;

	[SerializeField]
	private GameObject _objTextAnimalPower = null;

	[SerializeField]
	private GameObject _animalRoot = null;

	[SerializeField]
	private UILabel _textLife = null;

	[SerializeField]
	private UISlider _gaugeLife = null;

	[SerializeField]
	private GameObject _objAnimalSkill = null;

	[SerializeField]
	private UILabel _textAnimalSkillCount = null;

	[SerializeField]
	private UISprite _imgSkill = null;

	/// <summary>
	/// Power text and crack colours per block type. MakeStone picks one by init_block.
	/// </summary>
	readonly Color RABBIT_ANIMAL_POWER_COLOR = new Color(0.996f, 0.721f, 0.713f);	//パワーテキスト色
	readonly Color BEAR_ANIMAL_POWER_COLOR = new Color(1.0f, 0.286f, 0.262f);	//パワーテキスト色
	readonly Color GIRAFFE_ANIMAL_POWER_COLOR = new Color(1.0f, 0.858f, 0.266f);	//パワーテキスト色
	readonly Color TIGER_ANIMAL_POWER_COLOR = new Color(0.949f, 0.352f, 0.141f);	//パワーテキスト色
	readonly Color WOLF_ANIMAL_POWER_COLOR = new Color(0.137f, 0.215f, 0.78f);	//パワーテキスト色
	readonly Color WILDPIG_ANIMAL_POWER_COLOR = new Color(0.7f, 0.7f, 0.7f);	//パワーテキスト色

	/// <summary>
	/// Grey, semi-transparent colour used in MakeStone while _life is zero or less.
	/// </summary>
	readonly Color DEAD_ANIMAL_POWER_COLOR = new Color(0.6f, 0.6f, 0.6f, 0.6f);	//パワーテキスト色

	private AnimalPower _textPower = null;		//ラビットパワー表示ポインター

	/// <summary>
	/// Model scale is _bodyScale plus _bodyScaleUp per stacked stone, e.g. 4 stones give 0.5 + 4 ×
	/// 0.05 = 0.7.
	/// </summary>
	private static float _bodyScaleUp = 0.05f;
	private static float _bodyScale = 0.5f;

	[SerializeField]
	private UISprite blockSprite = null;
	[HideInInspector]
	public BlockType init_block = BlockType.blockRabbit;		//モデル変更ブロック

	[SerializeField]
	private UISprite spriteTomb = null;					//墓の画像

	SkeletonAnimation _model = null;			//モデル格納
	Transform _modelTransform;					//モデルのTransformキャッシュ

	int maxCount = 0;
	private float photoEffectTimer;

	/// <summary>
	/// Static timers and counter shared by all units so stone sounds across the party are throttled
	/// together.
	/// </summary>
	static private float _audioTimeAdd = 0;

	static float audioTimer = 0;
	static float audioTimerMax = 0;

	static int audioCount = 0;

	/// <summary>
	/// Set when the first MAX marker plays its sound, cleared by the next normal stone, so the MAX
	/// sound plays once per run of capped adds.
	/// </summary>
	private bool playMaxAudio = false;

	/// <summary>
	/// True once FadeINEffect finishes. Update then applies the breathing scale to the skill
	/// effect.
	/// </summary>
	private bool fadeIn = false;

	private AnimalSkill _animalSkillType = AnimalSkill.NONE;

	[HideInInspector]
	public int _animalSkillCount = 0;

	private void Awake()
	{

		// Caches the transform. RefleshQueue, MakeStone and death code read _transform.
		_transform = transform;
	}


	/// <summary>
	/// モデルを取得する
	/// </summary>
	/// <returns>The animal model name.</returns>
	public int GetAnimalModelName()
	{
		return 0;
	}

	IEnumerator CreateAnimal()
	{
		// Animal number 999 also forces model number 999, so the model path becomes
		// ".../999/animalData".
		if (_data.ano == DEFAULT_ANIMAL_INDEX)
		{
			init_model = DEFAULT_ANIMAL_INDEX;
		}
		GameObject spine = Resources.Load(ANIMAL_FILE_PATH + string.Format("{0:D3}",init_model) + ANIMAL_FILE_LAST_PATH) as GameObject;
		_model = (Instantiate(spine) as GameObject).GetComponent<SkeletonAnimation>();
		_model.gameObject.layer = gameObject.layer;
		_model.transform.parent = _animalRoot.transform;
		// Model sits 35 units up. The jump loop below then drives it from 5 to 35 through
		// _curveLand.
		_model.transform.localPosition = Vector3.up * 35;
		// Negative X mirrors the model horizontally. Later scale changes in MakeStone, CoFireStone
		// and CoDead keep the -1.
		_model.transform.localScale = new Vector3(-1,1,1) * _bodyScale;
		// Models 964–967 use animation "06" on track 0 where all others use "04". The same split
		// recurs in ActionDamage and Heal.
		if (init_model >= 964 && init_model <= 967) {
			_model.state.SetAnimation(0, string.Format("{0:D2}",6) ,true);		// 待機アニメーションを再生
		} else {
			_model.state.SetAnimation(0, string.Format("{0:D2}",4) ,true);		// 待機アニメーションを再生
		}
		_model.timeScale = 1f;
		// Alpha starts at 0 so the fade loop below can bring the model in.
		_model.skeleton.a = 0f;
		_model.state.End += SpineEndEvent;
		_modelTransform = _model.transform;
		RefleshQueue();
		
		// Only a fresh unit takes full life here. Resurrection sets _life beforehand, so its
		// reduced life survives.
		if (_life == 0) {
			_life = _data.GetLife(0);
		}
		RefleshLife(_life);
		
		_maxCrackCount = _data.GetCrackCount();
		
		//一定時間でフェードイン
		
		float timer = 0f;
		while (true) {
			// Multiplying by 8 makes the fade last about 1/8 s. Clamping to exactly 1 lets the
			// equality test end the loop.
			timer += Global._deltaTime * 8f;
			
			if (timer > 1f) {
				timer = 1f;
			}
			
			_model.skeleton.a = timer;
			
			if (timer == 1f) {
				break;
			}
			
			yield return null;
		}
		Global.AudioPlay(Global.GetAudioBattle(indexLandAudio), AudioPriority.eSystem);
		indexLandAudio++;
		if (indexLandAudio > 10) {
			indexLandAudio = 8;
		}
		
		// Skill setup runs after the fade, so the skill UI appears only once the model is visible.
		SetSkillType();
		if (_animalSkillType != AnimalSkill.NONE) {
			InitSkill();
		}
		
		InitLifeUI();
		
		//ジャンプで登場
		
		timer = 0f;
		while (true) {
			// The jump lasts about 1/2.3 ≈ 0.43 s, with height from ManagerBattle's landing curve.
			timer += Global._deltaTime * 2.3f;
			
			if (timer > 1f) {
				timer = 1f;
			}
			
			_modelTransform.localPosition = Vector3.up * (5f + 30f * ManagerBattle.instance._curveLand.Evaluate(timer));
			
			if (timer == 1f) {
				break;
			}
			
			yield return null;
		}
	}

	//干渉防止
	public void RefleshQueue()
	{
		if (_model != null) {
			// Units above animalStartPosY get queue 3500 and the rest 3501. Lower units render
			// later and draw over overlapping higher ones.
			if (_transform.localPosition.y > ManagerBattle.animalStartPosY) {
				_model.renderQueue = 3500;
			} else {
				_model.renderQueue = 3501;
			}
		}
	}

	IEnumerator Start()
	{
		// Plate sprite follows init_block. Block types without a case keep the sprite set on the
		// prefab.
		if(init_block == BlockType.blockRabbit)
		{
			blockSprite.spriteName = RABBIT_PLATE_SPRITE_NAME;
		}
		else if(init_block == BlockType.blockBear)
		{
			blockSprite.spriteName = BEAR_PLATE_SPIRTE_NAME;
		}
		else if(init_block == BlockType.blockKangaroo)
		{
			blockSprite.spriteName = GIRAFFE_PLATE_SPRITE_NAME;
		}
		else if(init_block == BlockType.blockTiger)
		{
			blockSprite.spriteName = TIGER_PLATE_SPRITE_NAME;
		}
		else if(init_block == BlockType.blockWolf)
		{
			blockSprite.spriteName = WOLF_PLATE_SPRITE_NAME;
		}
		blockSprite.MakePixelPerfect ();
		
		spriteTomb.enabled = false;
		
		// Only when ManagerTool exists: the cap becomes _data.cr plus half the level of the
		// matching party slot. E.g. level 5 adds 5/2 = 2. With no match in the three slots, slot
		// 0's level is used.
		if (ManagerTool.instanse != null) {
			if (_data.ano == DEFAULT_ANIMAL_INDEX) {
				_maxCrackCount = _data.cr;
			} else {
				int animalIndex = 0;
				for (int i = 0; i < 3; i++) {
					if (ManagerBlock.instanse._data.animalIndex[i] == _data.ano) {
						animalIndex = i;
					}
				}
				int bonusCount = ManagerBlock.instanse._data.animalLv[animalIndex] / 2;
				_maxCrackCount = _data.cr + bonusCount;
			}
		}
		
		_initResurrectionCount = ManagerBlock.instanse._data.resurrectionCount;
		
		if (_data != null) {
			// Delay grows with block type, e.g. type 2 waits 0.5 + 0.3 = 0.8 s, so units appear
			// one after another.
			yield return new WaitForSeconds(0.5f + (int)init_block * 0.15f);
			StartCoroutine(CreateAnimal());
		}
		else{
			// With no data the unit has no life gauge. Update then skips the gauge because it
			// checks for null.
			Destroy(_gaugeLife.gameObject);
			_gaugeLife = null;
		}
	}

	// 表示するライフを更新
	public void RefleshLife(int in_life)
	{
		// Only sets the target. Update blends the displayed number toward it.
		uiLife = in_life;
		
		if (in_life <= 0) {
			// A life of zero or less sets the timer to 1, so Update jumps straight to the value
			// with no count-down.
			uiLifeTimer = 1f;
		} else {
			uiLifeTimer = 0f;
		}
	}

	// ダメージ処理
	public void ActionDamage (int in_damage)
	{
		//すでに死亡してたら終わり（おそらく、上段の攻撃が終わってなかったときに下段で倒したときに通る）
		if (_life <= 0) {
			// The early return keeps a second hit on a dead unit from starting CoDead again.
			return;
		}
		
		//ダメージ処理
		int dmgLife = _life;
		dmgLife -= in_damage;
		// Life is clamped at 0. E.g. 30 life hit for 50 stores 0, not -20.
		if (dmgLife < 0) {
			dmgLife = 0;
		}
		
		//死んだら死亡アニメを行う
		if (dmgLife <= 0) {
			StartCoroutine(CoDead());
		} else {
			if (_model != null) {
				// Hit animation "05" plays once, then the idle loop is queued after it.
				_model.state.SetAnimation(0, string.Format("{0:D2}",5), false);
				if (init_model >= 964 && init_model <= 967) {
					_model.state.AddAnimation(0, string.Format("{0:D2}",6), true, 0);
				} else {
					_model.state.AddAnimation(0, string.Format("{0:D2}",4), true, 0);
				}

				StartCoroutine(CoDamageEffect());
			}
		}
		
		_life = dmgLife;
		RefleshLife (dmgLife);
	}

	IEnumerator CoDamageEffect()
	{
		// Tints the skeleton red for 0.3 s. Overlapping hits each restore white after their own
		// wait.
		_model.skeleton.r = 1.0f;
		_model.skeleton.g = 0.5f;
		_model.skeleton.b = 0.5f;

		yield return new WaitForSeconds(0.3f);

		_model.skeleton.r = 1.0f;
		_model.skeleton.g = 1.0f;
		_model.skeleton.b = 1.0f;
	}

	IEnumerator CoDead()
	{
		_model.state.SetAnimation(0, string.Format("{0:D2}",5), false);
		yield return new WaitForSeconds(0.5f);
		
		float timer = 0f;
		
		Global.AudioPlay(Global.GetAudioBattle(4), AudioPriority.eSystem);
		// Setting the counter to 0 and then calling DecBuffSkillCount takes it to -1. An active
		// BONUS_CRACK buff is therefore ended, with its fade-out, on death.
		buffSkillCount = 0;
		DecBuffSkillCount();
		while (true) {
			timer += Global._deltaTime * 2f;
			if (timer > 1) {
				break;
			}

			// scale is 0 at the start and grows with timer. X shrinks toward zero and Y stretches
			// by the same amount during the 0.5 s squash.
			float scale = -Mathf.Cos(Global.PI90 * timer) + 1f;
			_modelTransform.localScale = new Vector3(-(1f - scale), 1f + scale, 1f) * _bodyScale;

			yield return null;
		}

		yield return null;

		// The model is destroyed, so later code must check _model for null. ActionDamage,
		// MakeStone and CoFireStone do.
		Destroy(_model.gameObject);
		EnableSkillUI(false);
		_model = null;
		
		_gaugeLife.gameObject.SetActive(false);

		yield return null;
		
		//死亡情報呈示
		
		_textResurrectionCount.text = string.Empty;		//復活回数
		// Shows the resurrection text with an empty string. RefleshReCount at the end fills in the
		// number.
		_textResurrectionCount.gameObject.SetActive(true);
		_shadow.gameObject.SetActive(true);
		_shadow.gameObject.transform.localPosition = new Vector3(0f, 6f, 0f);
		
		//到達
		timer = 0f;
		bool firstAudio = false;
		bool secondAudio = false;
		while (true) {
			// The bounce lasts 1.5 / 1.2 = 1.25 s, with two landing sounds at timer 0.1 and 0.2.
			timer += Global._deltaTime * 1.2f;
			if (timer > 1.5f) {
				break;
			}
			if (timer > 0.1f && firstAudio == false) {
				Global.AudioPlay(Global.GetAudioBattle(8), AudioPriority.eSystem);
				firstAudio = true;
			}
			if (timer > 0.2f && secondAudio == false) {
				Global.AudioPlay(Global.GetAudioBattle(8), AudioPriority.eSystem);
				secondAudio = true;
			}
			
			// Height is 20 + 60·|cos(3πt)|/e^(3t): 80 at t = 0, fading to near 20. The shadow
			// grows as the text falls.
			_textResurrectionCount.cachedTransform.localPosition = Vector3.up * 20f + Vector3.up * 60f * Mathf.Abs (Mathf.Cos(3f * timer * Mathf.PI)) / Mathf.Exp (timer * 3f);
			_shadow.cachedTransform.localScale = Vector3.one * (1f - Mathf.Abs (Mathf.Cos(3f * timer * Mathf.PI)) / Mathf.Exp (timer * 3f));
			
			yield return null;
		}
		// Sets resurrectEffectTimer to 1, so Update's pulse and bob take over from the bounce.
		RefleshReCount ();
	}

	int GetMaxCrackCount()
	{
		// Cap = base, times the skill rate while BONUS_CRACK is active (truncated), times 2 with
		// the rainbow item. E.g. 6 × 1.5 = 9, then 18.
		int count = _maxCrackCount;
		
		if (_buffSkillType == AnimalSkill.BONUS_CRACK) {
			count = (int)(count * GetSkillValueMaxCrackCountRate());
		}

		//イベント3以降で利用
		if (useGameItem == TypeGameItem.BATTLE_RAINBOW) {
			count *= 2;
		}

		return count;
	}

	public void SpineEndEvent (Spine.AnimationState state, int trackIndex)
	{
	}

	private void AudioPlayStoneAdd()
	{
		// Static timestamp shared by all units. A call within 0.05–0.1 s of the last accepted one
		// returns at once.
		if (_audioTimeAdd - Time.time > 0) {
			return;
		}
		
		_audioTimeAdd = Time.time + UnityEngine.Random.Range(0.05f, 0.1f);
	}
	
	//可視クラック数取得
	private int GetAddStoneCount()
	{
		// One stone per add normally. During BONUS_CRACK it adds GetSkillValue() stones.
		int count = 1;
		if (_buffSkillType == AnimalSkill.BONUS_CRACK) {
			count = GetSkillValue();
		}
		
		return count;
	}

	//クラックを増やす
	public void AddStone()
	{
		// Both the loop bound and the cap are rechecked each pass. Stones over the cap are queued
		// as eNone markers.
		for (int i = 0; i < GetAddStoneCount(); ++ i) {
			if (list_Stone.Count + reserveStone.Count < GetMaxCrackCount()) {
				AddStone(1);
			} else {
				AddStone(1, EUnitUnitStoneType.eNone);
			}
		}
	}
	
	/// <summary>
	/// Adds in_num copies of in_type to the queue. No crack exists until Update calls MakeStone.
	/// </summary>
	public void AddStone(int in_num, EUnitUnitStoneType in_type = EUnitUnitStoneType.eNormal)
	{
		for (int i = 0; i < in_num; i++) {
			reserveStone.Add(in_type);
		}
		AudioPlayStoneAdd();
	}

	private void MakeStone( EUnitUnitStoneType in_type ) {

		// Text colour for this stone from block type, turning grey if the unit is dead.
		Color createCrackColor = Color.white;
		if (init_block == BlockType.blockRabbit) {
			createCrackColor = RABBIT_ANIMAL_POWER_COLOR;
		} else if (init_block == BlockType.blockBear) {
			createCrackColor = BEAR_ANIMAL_POWER_COLOR;
		} else if (init_block == BlockType.blockKangaroo) {
			createCrackColor = GIRAFFE_ANIMAL_POWER_COLOR;
		} else if (init_block == BlockType.blockTiger) {
			createCrackColor = TIGER_ANIMAL_POWER_COLOR;
		} else if (init_block == BlockType.blockWolf) {
			createCrackColor = WOLF_ANIMAL_POWER_COLOR;
		} else if (init_block == BlockType.blockWildpig) {
			createCrackColor = WILDPIG_ANIMAL_POWER_COLOR;
		}
		if (_life <= 0) {
			createCrackColor = DEAD_ANIMAL_POWER_COLOR;
		}

		// 前の表示を消去
		if (_textPower != null) {
			Destroy (_textPower.gameObject);
			_textPower = null;
		}
		
		// テキスト生成
		
		AnimalPower at = NGUITools.AddChild (ManagerGameUI.instanse._centerUIroot, _objTextAnimalPower).GetComponent<AnimalPower> ();
		at.transform.localPosition = _transform.localPosition + Vector3.up * 0;
		// Shows the power after this stone lands, e.g. 2 stones at power 10 shows 30.
		at._textPower.text = ((list_Stone.Count + 1) * GetPower()).ToString();
		_textPower = at;
		_textPower._textPower.color = createCrackColor;
		
		// An eNone entry only updates the label to count × power plus "MAX". No crack object is
		// made.
		if(in_type == EUnitUnitStoneType.eNone)
		{
			at._textPower.text = (list_Stone.Count * GetPower()).ToString() + MAX_POWER_LAST_NAME;
			//SE再生
			

			bool mlimit = false;

			int count = Global._battleGameCherry.Value;
			
			// Outside the tool, chance of a combo cherry drops as Global._battleGameCherry passes
			// the bpc1, bpc2 and bpc3 thresholds: always, then 0.8, 0.5, 0.3. Above bpcm it is
			// never. In the tool it is always.
			if (ManagerTool.instanse == null) {
				if (count > ManagerCdn.instanse._cdnData.bpc3) {
					if (UnityEngine.Random.value < 0.3f) {
						mlimit = true;
					}
				} else if(count > ManagerCdn.instanse._cdnData.bpc2) {
					if (UnityEngine.Random.value < 0.5f) {
						mlimit = true;
					}
				} else if(count > ManagerCdn.instanse._cdnData.bpc1) {
					if (UnityEngine.Random.value < 0.8f) {
						mlimit = true;
					}
				} else {
					mlimit = true;
				}
				
				if (count > ManagerCdn.instanse._cdnData.bpcm) {
					mlimit = false;
				}
				
			} else {
				mlimit = true;	
			}
			

			// The first MAX in a run plays sound 38, throttled to one per 0.1 s across units.
			// Later MAX hits may spawn a cherry instead.
			if (playMaxAudio == false &&  Time.time - audioTimerMax > 0.1f) {
				Global.AudioPlay(Global.GetAudioBattle(38), AudioPriority.eSystem);
				audioTimerMax = Time.time;
				playMaxAudio = true;
			} else if (_life > 0 && mlimit) {
				
				ComboCherry comboCherry = NGUITools.AddChild(ManagerBattle.instance._panelBeforeAnimal, ManagerBattle.instance._objComboCherry).GetComponent<ComboCherry>();
				comboCherry._transform.localPosition = _transform.localPosition;
				
				if (Time.time - audioTimerMax > 0.2f && Global._soundEffect) {
					AudioSource.PlayClipAtPoint(Global._instanse._listAudioBattle[34], Vector3.zero);
					audioTimerMax = Time.time;
				}
			}

			
			maxCount ++;
			
		} else {
			playMaxAudio = false;
			// Normal stones step through sounds 28..32, one per 0.2 s. audioCount holds at 4, so
			// the pitch stops rising. FireStone resets it.
			if (Time.time - audioTimer > 0.2f) {
				if (Global._soundEffect) {
					AudioSource.PlayClipAtPoint(Global.GetAudioBattle(28 + audioCount), Vector3.zero);
				}
				
				audioCount ++;
				if (audioCount >= 5) {
					audioCount = 4;
				}
				audioTimer = Time.time;
			}

			// The plate sprite is reset when the first crack of a new stack is made.
			if (list_Stone.Count == 0) {
				if (init_block == BlockType.blockRabbit) {
					blockSprite.spriteName = RABBIT_PLATE_SPRITE_NAME;
				} else if (init_block == BlockType.blockBear) {
					blockSprite.spriteName = BEAR_PLATE_SPIRTE_NAME;
				} else if (init_block == BlockType.blockKangaroo) {
					blockSprite.spriteName = GIRAFFE_PLATE_SPRITE_NAME;
				} else if (init_block == BlockType.blockTiger) {
					blockSprite.spriteName = TIGER_PLATE_SPRITE_NAME;
				} else if (init_block == BlockType.blockWolf) {
					blockSprite.spriteName = WOLF_PLATE_SPRITE_NAME;
				}
			}
		
		// Builds the crack as a child of this unit, carrying power and block type for
		// UnitAnimalAttack to use when fired.
		UnitAnimalAttack crack = (Instantiate(ManagerBattle.instance._objAnimalAttack) as GameObject).GetComponent<UnitAnimalAttack>(); //エフェクトオブジェクトの取得
		crack.transform.parent = this.transform;
		crack._power = GetPower();
		crack._blockType = (int)init_block;
		
		UISprite sprite = crack._sprite;
		if (init_block == BlockType.blockRabbit) {
			if (_data.IsShinChanEventAnimal()) {
				sprite.spriteName = SHINCHAN_RABBIT_CRACK_SPRITE_NAME;
				createCrackColor = RABBIT_ANIMAL_POWER_COLOR;
			} else if (_data.IsMarukoEventAnimal()) {
				sprite.spriteName = MARUKO_RABBIT_CRACK_SPRITE_NAME;
				createCrackColor = RABBIT_ANIMAL_POWER_COLOR;
			} else {
				sprite.spriteName = DEFAULT_RABBIT_CRACK_SPRITE_NAME;
				createCrackColor = RABBIT_ANIMAL_POWER_COLOR;
			}
		}
		else if (init_block == BlockType.blockBear) {
			if (_data.IsShinChanEventAnimal()) {
				sprite.spriteName = SHINCHAN_BEAR_CRACK_SPRITE_NAME;
				createCrackColor = BEAR_ANIMAL_POWER_COLOR;
			} else if (_data.IsMarukoEventAnimal()) {
				sprite.spriteName = MARUKO_BEAR_CRACK_SPRITE_NAME;
				createCrackColor = BEAR_ANIMAL_POWER_COLOR;
			} else {
				sprite.spriteName = DEFAULT_BEAR_CRACK_SPRITE_NAME;
				createCrackColor = BEAR_ANIMAL_POWER_COLOR;
			}
		}
		else if (init_block == BlockType.blockKangaroo) {
			if (_data.IsShinChanEventAnimal()) {
				sprite.spriteName = SHINCHAN_GIRAFFE_CRACK_SPRITE_NAME;
				createCrackColor = GIRAFFE_ANIMAL_POWER_COLOR;
			} else if (_data.IsMarukoEventAnimal()) {
				sprite.spriteName = MARUKO_GIRAFFE_CRACK_SPRITE_NAME;
				createCrackColor = GIRAFFE_ANIMAL_POWER_COLOR;
			} else {
				sprite.spriteName = DEFAULT_CRACK_SPRITE_NAME;
				createCrackColor = GIRAFFE_ANIMAL_POWER_COLOR;
			}
		}
		else if (init_block == BlockType.blockTiger) {
			sprite.spriteName = DEFAULT_TIGER_CRACK_SPRITE_NAME;
			createCrackColor = TIGER_ANIMAL_POWER_COLOR;
		}
		else if (init_block == BlockType.blockWolf) {
			sprite.spriteName = DEFAULT_WOLF_CRACK_SPRITE_NAME;
			createCrackColor = WOLF_ANIMAL_POWER_COLOR;
		}
		else if (init_block == BlockType.blockWildpig) {
			sprite.spriteName = DEFAULT_WILDPIG_CRACK_SPRITE_NAME;
			createCrackColor = WILDPIG_ANIMAL_POWER_COLOR;
		}
		
		if (_life <= 0) {
			createCrackColor = DEAD_ANIMAL_POWER_COLOR;
		}
		
		sprite.MakePixelPerfect();
		
		crack.transform.localScale = Vector3.one;
		crack._type = in_type;
		list_Stone.Add(crack);
		//座標のセット
		float p = 1;
		// Root height is 1 plus 15 per eCrack and 9 per other stone after the first. E.g. three
		// normal stones give 1 + 9 + 9 = 19.
		for (int i = 1; i < list_Stone.Count; i++) {
			if (list_Stone [i]._type == EUnitUnitStoneType.eCrack) {
				p += 15f;
			} else {
				p += 9f;
			}
		}
		_animalRoot.transform.localPosition = Vector3.up * p;
		p = -22f;
		if (list_Stone.Count > 0 && list_Stone [0]._type == EUnitUnitStoneType.eCrack) {
			p = -28f;
		}
		// Placed from the newest stone down. The last entry sits at -22 (-28 if entry 0 is eCrack)
		// and each earlier one is stacked above. Depth 97 − index keeps entry 0 drawn on top.
		for (int i = list_Stone.Count - 1; i >= 0; i--) {
			list_Stone [i]._sprite.depth = 97 - i;
			list_Stone [i].transform.localPosition = Vector3.up * p;

			if (list_Stone [i]._type == EUnitUnitStoneType.eCrack) {
				p += 15f;
			} else {
				p += 9f;
			}
		}
		if (_model != null) {
			_modelTransform.localScale = new Vector3(-1f, 1f, 1f) * (0.5f + list_Stone.Count * _bodyScaleUp);
		}
	}
	}

	void MakeAnimalPower()
	{
		if (_textPower != null) {
			Destroy (_textPower.gameObject);
			_textPower = null;
		}

		AnimalPower at = NGUITools.AddChild (ManagerGameUI.instanse._centerUIroot, _objTextAnimalPower).GetComponent<AnimalPower> ();
		at.transform.localPosition = _transform.localPosition + Vector3.up * 0;
		// Redraws the label with the " MAX" suffix and the current total. Colour then follows
		// init_block.
		at._textPower.text = (list_Stone.Count * GetPower()).ToString() + MAX_POWER_LAST_NAME02;
		_textPower = at;
		if (_life <= 0) {
			_textPower._textPower.color = Color.white;
		}
		if(init_block == BlockType.blockRabbit)
		{
			_textPower._textPower.color = RABBIT_ANIMAL_POWER_COLOR;
		}
		else if(init_block == BlockType.blockBear)
		{
			_textPower._textPower.color = BEAR_ANIMAL_POWER_COLOR;
		}
		else if(init_block == BlockType.blockKangaroo)
		{
			_textPower._textPower.color = GIRAFFE_ANIMAL_POWER_COLOR;
		}
		else if(init_block == BlockType.blockTiger)
		{
			_textPower._textPower.color = TIGER_ANIMAL_POWER_COLOR;
		}
		else if(init_block == BlockType.blockWolf)
		{
			_textPower._textPower.color = WOLF_ANIMAL_POWER_COLOR;
		}
		else if(init_block == BlockType.blockWildpig)
		{
			_textPower._textPower.color = Color.white;
		}
	}

	//発射
	public void FireStone()
	{
		// Resets the shared sound state so the next stack starts again from sound 28.
		maxCount = 0;
		audioCount = 0;
		audioTimer = 0;

		if (list_Stone.Count > 0) {
			// Started by name, so it can be stopped with StopCoroutine("CoFireStone").
			StartCoroutine ("CoFireStone");
			
		}
	}

	private IEnumerator CoFireStone()
	{
		
		// Targets the first enemy with life left and _isLive set. If none qualify, it falls back
		// to the last in the list. The list must not be empty.
		UnitEnemy target = ManagerBattle.instance._enemyList [ManagerBattle.instance._enemyList.Count - 1];
		for (int i = 0; i < ManagerBattle.instance._enemyList.Count; i++) {
			if (ManagerBattle.instance._enemyList [i]._life > 0 && ManagerBattle.instance._enemyList [i]._isLive) {
				target = ManagerBattle.instance._enemyList [i];
				break;
			}
		}
		
		int power = list_Stone.Count * GetPower() ;
		// The target is told the full stack damage before the stones arrive.
		target.SetIsLive(power);
		for (int i = 0; i < list_Stone.Count; i++) {
			list_Stone[i].Fire(target);

			// Each shot lowers the root by that stone's height (1 for the last) and shrinks the
			// model by one step, 0.1 s apart.
			if (i == list_Stone.Count - 1) {
				_animalRoot.transform.localPosition -= Vector3.up * 1;
			} else if (list_Stone [i]._type == EUnitUnitStoneType.eCrack) {
				_animalRoot.transform.localPosition -= Vector3.up * 15;
			} else {
				_animalRoot.transform.localPosition -= Vector3.up * 9;
			}

			if (_model != null) {
				_modelTransform.localScale = new Vector3(-1f, 1f, 1f) * (0.5f + list_Stone.Count * _bodyScaleUp - (i + 1) * _bodyScaleUp);
			}

			//エフェクト分待機
			yield return new WaitForSeconds(0.1f);
		}

		// The list is cleared only after every stone is fired, so AddStone meanwhile still counts
		// fired stones against the cap.
		list_Stone.Clear();

		if (_textPower != null) {
			_textPower.Final();
			_textPower = null;
		}

		// A BONUS_CRACK buff lasts through one volley. Its visual fades here, while
		// DecBuffSkillCount clears the buff state.
		if (_buffSkillType == AnimalSkill.BONUS_CRACK) {
			FadeOut();
		}

		yield return null;
	}

	// Update is called once per frame
	void Update()
	{
		// Builds at most one queued stone every 0.05 s, oldest first.
		_makeTimer -= Time.deltaTime;
		if (_makeTimer < 0 && reserveStone.Count > 0) {
			_makeTimer = 0.05f;
			MakeStone(reserveStone[0]);
			reserveStone.RemoveAt(0);
		}
		if (uiLife != uiLifeOld) {
			// The display moves from uiLifeOld to uiLife over 0.5 s. E.g. 100 to 60 passes 80 at
			// the 0.25 s mark.
			uiLifeTimer += (Global._deltaTime * 2f);
			if (uiLifeTimer >= 1f) {
				uiLifeTimer = 1f;
			}

			int tempUILife = (int)Mathf.Lerp(uiLifeOld, uiLife, uiLifeTimer);

			//ライフの数値
			_textLife.text = tempUILife.ToString();
			if (_gaugeLife != null) {
				//ゲージ
				_gaugeLife.value = (float)tempUILife / (float)_data.GetLife(0);
			}

			if (uiLifeTimer >= 1f) {
				uiLifeOld = uiLife;
			}
		}

		// While the resurrection text is shown, it shrinks from 2× after each RefleshReCount and
		// bobs with the shadow.
		if (_textResurrectionCount.cachedGameObject.activeSelf) {
			resurrectEffectTimer -= Global._deltaTime * 4f;
			_textResurrectionCount.cachedTransform.localScale = Vector3.one * (1f + Mathf.Clamp01(resurrectEffectTimer));
			_textResurrectionCount.cachedTransform.localPosition = new Vector3(0f, 30f + Mathf.Sin(Time.time * 3f) * 5f, 0f);
			_shadow.cachedTransform.localScale = Vector3.one * (1f - Mathf.Sin(Time.time * 3f) * 0.3f);
		}

		// Skill rings spin only while the skill counter is at zero.
		if (_animalSkillCount == 0) {
			if (_objAnimalSkill != null && _skillEffect != null) {
				
				_skillEffect.cachedTransform.rotation = Quaternion.Euler(0, 0, Time.time * rotateSpeed);
				_skillEffect02.cachedTransform.rotation = Quaternion.Euler(0, 0, -Time.time * rotateSpeed / 2.0f);
				if (fadeIn) {
					float sx = sscaleX + Mathf.Sin(Time.time * 8f) * 0.2F;
					float sy = sscaleY + Mathf.Sin(Time.time * 8f) * 0.06F;
					_objSkillEffct.transform.localScale = new Vector3(sx,sy,1);
				}
			}
		}
	}

	public int GetPower()
	{
		// A dead unit adds a tenth of its power, at least 1. E.g. 25 gives 2 and 5 gives 1.
		if (_life > 0) {
			return _data.GetPower();
		} else {
			if (_data != null) {
				int damage = _data.GetPower() / 10;
				if (damage < 1) {
					damage = 1;
				}

				return damage;
			}
		}

		return 1;
	}

	public void InitReCount()
	{
		dead = false;
		_resurrectionCount = _initResurrectionCount;
		RefleshReCount ();
	}

	/// <summary>
	/// The first call after death only marks dead. Each later call counts down, and at zero it
	/// revives with half life. E.g. a start of 3 revives on the fourth call.
	/// </summary>
	public void DecReCount()
	{
		if (dead) {
			_resurrectionCount --;
			RefleshReCount ();
			if (_resurrectionCount <= 0) {
				Resurrection (0.5f);
			}
		} else {
			dead = true;
			RefleshReCount ();
		}
	}
	
	[HideInInspector]
	public float resurrectEffectTimer;

	
	void RefleshReCount()
	{
		resurrectEffectTimer = 1f;
		_textResurrectionCount.text = _resurrectionCount.ToString();

	}

	/// <summary>
	/// ゲームから復活
	/// </summary>
	public void Resurrection(float in_lifeRate = 1f)
	{
		_shadow.gameObject.SetActive(false);
		_imgPhoto.gameObject.SetActive(false);
		_textResurrectionCount.gameObject.SetActive(false);
		spriteTomb.enabled = false;
		
		// Life is rounded with +0.56. E.g. 200 × 0.5 gives 100.
		_life = (int)(_data.GetLife(0) * in_lifeRate + 0.56f);
		_gaugeLife.gameObject.SetActive(true);
		RefleshLife(_life);
		InitReCount();

		// Skill counter and UI return to full on revival. CreateAnimal then rebuilds the model.
		InitSkill();
		
		Global.AudioPlay(Global.GetAudioBattle(23), AudioPriority.eSystem);
		StartCoroutine(CreateAnimal());
	}


	//クリック判定を行う
	void OnPress(bool isPressed)
	{
		// NGUI press callback. Only a dead unit reacts, and only while the resurrection item is
		// selected.
		if (isPressed) {
			if (dead) {
				if (ManagerUseItem.instance != null) {
					//復活時
					if (ManagerUseItem.instance._useItemType == TypeGameItem.BATTLE_RESURRECTION) {
						//復活状態
						ManagerUseItem.instance.UseItem (_data.ano,this);
					}
				}
			}
		}
	}

	public int GetAno()
	{
		return _data.ano;
	}

	List<UIWidget> _listWidget = new List<UIWidget> ();

	/// <summary>
	/// Depth-first collect of every UIWidget under in_obj, including itself. It appends without
	/// clearing, so repeat calls add duplicates.
	/// </summary>
	public void MakeWidgetList(GameObject in_obj)
	{
		UIWidget tWidget = in_obj.GetComponent<UIWidget> ();
		if (tWidget != null) {
			_listWidget.Add (tWidget);
		}
		for (int i = 0 ; i < in_obj.transform.childCount; i ++) {
			MakeWidgetList(in_obj.transform.GetChild(i).gameObject);
		}
	}

	//リザルト時に生きてることにする
	public void SetReserUI()
	{
		// With the flying item used, the photo is hidden and dead units show the resurrection
		// text. Otherwise dead units show their icon "Animal/animaliconNNN" at 0.6 scale.
		if (FlyGameItem.instance != null && FlyGameItem.instance.used) {
			_imgPhoto.gameObject.SetActive (false);
			resurrectEffectTimer = 1f;
			
			if (dead) {
				_textResurrectionCount.gameObject.SetActive (true);
				
				_shadow.gameObject.SetActive (true);
				_shadow.gameObject.transform.localPosition = new Vector3 (0f, 6f, 0f);
			}
		}
		else
		{
			if (dead == true) {
				_imgPhoto.gameObject.SetActive (true);
				_imgPhoto.mainTexture = Resources.Load(ANIMAL_TEXTURE_PATH + ANIMAL_TEXTURE_FIRST_NAME + string.Format("{0:D3}", _data.ano)) as Texture;
				_imgPhoto.MakePixelPerfect();
				_imgPhoto.transform.localScale = Vector3.one * 0.6f;
			}
		}
	}

	//必殺枠を一つ、消す
	public void DecSkillCount()
	{
		if (_animalSkillType != AnimalSkill.NONE) {
			SetSkillCount (_animalSkillCount - 1);
		}
	}

	/// <summary>
	/// 必殺SkillCountをセット
	/// </summary>
	/// <param name="count">Count.</param>
	public void SetSkillCount(int count)
	{
		// Updating the text also starts the pop animation. Reaching exactly 0 arms the skill, and
		// counts below 0 do not re-arm it.
		_textAnimalSkillCount.text = count.ToString();
		_animalSkillCount = count;
		if (_animalSkillCount == 0) {
			SetSkill();
		}

		StartCoroutine(CoDecSkillCount());
	}

	public int GetSkillCount()
	{
		return _animalSkillCount;
	}

	/// <summary>
	/// Sets the skill.
	/// </summary>
	public void SetSkill()
	{
		// Maps the skill type to its handler. NONE and unknown types leave OnSkill unchanged.
		if (_animalSkillType == AnimalSkill.NONE) {
		} else if (_animalSkillType == AnimalSkill.HEAL) {
			OnSkill = UseSkillHeal;
		} else if (_animalSkillType == AnimalSkill.BONUS_CRACK) {
			OnSkill = UseSkillBonusCrack;
		} else if (_animalSkillType == AnimalSkill.FREEZE_ENEMY) {
			OnSkill = UseSkillFreezeEnemy;
		}
	}

	private void InitSkill()
	{
		if (_animalSkillType != AnimalSkill.NONE) {
			EnableSkillUI(true);
			
			// E.g. skill type 2 gives sprite "skill02_mini".
			_imgSkill.spriteName = SKILL_SPRITE_FIRST_NAME + string.Format("{0:D2}", (int)_animalSkillType) + SKILL_SPRITE_LAST_NAME;
			_imgSkill.MakePixelPerfect();
			_imgSkill.transform.localScale = Vector3.one * 0.8f;

			InitSkillCount();
		}
	}

	private void InitSkillCount()
	{
		// Resets the counter to the maximum from _data.pr.
		_animalSkillCount = GetMaxSkillCount();
		_textAnimalSkillCount.text = _animalSkillCount.ToString();
	}
	
	//回復
	private void UseSkillHeal()
	{
		StartCoroutine(Heal());
	}

	private void UseSkillBonusCrack()
	{
		StartCoroutine(BonusCrack());
	}

	private void UseSkillFreezeEnemy()
	{
		StartCoroutine(UseSkillFreezeEnemyRoutin());
	}

	private IEnumerator UseSkillFreezeEnemyRoutin()
	{
		// Aims at the average world position of every enemy in the list.
		Vector3 CenterPoint = new Vector3();
		foreach (UnitEnemy enemy in ManagerBattle.instance._enemyList) {
			CenterPoint = new Vector3(CenterPoint.x + enemy.transform.position.x, CenterPoint.y + enemy.transform.position.y, CenterPoint.z + enemy.transform.position.z);
		}
		CenterPoint /= ManagerBattle.instance._enemyList.Count;
		
		FlyIceApple iceApple = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerBattle.instance._objFlyIceApple).GetComponent<FlyIceApple>();
		iceApple.startPos = this.transform.position + Vector3.up * 0.05f;
		iceApple.targetPos = CenterPoint;
		// Freeze strength comes from the skill value digits. Reset via InitSkill follows right
		// away.
		iceApple.freezeLevel = GetSkillValue();
		
		Global.AudioPlay(Global.GetAudioBattle(5), AudioPriority.eSystem);
		
		InitSkill();
		yield return null;
	}

	private IEnumerator FadeINEffect()
	{
		fadeIn = false;

		float timer = 0f;
		// Grows the effect from (0.4, 0.2) to (1.2, 0.6) over about 0.59 s, then hands off to
		// Update's wobble through fadeIn.
		Vector3 _startSize = new Vector3(0.4f, 0.2f, 1f);
		Vector3 _targetSize = new Vector3(1.2f, 0.6f, 1f);
		
		_skillEffect.enabled = true;
		_skillEffect02.enabled = true;
		
		while (true) {
			timer += Global._deltaTime * 1.7f;

			if (_objSkillEffct != null) {
				_objSkillEffct.transform.localScale = Vector3.Lerp(_startSize, _targetSize, timer);
			}
			if (timer >= 1) {
				_objSkillEffct.transform.localScale = _targetSize;
				break;
			}
			yield return null;
		}
		
		fadeIn = true;

		yield return null;
	}

	private IEnumerator FadeInEffectValue()
	{
		float timer = 1f;

		// E.g. skill value 2 gives sprite "skill_2x". It rises and settles along the block jump
		// curve.
		_skillValue.spriteName = FADE_IN_SKILL_SPRITE_FIRST_NAME + GetSkillValue() + FADE_IN_SKILL_SPRITE_LAST_NAME;
		_skillValue.transform.localScale = Vector3.one;
		_skillValue.enabled = true;
		
		while (true) {
			timer -= Global._deltaTime * 1.7f;
			
			float ratio = ManagerBlock.instanse._curveBlockJump.Evaluate(1f - timer);
			
			_skillValue.cachedTransform.localPosition = Vector3.up * 20f * ratio;
			
			if (timer <= 0f) {
				_skillValue.cachedTransform.localPosition = Vector3.zero;
				break;
			}
			yield return null;
		}

		yield return null;
	}

	private IEnumerator FadeOutEffect()
	{
		float timer = 0f;
		// Shrinks the effect to zero over 0.5 s, then hides both rings and stops the wobble.
		Vector3 _startSize = new Vector3(1.2f, 0.6f, 1f);
		Vector3 _targetSize = new Vector3(0f, 0f, 0f);
		
		while (true) {
			timer += Global._deltaTime * 2;
			
			if (_objSkillEffct != null) {
				_objSkillEffct.transform.localScale = Vector3.Lerp(_startSize, _targetSize, timer);
			}
			if (timer >= 1) {
				_skillEffect.enabled = false;
				_skillEffect02.enabled = false;
				break;
			}
			yield return null;
		}
		
		fadeIn = false;
		yield return null;
	}

	/// <summary>
	/// Shrinks the value badge to zero over about 0.59 s, then hides it.
	/// </summary>
	private IEnumerator FadeOutSkillValue()
	{
		float timer = 0f;
	
		Vector3 _startSize = Vector3.one;
		Vector3 _targetSize = Vector3.zero;
		
		while (true) {
			timer += Global._deltaTime * 1.7f;

			if (_skillValue != null) {
				_skillValue.transform.localScale = Vector3.Lerp(_startSize, _targetSize, timer);
			}

			if (timer >= 1) {
				_skillValue.enabled = false;
				break;
			}
			yield return null;
		}
		
		yield return null;
	}

	private void FadeIn()
	{
		StartCoroutine(FadeINEffect());
		StartCoroutine(FadeInEffectValue());
	}

	private void FadeOut()
	{
		StartCoroutine(FadeOutEffect());
		StartCoroutine(FadeOutSkillValue());
	}

	[HideInInspector]
	public int buffSkillCount = 0;
	[HideInInspector]
	public AnimalSkill _buffSkillType = AnimalSkill.NONE;

	private IEnumerator BonusCrack()
	{
		// The buff lasts one count. DecBuffSkillCount or a volley in CoFireStone ends it, and
		// GetMaxCrackCount and GetAddStoneCount read it meanwhile.
		buffSkillCount = 1;
		_buffSkillType = AnimalSkill.BONUS_CRACK;

		FadeIn();

		yield return null;
	}

	private IEnumerator Heal() {
		Global.AudioPlay(Global.GetAudioBattle(13), AudioPriority.eSystem);
		
		//回復量を取得
		int healValue = GetSkillValue() + _data._dataStar;
		
		// Heal is (skill value + star) percent of max life, rounded with +0.56. E.g. max 200 with
		// 10 + 2 gives 24. The result is capped at max.
		healValue = (int)(_data.GetLife(0) * (healValue * 0.01f) + 0.56f);
		
		_life += healValue;
		
		if (_life > _data.GetLife(0)) {
			_life = _data.GetLife(0);
		}
		
		RefleshLife(_life);
		
		GameObject effect = (GameObject)Instantiate(ManagerBattle.instance._objAnimalHealEffect);
		effect.transform.position = transform.position + Vector3.up * 0.1f;
		
		UILabel textHeal = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot, ManagerGameUI.instanse._objBlockScore.gameObject).GetComponent<UILabel>();
		textHeal.transform.position = this.transform.position;
		// A zero heal shows an empty label instead of "0".
		if (healValue == 0) {
			textHeal.text = string.Empty;
		} else {
			textHeal.text = HEAL_VALUE_COLOR + healValue.ToString();
		}
		// Plays "07" (models 964–967) or "02" for 1 s, then returns to idle and resets the skill
		// counter.
		if (init_model >= 964 && init_model <= 967) {
			_model.state.SetAnimation(0, string.Format("{0:D2}",7) ,true);
		} else {
			_model.state.SetAnimation(0, string.Format("{0:D2}",2) ,true);
		}
		yield return new WaitForSeconds(1.0f);
		if (init_model >= 964 && init_model <= 967) {
			_model.state.SetAnimation(0, string.Format("{0:D2}",6) ,true);		// 待機アニメーションを再生
		} else {
			_model.state.SetAnimation(0, string.Format("{0:D2}",4) ,true);		// 待機アニメーションを再生
		}

		yield return null;
		InitSkill();
	}

	IEnumerator CoDecSkillCount()
	{
		float timer = 0f;
		while (true) {
			// The counter pops from 3× to 1× scale over 0.2 s.
			timer += Global._deltaTime * 5f;
			if (timer >= 1f) {
				_textAnimalSkillCount.transform.localScale = Vector3.one;
				break;
			}
			_textAnimalSkillCount.transform.localScale = Vector3.one * Mathf.Lerp(3f, 1f, timer);

			yield return null;
		}

		yield return null;
	}

	private void EnableSkillUI(bool in_enable)
	{
		_objAnimalSkill.gameObject.SetActive(in_enable);
		_imgSkill.gameObject.SetActive(in_enable);
		_textAnimalSkillCount.gameObject.SetActive(in_enable);
	}

	private void InitLifeUI()
	{
		// Without a skill the life text is centred. With one it is right-aligned at x = 3.5.
		if (_animalSkillType == AnimalSkill.NONE) {
			_textLife.pivot = UIWidget.Pivot.Center;
			_textLife.transform.localPosition = new Vector3(2f, -15f, 0f);
		} else {
			_textLife.pivot = UIWidget.Pivot.Right;
			_textLife.transform.localPosition = new Vector3(3.5f, -15f, 0f);
		}
	}

	private AnimalSkill GetSkillType()
	{
		return _animalSkillType;
	}
	
	private void SetSkillType()
	{
		// _data.pr packs digits: last two are type, next two max count, next two value, the rest
		// the crack rate in tenths. E.g. 15030502 gives type 2, count 5, value 3, rate 15 × 0.1 =
		// 1.5.
		_animalSkillType = (AnimalSkill)(_data.pr % 100);
	}

	private int GetMaxSkillCount()
	{
		return (_data.pr % 10000 / 100);
	}

	//スキルによる素の数値
	private int GetSkillValue()
	{
		return (_data.pr / 10000 % 100);
	}
	
	//スキルによるクロス数倍率
	public float GetSkillValueMaxCrackCountRate()
	{
		// Integer division runs first, so only whole millions count. E.g. 1503050 gives 1 × 0.1.
		return (_data.pr / 1000000 * 0.1f);
	}

	public bool DecBuffSkillCount()
	{
		// Returns true only when the BONUS_CRACK buff expires on this call. Expiry also resets the
		// skill counter and fades out the effect.
		if (_buffSkillType == AnimalSkill.BONUS_CRACK) {
			//バフ持続ターン数減らし
			buffSkillCount -= 1;
			if (buffSkillCount <= 0) {
				
				InitBuffSkill();
				InitSkillCount();

				FadeOut();
				return true;
			}
		}
		return false;
	}
	//スキル
	private void InitBuffSkill()
	{
		buffSkillCount = 0;
		_buffSkillType = AnimalSkill.NONE;
	}

	public bool CanUseSkill()
	{
		return (OnSkill != null);
	}

	public void UseSkill()
	{
		// One-shot. Check CanUseSkill first, since calling with OnSkill null throws.
		OnSkill();
		OnSkill = null;
	}
}
