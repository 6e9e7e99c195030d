/*
 * Runs the battle layer that sits beside the block puzzle: animal units on the player side, enemy
 * units per stage, and the thunderbolt skill. Awake registers the static instance and takes animal
 * data from ManagerCdn. Start then either fetches server time and the animal, enemy and stage
 * tables one command at a time through ManagerCommand when ManagerTool exists, or reads saved
 * stage progress to set star-try mode and the fruit type. ReadyUnit builds one UnitAnimal per
 * slot, records their home positions and calls MakeEnemy for the current stage. Matched blocks
 * reach PangBlock, which sends fly items to the matching animal and may rotate the lineup via
 * ChangeAnimal. CoFireStone fires the queued stones starting from the head animal, and
 * BtnThunderbolt spends a full gauge to spawn the dragon.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

public class ManagerBattle : MonoBehaviour
{
	/// <summary>
	/// Stands in for an empty slot (slot value 0) in ReadyUnit; being above zero, it still counts
	/// toward slotLenght and goes through the lookup by ano.
	/// </summary>
	const int DEFAULT_ANIMAL_INDEX = 999;
	
	
	/// <summary>
	/// Command names passed to ManagerCommand.AddCommend; the three tool ones are sent only from
	/// Start in tool mode or from ReloadAniList.
	/// </summary>
	const string COMMAND_TOOL_GET_ANIMAL_LIST = "tool_getListAni.php";
	const string COMMAND_TOOL_GET_ENEMY_LIST = "tool_getListEnemy.php";
	const string COMMAND_TOOL_GET_BATTLE_LIST = "tool_getListBattle.php";
	const string COMMAND_GET_TIME = "gettime.php";
	
	/// <summary>
	/// Fly item sprite per block type, chosen in PangBlock; blockKangaroo is given the giraffe
	/// sprite name.
	/// </summary>
	const string FLY_RABBIT_ITEM_SPRITE_NAME = "effect_bt_rabbit";
	const string FLY_BEAR_ITEM_SPRITE_NAME = "effect_bt_bear";
	const string FLY_GIRAFFE_ITEM_SPRITE_NAME = "effect_bt_giraffe";
	const string FLY_TIGER_ITEM_SPRITE_NAME = "effect_bt_tiger";
	const string FLY_WOLF_ITEM_SPRITE_NAME = "effect_bt_wolf";
	const string FLY_WILDPIG_ITEM_SPRITE_NAME = "effect_bt_wildpig";
	
	/// <summary>
	/// Banner text becomes "Stage N"; the HUD text becomes "stageN/total"; the boss text replaces
	/// the HUD label in CoNextStageBoss.
	/// </summary>
	const string STAGE_UPPER_FIRST_NAME = "Stage ";
	const string STAGE_LOW_FIRST_NAME = "stage";
	const string BOS_STAGE_NAME = "-BOSS-";
	
	const string COMBO_DEFAULT_FIRST_TEXT = "-";
	
	/// <summary>
	/// Update swaps between these two sprites to make the thunderbolt button blink while the gauge
	/// is full.
	/// </summary>
	const string BATTLE_SKILL_BUTTON_SPRITE_NAME01 = "battleskillBT_a0";
	const string BATTLE_SKILL_BUTTON_SPRITE_NAME02 = "battleskillBT_a1";
	
	const string COMBO_TEXT_FIRST_NAME = "-";
	
	/// <summary>
	/// Base offset into _enemyPos for CoChangeAnimal. ReadyUnit sets it to GetMaxSlot() * 1000, a
	/// multiple of the unit count, so a -1 step never makes the modulo operand negative. Example:
	/// with 3 slots it starts at 3000, and 3000 % 3 = 0, which leaves the lineup unrotated.
	/// </summary>
	int _enemyRotationIndex = 0;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; MakeEnemy and the thunderbolt effect reach shared
	/// prefabs through it.
	/// </summary>
	public static ManagerBattle instance;
	
	public static int selectAnimal01 = 0;
	
	public static int selectAnimal02 = 0;
	
	public static int selectAnimal03 = 0;
	
	public AudioClip _audioDamageEnemy;
	
	public AnimationCurve _curveFlyBlock = new AnimationCurve(new Keyframe(0f,0f,0f,1f),new Keyframe(1f,1f,1f,0f));
	public AnimationCurve _curveLand = new AnimationCurve(new Keyframe(0f,0f,0f,1f),new Keyframe(1f,1f,1f,0f));
	
	/// <summary>
	/// True from NextStage until the stage coroutine has spawned the next enemies.
	/// </summary>
	[HideInInspector]
	public bool _playingNextStage;
	
	/// <summary>
	/// Zero-based index into ManagerBlock.instanse._data.battleStage; the HUD shows it as _stage +
	/// 1.
	/// </summary>
	[HideInInspector]
	public int _stage;
	
	public GameObject _objNextStage;
	public GameObject _objBossEffect;
	public GameObject _objEnemy;
	public GameObject _objAnimal;
	
	public GameObject _objAnimalAttack;
	
	public GameObject _objFlyItem;
	public GameObject _objFlyHP;
	public GameObject _objFlyThunderbolt;
	public GameObject _objTreasure;
	public GameObject _objThunderboltEffect;
	public GameObject _objDragon;
	
	public GameObject _objAnimalDamageEffect;
	public GameObject _objAnimalHealEffect;
	public GameObject[] _objEnemyDamageEffect;
	public GameObject _objFreezeEffect;
	
	public GameObject _objComboCherry;
	public GameObject _objComboCherryL;
	
	/// <summary>
	/// Parent transform for every spawned enemy unit.
	/// </summary>
	public GameObject _panelBeforeAnimal;
	
	/// <summary>
	/// Y position of the animal row in ReadyUnit.
	/// </summary>
	public static float animalStartPosY = 340f;
	
	/// <summary>
	/// Block type at the head of the rotation. ChangeAnimal sets it, and AttackAnimalIndex and
	/// CoFireStone start from it.
	/// </summary>
	[HideInInspector]
	public BlockType _firstAnimal = BlockType.blockRabbit;
	
	/// <summary>
	/// The previous head, compared with _firstAnimal in CoChangeAnimal to choose the rotation
	/// direction; it is updated only after the move animation ends.
	/// </summary>
	private BlockType _firstAnimalOld = BlockType.blockRabbit;
	
	[HideInInspector]
	public List< int > _rewardIndex = new List< int >();
	
	[HideInInspector]
	public List< BattleCdn > _stageBattleList = new List< BattleCdn >();
	
	[HideInInspector]
	public Protocol_AnimalCdn _animalDBData = null;
	[HideInInspector]
	public Protocol_EnemyCdn _enemyDBData = null;
	
	[HideInInspector]
	public List< Treasure > _treasureList = new List< Treasure >();
	
	[HideInInspector]
	public List< UnitAnimal > _blockList = new List< UnitAnimal >();
	[HideInInspector]
	public List< UnitEnemy > _enemyList = new List< UnitEnemy >();
	
	/// <summary>
	/// Home position of each animal unit, recorded in ReadyUnit in _blockList order. CoChangeAnimal
	/// moves animals between these points.
	/// </summary>
	private List< Vector3 > _enemyPos = new List< Vector3 >();
	
	[HideInInspector]
	public int _thunderboltPower = 0;
	[HideInInspector]
	public int _thunderboltPowerMax = 3;
	
	[HideInInspector]
	public int _playFruitType = 0;
	
	public GameObject _objFlyIceApple;
	
	public GameObject _objFreezeGround;
	public GameObject _objFreezeBarEffect;
	
	[HideInInspector]
	public bool _starTryMode = false;
	
	/// <summary>
	/// Refetches only the animal and enemy tables, not the stage list or time.
	/// </summary>
	public void ReloadAniList()
	{
		StartCoroutine( CoReloadAniList() );
	}
	
	/// <summary>
	/// Handshake between the coroutines and the command callbacks. Each step clears it, queues one
	/// command, then waits until the callback sets it. Callbacks set it only when the result is 1,
	/// so any other result leaves the waiting coroutine looping.
	/// </summary>
	bool _completeData;
	
	/// <summary>
	/// Waits for CanCommand before each request so that only one command is queued at a time:
	/// animal table first, then enemy table.
	/// </summary>
	IEnumerator CoReloadAniList()
	{
		string data = string.Empty;
	
		_completeData = false;
		while (ManagerCommand.instanse.CanCommand() == false)
		{
			yield return null;
		}
		ManagerCommand.instanse.AddCommend( COMMAND_TOOL_GET_ANIMAL_LIST, data , CommandDelegate_AnimalDBData , -1f );
		while( _completeData == false )
		{
			yield return null;
		}
		yield return null;
		
		_completeData = false;
		while (ManagerCommand.instanse.CanCommand() == false)
		{
			yield return null;
		}
		ManagerCommand.instanse.AddCommend( COMMAND_TOOL_GET_ENEMY_LIST, data, CommandDelegate_EnemyDBData , -1f );
		while( _completeData == false )
		{
			yield return null;
		}
		yield return null;
	}
	
	IEnumerator Start()
	{
		// Clears static state shared with fly items and cherries left over from a previous battle
		// scene.
		UnitFlyItem._countBlock = 0;
		
		_thunderboltPower = 0;
		
		_playFruitType = 0;
		
		ComboCherry.listCherry.Clear();
		
		// Tool mode loads every table from the server in a fixed order: time, animals, enemies,
		// stages.
		if (ManagerTool.instanse != null)
		{
			_playFruitType = 1;
			yield return new WaitForSeconds(0.1f);
			string data = string.Empty;
		
			_completeData = false;
			while (ManagerCommand.instanse.CanCommand() == false)
			{
				yield return null;
			}
			ManagerCommand.instanse.AddCommend( COMMAND_GET_TIME , data , CommandDelegate_GetTime , -1f );
			while( _completeData == false )
			{
				yield return null;
			}
			
			_completeData = false;
			while (ManagerCommand.instanse.CanCommand() == false)
			{
				yield return null;
			}
			ManagerCommand.instanse.AddCommend( COMMAND_TOOL_GET_ANIMAL_LIST, data , CommandDelegate_AnimalDBData , -1f );
			while( _completeData == false )
			{
				yield return null;
			}
			yield return null;
			
			_completeData = false;
			while (ManagerCommand.instanse.CanCommand() == false)
			{
				yield return null;
			}
			ManagerCommand.instanse.AddCommend( COMMAND_TOOL_GET_ENEMY_LIST, data ,  CommandDelegate_EnemyDBData , -1f );
			while(  _completeData == false )
			{
				yield return null;
			}
			yield return null;
			
			_completeData = false;
			while (ManagerCommand.instanse.CanCommand() == false)
			{
				yield return null;
			}
			ManagerCommand.instanse.AddCommend(COMMAND_TOOL_GET_BATTLE_LIST, data, CommandDelegate_StageDBData, -1f);
			while( _completeData == false )
			{
				yield return null;
			}
			yield return null;
			
			// Tool mode forces the first five animal entries to upgrade 1 and star 0, so the table
			// must hold at least five entries.
			_animalDBData.data[ 0 ]._dataUpgrade = 1;
			_animalDBData.data[ 0 ]._dataStar = 0;
			_animalDBData.data[ 1 ]._dataUpgrade = 1;
			_animalDBData.data[ 1 ]._dataStar = 0;
			_animalDBData.data[ 2 ]._dataUpgrade = 1;
			_animalDBData.data[ 2 ]._dataStar = 0;
			_animalDBData.data[ 3 ]._dataUpgrade = 1;
			_animalDBData.data[ 3 ]._dataStar = 0;
			_animalDBData.data[ 4 ]._dataUpgrade = 1;
			_animalDBData.data[ 4 ]._dataStar = 0;
		}
		else
		{
			// Outside tool mode, progress checks run only when a stage is selected;
			// _selectStageIndex is 1-based.
			if (WindowBattleStage._selectStageIndex > 0)
			{
				
				_enemyDBData = ManagerCdn.instanse._enemies;
				
				int stageAll = ManagerCdn.instanse._stageBattleList[WindowBattleStage._selectTower].data.Count;
				
				// Stage codes are (tower + 1) * 1000 + stage number. Example: tower 0 with 20
				// stages gives a last-stage code of 1020.
				int lastStage = stageAll + (WindowBattleStage._selectTower + 1) * 1000;
				
				// Looks up the saved record for the tower's last stage and stops at the first
				// match.
				for (int a = 0; a < MonoSingleton<ManagerData>.Instance._battleStageData.Count; a++)
				{
					if (MonoSingleton<ManagerData>.Instance._battleStageData[a].sta == lastStage)
					{
						if ((MonoSingleton<ManagerData>.Instance._battleStageData[a].ccnt > 0) &&
							(MonoSingleton<ManagerData>.Instance._battleStageData[a].ccnt2 >= 0))
						{
							_starTryMode = true;
						}
						break;
					}
				}
				
				// ret1 and ret2 come from the selected stage's table row; the index is 1-based,
				// hence the -1.
				int ret1 = ManagerCdn.instanse._stageBattleList[WindowBattleStage._selectTower].data[WindowBattleStage._selectStageIndex - 1].ret1;
				
				int ret2 = ManagerCdn.instanse._stageBattleList[WindowBattleStage._selectTower].data[WindowBattleStage._selectStageIndex - 1].ret2;
				
				// Code of the selected stage. Example: tower 1, stage 5 gives 2005.
				int sta = 1000 * (WindowBattleStage._selectTower + 1) + WindowBattleStage._selectStageIndex;
				
				// 조건 체크
				for (int a = 0; a < MonoSingleton<ManagerData>.Instance._battleStageData.Count; a++)
				{
					if (MonoSingleton<ManagerData>.Instance._battleStageData[a].sta == sta)
					{
						// A positive ret2 needs at least two clears and a zero ret2 needs one. A
						// negative ret2 leaves _playFruitType unchanged.
						if ((ret2 > 0) && (MonoSingleton<ManagerData>.Instance._battleStageData[a].ccnt >= 2))
						{
							_playFruitType = ret1;
						}
						else if ((ret2 == 0) && (MonoSingleton<ManagerData>.Instance._battleStageData[a].ccnt >= 1))
						{
							_playFruitType = ret1;
						}
						break;
					}
				}
			}
		}
		
		if (_starTryMode == true)
		{
			ManagerGameUI.instanse._battleGround.color = new Color(0.4f,1f,1f);
		}
		
		// The fruit sprite and its count are hidden at start whichever branch ran.
		ManagerGameUI.instanse._spriteBattleFruit.enabled = false;
		ManagerGameUI.instanse._spriteBattleFruitCount.enabled = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Runs before Start, so the CDN animal table is in place unless tool mode replaces it.
	/// </summary>
	void Awake ()
	{
		instance = this;
		
		_stage = 0;
		
		if ((null != MonoSingleton<ManagerData>.Instance) && (null != ManagerCdn.instanse))
		{
			_animalDBData = ManagerCdn.instanse._animals;
		}
	}
	
	void OnDestroy ()
	{
		instance = null;
	}
	
	/// <summary>
	/// in_lifeRate is a percent; 50 becomes Resurrection(0.5f). It is applied to every unit, living
	/// or not.
	/// </summary>
	public void CreateUnit(int in_lifeRate)
	{
		for (int i = 0; i < _blockList.Count; ++i)
		{
			_blockList[ i ].Resurrection(in_lifeRate * 0.01f);
		}
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the max, so with 5 battle stages it picks from 0 to
	/// 3.
	/// </summary>
	public void SetRewardIndex()
	{
		if (ManagerTool.instanse == null)
		{
			_rewardIndex.Add( UnityEngine.Random.Range( 0 , ManagerBlock.instanse._data.battleStage.Count - 1 ) );
		}
	}
	
	public void ReadyUnit()
	{
		// Destroys the units of a previous round before building new ones.
		ResetUnit();
		
		UnitAnimal.indexLandAudio = 8;
		
		// Five entries, so Global.GetMaxSlot() must not exceed 5.
		int[] animalIndexData = { -1, -1, -1, -1, -1};
		
		for (int i = 0; i < Global.GetMaxSlot(); ++i)
		{
			int slotData = Global.GetSlot(i);
			
			if (slotData == 0)
			{
				animalIndexData[ i ] = DEFAULT_ANIMAL_INDEX;
			}
			else
			{
				animalIndexData[ i ] = slotData;
			}
		}
		
		// Counts entries above zero; empty slots count too because they hold DEFAULT_ANIMAL_INDEX.
		int slotLenght = 0;
		
		for (int i = 0; i < Global.GetMaxSlot(); ++i)
		{
			if (animalIndexData[ i ] > 0)
			{
				slotLenght++;
			}
		}
		
		float sizeBlock = 80f;
		
		// The row starts right of -220 by half a block per counted slot, and each unit steps 80 to
		// the left. Example: 3 slots give x = -100, -180, -260.
		Vector3 pos = new Vector3(-220f + sizeBlock * 0.5f * (float)slotLenght, animalStartPosY, 0f);
		
		int totalLife = 0;
		int type = 0;
		
		for (int i = 0; i < Global.GetMaxSlot(); ++i)
		{
			UnitAnimal newBlock = (Instantiate(_objAnimal) as GameObject).GetComponent<UnitAnimal>();
			
			int animalIndex = animalIndexData[ i ];
			
			newBlock._transform.parent = ManagerBlock.instanse._groundMoveTransform.parent;
			newBlock._transform.localScale = Vector3.one;
			// Slot i gets block type value i + 1, which is the same 1..GetMaxSlot range that
			// AttackAnimalIndex computes.
			newBlock.init_block = (BlockType)( i + 1 );
			newBlock.init_model = animalIndexData[ i ];
			if (slotLenght == 1)
			{
				newBlock._transform.localPosition = pos;
			}
			else if (Global.GetMaxSlot() == 4)
			{
				if (i == 0)
				{
					newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * (float)i, -25f, 0);
				}
				else if (i == 1)
				{
					newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * (float)i, 25f, 0);
				}
				else if (i == 2)
				{
					newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * 3f, 25f, 0);
					
					animalIndex = animalIndexData[ 3 ];
					
					newBlock.init_block = BlockType.blockTiger;
					newBlock.init_model = animalIndexData[ 3 ];
				}
				else if (i == 3)
				{
					newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * 2, -25f, 0);
					
					animalIndex = animalIndexData[ 2 ];
					
					newBlock.init_block = BlockType.blockKangaroo;
					newBlock.init_model = animalIndexData[ 2 ];
				}
			}
			else if ( ( i % 2 ) == 0 )
			{
				newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * (float)i, -25f, 0);
			}
			else
			{
				newBlock._transform.localPosition = pos + new Vector3(-sizeBlock * (float)i,25f, 0);
			}
			
			if (ManagerTool.instanse != null)
			{
				// Tool mode maps the slot's ano to its position in the table; if no entry matches,
				// the raw slot value is used as the position.
				int index = Global.GetSlot(i);
				
				for (int k = 0; k < _animalDBData.data.Count; ++k)
				{
					if (_animalDBData.data[ k ].ano == index)
					{
						index = k;
						break;
					}
				}
				
				newBlock._data = _animalDBData.data[ index ];
				totalLife += newBlock._data.GetLife( 0 );
			}
			else
			{
				if (animalIndex > 0)
				{
					// Searches the CDN list by ano but reads _animalDBData at the same index, so
					// both lists must share their order (Awake makes them the same object).
					for (int k = 0; k < ManagerCdn.instanse._animals.data.Count; ++k)
					{
						if (ManagerCdn.instanse._animals.data[ k ].ano == animalIndex)
						{
							newBlock._data = _animalDBData.data[ k ];
							break;
						}
					}
					
					totalLife += newBlock._data.GetLife( 0 );
				}
			}
			
			// Both lists grow together so that their indices stay aligned.
			_blockList.Add(newBlock);
			_enemyPos.Add(new Vector3(newBlock._transform.localPosition.x , newBlock._transform.localPosition.y , newBlock._transform.localPosition.z));
		}
		
		_thunderboltPower = 0;
		ManagerGameUI.instanse._iconThunderbolt.spriteName = BATTLE_SKILL_BUTTON_SPRITE_NAME01;
		ManagerGameUI.instanse._iconThunderbolt.cachedTransform.localScale = Vector3.one;
		RefleshUI_Thunderbolt();
		
		// A multiple of the unit count, so the rotation starts at zero offset.
		_enemyRotationIndex = Global.GetMaxSlot() * 1000;
		
		_stage = 0;
		
		MakeEnemy( _stage );
		
		RefleshUI_Thunderbolt();
	}
	
	public void RefleshUI_Thunderbolt()
	{
		// Example: power 2 of 3 sets the gauge to about 0.667 and the text to "2/3".
		ManagerGameUI.instanse._gaugeThunderbolt.value = (float)_thunderboltPower / (float)_thunderboltPowerMax;
		
		ManagerGameUI.instanse._textThunderbolt.text = _thunderboltPower + "/" + _thunderboltPowerMax;
	}
	
	/// <summary>
	/// Takes the boss path when the next stage is the last one. Example: with 5 stages and _stage
	/// 3, Count == 5 == _stage + 2.
	/// </summary>
	public void NextStage()
	{
		_playingNextStage = true;
		
		if (ManagerBlock.instanse._data.battleStage.Count == (_stage + 2))
		{
			StartCoroutine ("CoNextStageBoss");
		}
		else
		{
			StartCoroutine ("CoNextStage");
		}
	}
	
	/// <summary>
	/// Shows the boss effect with the first enemy id of the boss stage, switches the HUD label
	/// after 0.5 s, then after another 1.5 s advances the stage and spawns its enemies.
	/// </summary>
	IEnumerator CoNextStageBoss()
	{
		BossStage obj = (GameObject.Instantiate (_objBossEffect) as GameObject).GetComponent <BossStage> ();
		
		obj._index = ManagerBlock.instanse._data.battleStage[_stage + 1].enemyIndex[0];
		
		yield return new WaitForSeconds(0.5f);
		ManagerGameUI.instanse._textStage.text = BOS_STAGE_NAME;
		
		yield return new WaitForSeconds(1.5f);
		
		_stage++;
		
		MakeEnemy(_stage, -1f);
		
		_playingNextStage = false;
		
		yield return null;
	}
	
	/// <summary>
	/// The banner and HUD show _stage + 2, the 1-based number of the coming stage. Enemies spawn
	/// once the timer passes 0.5 s. The branch for a timer of 1 or more covers a frame jump that
	/// skips the 0.5 s branch, and makeEnemy keeps the spawn to one.
	/// </summary>
	IEnumerator CoNextStage()
	{
		BattleNextStage obj = (GameObject.Instantiate (_objNextStage) as GameObject).GetComponent <BattleNextStage> ();
		
		obj._textStage.text = STAGE_UPPER_FIRST_NAME + (_stage + 2);
		
		yield return new WaitForSeconds(1f);
		
		float timer = 0;
		
		bool makeEnemy = false;
		
		ManagerGameUI.instanse._textStage.text = STAGE_LOW_FIRST_NAME + (_stage + 2) + "/" + ManagerBlock.instanse._data.battleStage.Count;
		
		while (true)
		{
			timer += Global._deltaTime;
			if(timer >= 1f)
			{
				if (makeEnemy == false)
				{
					_stage += 1;
					MakeEnemy( _stage , -1f );
					makeEnemy = true;
				}
				break;
			}
			else if(timer > 0.5f)
			{
				if (makeEnemy == false)
				{
					_stage += 1;
					MakeEnemy( _stage , -1f );
					makeEnemy = true;
				}
			}
			
			yield return null;
		}
		
		_playingNextStage = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Counts the positive ids of the stage, then walks the first enemyCount entries of enemyIndex
	/// and skips non-positive ones.
	/// </summary>
	public void MakeEnemy(float in_startPosX = 0f , float in_appearDelay = -1f)
	{
		int enemyCount = 0;
		
		for (int i = 0; i < ManagerBlock.instanse._data.battleStage[_stage].enemyIndex.Length; ++i)
		{
			if (ManagerBlock.instanse._data.battleStage[_stage].enemyIndex[i] > 0)
			{
				enemyCount++;
			}
		}
		
		float sizeBlock = 80f;
		
		// Centers the group around x = 200 plus the offset and narrows it by 5 per enemy. Example:
		// 3 enemies give 200 - 80 - 15 = 105, then 105, 185, 265.
		Vector3 pos = new Vector3(in_startPosX + 200f - sizeBlock * 0.5f * (enemyCount - 1) - (enemyCount * 5) , 320f, 0f);
		
		for (int i = 0; i < enemyCount; ++i)
		{
			int enemyIndex = ManagerBlock.instanse._data.battleStage[_stage].enemyIndex[i];
			
			if (enemyIndex > 0)
			{
				UnitEnemy newBlock = (Instantiate(_objEnemy) as GameObject).GetComponent<UnitEnemy>();
				
				newBlock._transform.parent = instance._panelBeforeAnimal.transform;
				newBlock._transform.localScale = Vector3.one;
				
				newBlock._index = enemyIndex;
				
				// Enemy ids are 1-based positions in _enemyDBData.data.
				newBlock._data = _enemyDBData.data[ enemyIndex - 1 ];
				
				newBlock._appearDelay = in_appearDelay;
				
				if (enemyCount == 1)
				{
					newBlock._transform.localPosition = pos;
					newBlock.SetSpriteDepth( 3 );
					newBlock.SetEffectSpriteDepth( 4 );
				}
				else if ((i % 2) == 0)
				{
					newBlock._transform.localPosition = pos + new Vector3(sizeBlock * i,-15f, 0f);
					newBlock.SetSpriteDepth( 5 );
					newBlock.SetEffectSpriteDepth( 6 );
				}
				else
				{
					newBlock._transform.localPosition = pos + new Vector3(sizeBlock * i, 30f, 0f);
					newBlock.SetSpriteDepth( 3 );
					newBlock.SetEffectSpriteDepth( 4 );
				}
				
				_enemyList.Add( newBlock );
			}
		}
		
	}
	
	/// <summary>
	/// Destroys the GameObjects before clearing the lists and resets both head fields to
	/// blockRabbit.
	/// </summary>
	public void ResetUnit()
	{
		_firstAnimal = BlockType.blockRabbit;
		_firstAnimalOld = BlockType.blockRabbit;
		
		foreach ( UnitAnimal block in _blockList)
		{
			Destroy (block.gameObject);
		}
		
		foreach (UnitEnemy enemy in _enemyList)
		{
			Destroy (enemy.gameObject);
		}
		
		foreach (Treasure treasure in _treasureList)
		{
			Destroy (treasure.gameObject);
		}
		
		_blockList.Clear();
		_enemyList.Clear();
		_treasureList.Clear();
	}
	
	/// <summary>
	/// The target type is ((first + skip - 1) % max) + 1; for example, max 3, first 2 and skip 2
	/// give 1. The double pass starts at list index 0. If the target is dead, the scan keeps going
	/// and returns the next living unit, wrapping around, and bumps in_skip through ref. It returns
	/// -1 when no living unit is found.
	/// </summary>
	public int AttackAnimalIndex(ref int in_skip)
	{
		BlockType targetType = (BlockType)( ((int)_firstAnimal + in_skip - 1) % Global.GetMaxSlot() + 1);
		
		bool reset = false;
		
		for (int i = 0; i < (_blockList.Count * 2); ++i)
		{
			int realIndex = i % _blockList.Count;
			
			//발 부시지면 처음부터 재궤산
			if (targetType == _blockList[ realIndex ].init_block || reset == true)
			{
				if (_blockList[ realIndex ]._life > 0)
				{
					if (reset == true)
					{
						in_skip++;
					}
					
					return realIndex;
				}
				else
				{
					reset = true;
				}
			}
		}
		
		return -1;
	}
	
	public void AnimalDamage(int in_damage , int in_index)
	{
		// Int Range excludes 4, so one of battle sounds 1 to 3 plays even when the unit is already
		// dead.
		int randomAudio = UnityEngine.Random.Range(1, 4);
		Global.AudioPlay( Global.GetAudioBattle( randomAudio ) , AudioPriority.eSystem );
		
		if (_blockList[ in_index ]._life > 0)
		{
			_blockList[ in_index ].ActionDamage(in_damage);
			
			// Floating "-damage" label spawned at the hit unit.
			UILabel comboText = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot,ManagerGameUI.instanse._objBlockScore.gameObject).GetComponent<UILabel>();
			comboText.transform.position = _blockList[ in_index ].transform.position;
			comboText.text = "-" + in_damage;
		}
	}
	
	public int FireStoneCount()
	{
		int totalFireCount = 0;
		
		for ( int i = 0; i < _blockList.Count; ++i)
		{
			// Total stones still queued on all animals.
			totalFireCount += _blockList[ i ].list_Stone.Count;
		}
		
		return totalFireCount;
	}
	
	public void FireStone( bool in_fire )
	{
		// Clears the first-pang latch so the next round of matches can change the head animal
		// again.
		_firstPangCheck = false;
		
		if (in_fire)
		{
			StartCoroutine ("CoFireStone");
		}
	}
	
	bool _firstPangCheck = false;
	
	/// <summary>
	/// Starting at the head unit, walks the list once with wraparound; for example, 3 units with
	/// the head at index 1 go in order 1, 2, 0. Each unit with stones fires, waits two frames, then
	/// waits until its queue empties, so the animals attack one after another.
	/// </summary>
	IEnumerator CoFireStone()
	{
		for (int i = 0; i < _blockList.Count; ++i)
		{
			if (_firstAnimal == _blockList[ i ].init_block)
			{
				for (int k = i; k < _blockList.Count + i; ++k)
				{
					int index = k % _blockList.Count;
					
					if (_blockList[ index ].list_Stone.Count > 0)
					{
						_blockList[ index ].FireStone();
						
						yield return null;
						
						yield return null;
						
						while (_blockList[ index ].list_Stone.Count > 0)
						{
							yield return null;
						}
					}
				}
				
				break;
			}
		}
		
		yield return null;
	}
	
	public void PangBlock(Block in_block , BlockType in_type , int in_count = 1)
	{
		// Does nothing unless ManagerBlock._endBattleEvent is true.
		if (ManagerBlock._endBattleEvent == false)
		{
			return;
		}
		
		// Only the first animal whose type matches receives the in_count fly items.
		for (int i = 0; i < _blockList.Count; ++i)
		{
			if (_blockList[ i ].init_block == in_type)
			{
				for (int k = 0; k < in_count; ++k)
				{
					UnitFlyItem newItem = Instantiate( _objFlyItem ).GetComponent<UnitFlyItem>();
					
					newItem._type = UnitFlyItemType.eBlock;
					newItem._transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
					newItem._transform.localScale = Vector3.one;
					newItem._transform.position = in_block._transform.position;
					
					newItem._startPos = newItem._transform.localPosition;
					newItem._tEndPos = _blockList[ i ]._transform;
					
					float distMagnitude = ( newItem._tEndPos.localPosition - newItem._startPos).magnitude;
					// Closer targets fly faster, within 1 to 1.5. Example: a distance of 350 gives
					// 2, clamped to 1.5; a distance of 1000 gives 0.7, raised to 1.
					newItem._speed = Mathf.Clamp(700f / distMagnitude , 1f , 1.5f);
					
					if (in_type == BlockType.blockRabbit)
					{
						newItem._sprite.spriteName = FLY_RABBIT_ITEM_SPRITE_NAME;
					}
					else if (in_type == BlockType.blockBear)
					{
						newItem._sprite.spriteName = FLY_BEAR_ITEM_SPRITE_NAME;
					}
					else if (in_type == BlockType.blockKangaroo)
					{
						newItem._sprite.spriteName = FLY_GIRAFFE_ITEM_SPRITE_NAME;
					}
					else if (in_type == BlockType.blockTiger)
					{
						newItem._sprite.spriteName = FLY_TIGER_ITEM_SPRITE_NAME;
					}
					else if (in_type == BlockType.blockWolf)
					{
						newItem._sprite.spriteName = FLY_WOLF_ITEM_SPRITE_NAME;
					}
					else if (in_type == BlockType.blockWildpig)
					{
						newItem._sprite.spriteName = FLY_WILDPIG_ITEM_SPRITE_NAME;
					}
					
					newItem._sprite.MakePixelPerfect();
					
					newItem._functionName = "AddStone";
					
					// Only the first block flagged _firstPang in a round makes this type the new
					// head.
					if (_firstPangCheck == false)
					{
						if (in_block._firstPang == true)
						{
							_firstPangCheck = true;
							ChangeAnimal( in_type );
						}
					}
				}
				
				break;
			}
		}
	}
	
	void CommandDelegate_GetTime(int in_result , string in_data , int in_caching)
	{
		// Only result 1 parses the response and releases the waiting coroutine.
		if (in_result == 1)
		{
			Protocol_GetTime tempData = JsonReader.Deserialize<Protocol_GetTime>( in_data );
			Global.ResetTime( tempData.ts );
			
			_completeData = true;
		}
	}
	
	void CommandDelegate_AnimalDBData(int in_result , string in_data , int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_AnimalCdn tempData = JsonReader.Deserialize<Protocol_AnimalCdn>( in_data );
			_animalDBData = tempData;
			
			_completeData = true;
		}
	}
	
	void CommandDelegate_EnemyDBData(int in_result , string in_data , int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_EnemyCdn tempData = JsonReader.Deserialize<Protocol_EnemyCdn>( in_data );
			_enemyDBData = tempData;
			
			_completeData = true;
		}
	}

	void CommandDelegate_StageDBData(int in_result , string in_data , int in_caching)
	{
		if (in_result == 1)
		{
			Protocol_BattleCdn tempData = JsonReader.Deserialize<Protocol_BattleCdn>( in_data );
			
			// The first pass adds at most one empty BattleCdn per record while the list is shorter
			// than that record's tower. The second pass files each record under tower - 1; for
			// example, 1003 goes to index 0.
			_stageBattleList.Clear();
			
			for (int i = 0; i < tempData.data.Count; ++i)
			{
				int stage = tempData.data[ i ].stage;
				int tower = stage / 1000; //0:battlerank, 1:stage
				int stageNum = stage - tower * 1000;
				
				if (_stageBattleList.Count < tower)
				{
					BattleCdn newData = new BattleCdn();
					newData.data = new List<Protocol_BattleCdn_>();
					_stageBattleList.Add(  newData );
				}
			}
			
			for (int i = 0; i < tempData.data.Count; ++i)
			{
				int stage = tempData.data[ i ].stage;
				int tower = stage / 1000; //0:battlerank, 1:stage
				int stageNum = stage - tower * 1000;
				
				_stageBattleList[ tower - 1].data.Add(tempData.data[ i ]);
			}
			
			_completeData = true;
		}
	}

	/// <summary>
	/// Drives the blink phase in Update.
	/// </summary>
	float timerThenderboltEffect = 0f;
	
	void BtnThunderbolt()
	{
		// The skill needs a full gauge, the input state, an unfinished stage, living enemies and
		// no open continue or item window.
		if (_thunderboltPower >= _thunderboltPowerMax
			&& ManagerBlock._endBattleEvent == true
			&& ManagerBlock.instanse.subState == SubState.eInput
			&& ManagerGame.instanse.isStageClear == false
			&& _enemyList.Count > 0
			&& ManagerBlock._endBattleEvent == true
			&& WindowContinue.instance == null
			&& ManagerUseItem.instance == null)
		{
			//애니멀 모두 사망인경우 체크
			bool noneAnimal = true;
			for (int i = 0; i < _blockList.Count; ++i)
			{
				if (_blockList[ i ]._life > 0)
				{
					noneAnimal = false;
					break;
				}
			}
			
			// No skill use if every animal is dead.
			if (noneAnimal == true)
			{
				return;
			}
			
			
			// Clears matches and fades the board, then blocks battle events until the dragon
			// sequence finishes elsewhere.
			ManagerBlock.instanse.ClearMatchList();
			ManagerBlock.instanse.FadeOut();
			
			ManagerBlock._endBattleEvent = false;
			
			Global.AudioPlay( Global.GetAudioBattle( (int)BattleAudio.audioUseSkill ) , AudioPriority.eSystem );
			
			_thunderboltPower = 0;
			ManagerGameUI.instanse._iconThunderbolt.spriteName = BATTLE_SKILL_BUTTON_SPRITE_NAME01;
			ManagerGameUI.instanse._iconThunderbolt.cachedTransform.localScale = Vector3.one;
			
			ManagerGameUI.instanse._iconThunderboltDragon.enabled = false;
			
			RefleshUI_Thunderbolt();
			
			Instantiate(_objDragon);
		}
	}
	
	public void CallThunderbolt_ByEffect()
	{
		int thunderPower = 10;
		
		// The damage comes from the dragon level and replaces the initial 10; every enemy takes
		// the same amount.
		thunderPower = Global.GetDragonPower(Global.GetDragonLevel());
		
		for (int i = 0; i < _enemyList.Count; ++i)
		{
			UILabel comboText = NGUITools.AddChild(ManagerGameUI.instanse._centerUIroot,ManagerGameUI.instanse._objBlockScore.gameObject).GetComponent<UILabel>();
			comboText.transform.position = _enemyList[i]._transform.position;
			comboText.text = "-" + thunderPower;
			
			_enemyList[ i ].ActionDamage(thunderPower);
		}
		
		// Effects spawn in a second pass, scaled 1.5 and placed 20 below each enemy.
		for (int i = 0; i < _enemyList.Count; ++i)
		{
			GameObject effObj = Instantiate(instance._objThunderboltEffect);
			effObj.transform.parent = ManagerGameUI.instanse._centerUIroot.transform.parent;
			effObj.transform.localScale = Vector3.one * 1.5f;
			effObj.transform.localPosition = _enemyList[ i ]._transform.localPosition + Vector3.down * 20f;
		}
	}
	
	public void CallThunderbolt()
	{
		ManagerBlock.instanse.CallCoEventBattleSub();
	}
	
	/// <summary>
	/// Heals each living unit by 20% of GetLife(0), capped at that value. Example: a max of 250
	/// adds 50.
	/// </summary>
	void GetHp1()
	{
		Global.AudioPlay( Global.GetAudioBattle( (int)BattleAudio.audioGetHp ) , AudioPriority.eSystem );
		
		for (int i = 0; i < _blockList.Count; ++i)
		{
			if (_blockList[ i ]._life > 0)
			{
				_blockList[ i ]._life += Mathf.RoundToInt( _blockList[ i ]._data.GetLife( 0 ) * 0.2f );
				
				if (_blockList[ i ]._life > _blockList[ i ]._data.GetLife( 0 ))
				{
					_blockList[ i ]._life = _blockList[ i ]._data.GetLife( 0 );
				}
				
				_blockList[ i ].RefleshLife( _blockList[ i ]._life );
				
				GameObject hpObj = Instantiate(_objAnimalHealEffect);
				hpObj.transform.position = _blockList[ i ]._transform.position + Vector3.up * 0.1f;
			}
		}
	}
	
	void GetHp2()
	{
		Global.AudioPlay( Global.GetAudioBattle( (int)BattleAudio.audioGetHp ) , AudioPriority.eSystem );
		
		for (int i = 0; i < _blockList.Count; ++i)
		{
			if (_blockList[ i ]._life > 0)
			{
				// 30% instead of 20%. Example: a max of 250 adds 75.
				_blockList[ i ]._life += Mathf.RoundToInt( _blockList[ i ]._data.GetLife( 0 ) * 0.3f );
				
				if (_blockList[ i ]._life > _blockList[ i ]._data.GetLife( 0 ) )
				{
					_blockList[ i ]._life = _blockList[ i ]._data.GetLife( 0 );
				}
				
				_blockList[ i ].RefleshLife( _blockList[ i ]._life );
				
				GameObject hpObj = Instantiate(_objAnimalHealEffect);
				hpObj.transform.position = _blockList[ i ]._transform.position + Vector3.up * 0.1f;
			}
		}
	}
	
	void GetThunderbolt()
	{
		// The pickup sound plays even when the gauge is already full.
		Global.AudioPlay( Global.GetAudioBattle( (int)BattleAudio.audioGetSkillItem ) , AudioPriority.eSystem );
		
		if (_thunderboltPower >= _thunderboltPowerMax)
		{
			return;
		}
		
		_thunderboltPower++;
		_thunderboltPower = Mathf.Clamp(_thunderboltPower,0 , _thunderboltPowerMax);
		
		RefleshUI_Thunderbolt();
		
		// Restarts the icon's scale tween to mark the gain.
		TweenScale tweenScale = ManagerGameUI.instanse._iconThunderbolt.gameObject.GetComponent<TweenScale>();
		tweenScale.enabled = true;
		tweenScale.ResetToBeginning();
	}
	
	void Update()
	{
		if (ManagerBlock.instanse.subState == SubState.eInput)
		{
			if ( _thunderboltPower >= _thunderboltPowerMax )
			{
				// The phase advances 4 per second, and its integer parity swaps the sprite every
				// 0.25 s while the scale pulses within about 5%.
				timerThenderboltEffect += Global._deltaTime * 4f;
				
				if ( ( (int)timerThenderboltEffect % 2) == 1)
				{
					ManagerGameUI.instanse._iconThunderbolt.spriteName = BATTLE_SKILL_BUTTON_SPRITE_NAME01;
				}
				else
				{
					ManagerGameUI.instanse._iconThunderbolt.spriteName = BATTLE_SKILL_BUTTON_SPRITE_NAME02;
				}
			
				ManagerGameUI.instanse._iconThunderbolt.cachedTransform.localScale = Vector3.one * (1f + Mathf.Sin(Time.time * 30f) * 0.05f );
			}
		}
		else
		{
			// Outside the input state, the icon returns to its plain sprite and scale.
			ManagerGameUI.instanse._iconThunderbolt.spriteName = BATTLE_SKILL_BUTTON_SPRITE_NAME01;
			ManagerGameUI.instanse._iconThunderbolt.cachedTransform.localScale = Vector3.one;
		}
		
		// The dragon icon squashes and stretches by up to 12% while full, in any sub-state.
		if (_thunderboltPower >= _thunderboltPowerMax)
		{
			float ratio = Mathf.Abs(Mathf.Sin(Time.time * 5f)) * 0.12f;
			
			ManagerGameUI.instanse._iconThunderboltDragon.cachedTransform.localScale = new Vector3(1f + ratio , 1f - ratio , 1f);
			
			ManagerGameUI.instanse._iconThunderboltDragon.enabled = true;
		}
		else
		{
			ManagerGameUI.instanse._iconThunderboltDragon.enabled = false;
		}
	}
	
	public void ChangeAnimal(BlockType in_first)
	{
		_firstAnimal = in_first;
		
		// Started by name, so StopCoroutine("CoChangeAnimal") can stop it.
		StartCoroutine( "CoChangeAnimal" );
	}
	
	IEnumerator CoChangeAnimal()
	{
		// The direction is set only among rabbit, bear and kangaroo; any other pair, or an
		// unchanged head, gives 0, and the units stay put. Example: bear to rabbit gives +1.
		int change = 0;
		
		if (_firstAnimal == BlockType.blockRabbit)
		{
			if (_firstAnimalOld == BlockType.blockBear)
			{
				change = 1;
			}
			else if (_firstAnimalOld == BlockType.blockKangaroo)
			{
				change = -1;
			}
		}
		else if (_firstAnimal == BlockType.blockBear)
		{
			if (_firstAnimalOld == BlockType.blockRabbit)
			{
				change = -1;
			}
			else if (_firstAnimalOld == BlockType.blockKangaroo)
			{
				change = 1;
			}
		}
		else if (_firstAnimal == BlockType.blockKangaroo)
		{
			if (_firstAnimalOld == BlockType.blockRabbit)
			{
				change = 1;
			}
			else if (_firstAnimalOld == BlockType.blockBear)
			{
				change = -1;
			}
		}
		
		List< Vector3 > posList = new List< Vector3 >();
		List< Vector3 > posListTarget = new List< Vector3 >();
		
		for ( int i = 0; i < _blockList.Count; ++i)
		{
			posList.Add( _blockList[ i ]._transform.localPosition );
		}
		
		for ( int i = 0; i < _blockList.Count; ++i)
		{
			// Example: 3 units, rotation index 3000, change +1: unit 0 moves to point 1, unit 1 to
			// point 2 and unit 2 to point 0.
			int realIndex = (_enemyRotationIndex + change + i) % _blockList.Count;
			
			posListTarget.Add( _enemyPos[ realIndex ] );
		}
		
		// The move sound plays only when the first unit's target differs from its current place.
		if (posList[ 0 ] != posListTarget[ 0 ])
		{
			Global.AudioPlay( Global.GetAudioBattle( (int)BattleAudio.audioAnimalChangePosition1 ) , AudioPriority.eSystem );
		}
		
		float timer = 0f;
		
		while (true)
		{
			// The timer runs 2.5 per second, so the move lasts 0.4 s, clamped at 1.
			timer += Global._deltaTime * 2.5f;
			
			if (timer > 1f)
			{
				timer = 1f;
			}
			
			float ratio = Mathf.Sin( timer * Global.PI90 ); 
			
			for ( int i = 0; i < _blockList.Count; ++i)
			{
				// The cross product with forward is perpendicular to the move. The sin(timer * PI)
				// term bows each path by up to 20 at mid-move, with the side set by the direction,
				// so units arc past each other.
				Vector3 cross = Vector3.Cross( (posList[ i ] - posListTarget[ i ] ).normalized , Vector3.forward );
				
				if (change > 0)
				{
					_blockList[ i ]._transform.localPosition = Vector3.Lerp(posList[ i ] , posListTarget[ i ] , ratio) + cross * Mathf.Sin(timer * Mathf.PI) * -20f;
				}
				else
				{
					_blockList[ i ]._transform.localPosition = Vector3.Lerp(posList[ i ] , posListTarget[ i ] , ratio) + cross * Mathf.Sin(timer * Mathf.PI) * 20f;
				}
			}
			
			if (timer >= 1f)
			{
				break;
			}
			
			yield return null;
		}
		
		for ( int i = 0; i < _blockList.Count; ++i)
		{
			// Each unit refreshes its queue only after arriving.
			_blockList[ i ].RefleshQueue();
		}
		
		// Applied after the move so the next rotation starts from the new layout.
		_enemyRotationIndex += change;
		
		_firstAnimalOld = _firstAnimal;
		
		yield return null;
	}
	
	public void EnemyFreeze(int freezeLevel)
	{
		for ( int i = 0; i < _enemyList.Count; ++i )
		{
			// Only living enemies get the freeze effect.
			if (_enemyList[ i ]._life > 0)
			{
				_enemyList[ i ].CreateSkillEffectFreeze(freezeLevel);
			}
		}
	}
	
	public void SetUseItemBattle(TypeGameItem inType)
	{
		for ( int i = 0; i < _blockList.Count; ++i )
		{
			_blockList[ i ].SetUseGameItem(inType);
		}
	}
}
