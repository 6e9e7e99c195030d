/*
 * Shows the player's current animal and its growing plant as Spine animations, with a countdown
 * label and a tap handler for each. The display is driven by the remaining grow time (derived from
 * the profile's grow timestamp) and the animal record whose ano matches the profile slot. GetState
 * turns that remaining time into a PlantState. Update polls it every frame and calls Reflesh only
 * when the state changes. Taps send growStart.php or growEnd.php, and the server callbacks rewrite
 * the grow timestamp and state. A static list of live instances lets ChangeAll rebuild every view
 * after the slot changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalState : MonoBehaviour
{
	public const int Run = (int)AnimalSpineState.eGrow;
	/// <summary>
	/// Current stage; Update compares each new GetState result against it, so Reflesh runs only on
	/// a transition.
	/// </summary>
	public PlantState _state = PlantState.eGrowFail;
	
	private SkeletonAnimation _animal;
	public GameObject _plant;
	public Transform _transformAnimal;
	public SkeletonAnimation _plantModel;
	
	public UISprite _icon;
	public UILabel _time;
	public GrowItem _objItem;
	
	/// <summary>
	/// The stage from the previous Reflesh, used to detect a restart from fail or complete into
	/// eGrow1.
	/// </summary>
	private PlantState _beforeState;
	
	/// <summary>
	/// Base render queue; the animal uses this value and the plant uses it plus 2.
	/// </summary>
	public int _renderQuere = 4000;

	/// <summary>
	/// Animal record for the profile slot; null means no animal, and every method that branches on
	/// it treats that as the empty view.
	/// </summary>
	Protocol_AnimalCdn_ _data = null;
	Vector3 basePlantPos;

	int addItem_index;
	float clickTime;

	/// <summary>
	/// Registry filled in Awake and emptied in OnDestroy, so ChangeAll only touches live instances.
	/// </summary>
	public static List<AnimalState> _sList = new List<AnimalState>();
	public static void ChangeAll()
	{
		foreach(AnimalState a in _sList)
		{
			a.ChangeState();
		}
	}

	void Awake()
	{
		_sList.Add(this);
	}

	IEnumerator Start()
	{
		int index = 0;

		// If no record matches the slot, index stays 0, so the first record is used whenever the
		// slot is above 0.
		for(int i = 0;i < ManagerCdn.instanse._animals.data.Count;i++)
		{
			if(ManagerCdn.instanse._animals.data[i].ano == ManagerData.Instance._myProfile._slot)
			{
				index = i;
				break;
			}
		}

		NGUITools.SetChildLayer(transform, gameObject.layer);

		if(ManagerData.Instance._myProfile._slot > 0)
		{
			_data = ManagerCdn.instanse._animals.data[index];
		}

		// Kept so Reflesh can restore the plant after the no-data view has moved it up.
		basePlantPos = _plant.transform.localPosition;

		_leftTime = Global.LeftTime(ManagerData.Instance._myProfile._growTs);

		_state = GetState(_leftTime);

		Reflesh();

		float timer = 0.3f;
		
		// The loop has no yield inside, so it ends within this Start call; every pass leaves both
		// skeletons fully opaque.
		while(true)
		{
			timer += Global._deltaTime * 5f;

			if(timer >= 1f)
			{
				if(_animal != null)
				{
					_animal.skeleton.a = 1f;
				}

				if(_plantModel != null)
				{
					_plantModel.skeleton.a = 1f;
				}

				break;
			}

			if(_animal != null)
			{
				_animal.skeleton.a = 1f;
			}

			if(_plantModel != null)
			{
				_plantModel.skeleton.a = 1f;
			}
		}

		yield return null;
	}

	void OnDestroy()
	{
		_sList.Remove(this);
	}

	/// <summary>
	/// Splits the seed time into thirds using integer division. With a seed time of 900 the third
	/// is 300: 700 left gives eGrow1, 500 gives eGrow2, 200 gives eGrow3, -100 gives eGrowComplete,
	/// and -400 gives eGrowFail. In other words, the plant counts as complete only for one third of
	/// the seed time past zero.
	/// </summary>
	PlantState GetState(int in_leftTime)
	{
		PlantState state = PlantState.eNone;

		if(_data == null)
		{
			return PlantState.eGrowFail;
		}

		if(in_leftTime < 0 && -in_leftTime < _data.GetSeedTime() / 3)
		{
			state = PlantState.eGrowComplete;
		}
		else if(in_leftTime < 0)
		{
			state = PlantState.eGrowFail;
		}
		else if(in_leftTime < _data.GetSeedTime() / 3)
		{
			state = PlantState.eGrow3;
		}
		else if(in_leftTime < _data.GetSeedTime() / 3 * 2)
		{
			state = PlantState.eGrow2;
		}
		else
		{
			state = PlantState.eGrow1;
		}

		return state;
	}

	public void ChangeState()
	{
		// The record is looked up again by ano, because the slot may have changed since Start.
		_data = null;

		if(ManagerData.Instance._myProfile._slot > 0)
		{
			for(int i = 0;i < ManagerCdn.instanse._animals.data.Count;i++)
			{
				if(ManagerCdn.instanse._animals.data[i].ano == ManagerData.Instance._myProfile._slot)
				{
					_data = ManagerCdn.instanse._animals.data[i];
					break;
				}
			}
		}

		_leftTime = Global.LeftTime(ManagerData.Instance._myProfile._growTs);

		_state = GetState(_leftTime);

		// The old animal is destroyed and cleared so that Reflesh instantiates the prefab for the
		// new slot.
		if(_animal != null)
		{
			Destroy(_animal.gameObject);
		}

		_animal = null;

		Reflesh();
	}

	void Reflesh()
	{
		if(_data == null)
		{
			_plantModel.state.SetAnimation(0, "line_05", true);
			_plant.transform.localPosition = Vector3.up * 10f;
			_icon.cachedGameObject.SetActive(false);
			_time.cachedGameObject.SetActive(false);

			return;
		}

		_plant.transform.localPosition = basePlantPos;

		if(_animal == null && ManagerData.Instance._myProfile._slot > 0)
		{
			// The slot is zero-padded to three digits; slot 7 gives "Spine/Animal/007/animalData".
			string name = "Spine/Animal/" + string.Format("{0:D3}", ManagerData.Instance._myProfile._slot) + "/animalData";
			GameObject prefab = Resources.Load(name) as GameObject;
			_animal = (Instantiate(prefab) as GameObject).GetComponent<SkeletonAnimation>();
			_animal.gameObject.layer = gameObject.layer;
			_animal.transform.parent = _transformAnimal.GetChild(0);
			_animal.transform.localPosition = new Vector3(20, 45, 0);
			
			if(_data.he > 100)
			{
				// Values of he above 100 shrink the animal; he = 120 gives a scale of 1 - 0.2 =
				// 0.8.
				_animal.transform.localScale = Vector3.one * (1.0f - ((_data.he - 100) / 100.0f));
			}
			else
			{
				_animal.transform.localScale = Vector3.one;
			}
		}

		_animal.renderQueue = _renderQuere;

		if(_state == PlantState.eGrow1 || _state == PlantState.eGrow2 || _state == PlantState.eGrow3)
		{
			// Animal clips are "01" while growing, "02" when complete and "03" when failed.
			_animal.state.SetAnimation(0, string.Format("{0:D2}", 1), true);
		}
		else if(_state ==  PlantState.eGrowComplete)
		{
			_animal.state.SetAnimation(0, string.Format("{0:D2}", 2), true);
		}
		else if(_state ==  PlantState.eGrowFail)
		{
			_animal.state.SetAnimation(0, string.Format("{0:D2}", 3), true);
		}

		string anim = "Rainbow_";
		
		if(_data.sType == (int)PlantType.Apple)
		{
			anim = "apple_";
		}
		else if(_data.sType == (int)PlantType.Line)
		{
			anim = "line_";
		}
		else if(_data.sType == (int)PlantType.Bomb)
		{
			anim = "bomb_";
		}
		else if(_data.sType == (int)PlantType.Rainbow)
		{
			anim = "Rainbow_";
		}
		else if(_data.sType == (int)PlantType.Clover)
		{
			anim = "Clover_";
		}
		
		// When a new grow starts after fail or complete, clip "06" plays once and the looping
		// stage clip is queued after it.
		if(_state == PlantState.eGrow1 && (_beforeState == PlantState.eGrowFail || _beforeState == PlantState.eGrowComplete))
		{
			_plantModel.state.SetAnimation(0, anim + string.Format("{0:D2}", 6), false);
			_plantModel.state.AddAnimation(0, anim + string.Format("{0:D2}", (int)_state), true, 0.0f);
		}
		else
		{
			_plantModel.state.SetAnimation(0, anim + string.Format("{0:D2}", (int)_state), true);
		}
		
		if(_state == PlantState.eGrow1 || _state == PlantState.eGrow2 || _state == PlantState.eGrow3)
		{
			// Visibility is toggled only when it differs, and Update reads it to decide whether to
			// write the countdown.
			if(_time.cachedGameObject.activeSelf == false)
			{
				_icon.cachedGameObject.SetActive(true);
				_time.cachedGameObject.SetActive(true);
			}
		}
		else
		{
			if(_time.cachedGameObject.activeSelf == true)
			{
				_icon.cachedGameObject.SetActive(false);
				_time.cachedGameObject.SetActive(false);
			}
		}
		
		// Must run last so the next call sees this call's stage.
		_beforeState = _state;
	}
	
	public void CompleteItem()
	{
		if(_state == PlantState.eGrowComplete)
		{
			string anim = "Rainbow_";
			
			if(_data.sType == (int)PlantType.Apple)
			{
				anim = "apple_";
			}
			else if(_data.sType == (int)PlantType.Line)
			{
				anim = "line_";
			}
			else if(_data.sType == (int)PlantType.Bomb)
			{
				anim = "bomb_";
			}
			else if(_data.sType == (int)PlantType.Rainbow)
			{
				anim = "Rainbow_";
			}
			else if(_data.sType == (int)PlantType.Clover)
			{
				anim = "Clover_";
			}

			// The harvest clip "07" plays once, then clip "04" loops.
			_plantModel.state.SetAnimation(0, anim + string.Format("{0:D2}", 7), false);
			_plantModel.state.AddAnimation(0, anim + string.Format("{0:D2}", 4), true, 0.0f);

			// Invoke looks the method up by this exact string, so renaming PlayAudiGrowCompleteo
			// breaks the sound.
			Invoke("PlayAudiGrowCompleteo", 0.4f);
		}
	}

	void PlayAudiGrowCompleteo()
	{
		Global.AudioPlay(Global._instanse._audioGrowComplete, AudioPriority.eSystem);
	}
	
	int _leftTime;
	
	void Update()
	{
		// Without a data manager, the last known time is reused.
		if(ManagerData.Instance != null)
		{
			_leftTime = Global.LeftTime(ManagerData.Instance._myProfile._growTs);
		}

		PlantState state = GetState(_leftTime);

		if(state != _state)
		{
			_state = state;

			Reflesh();
		}

		if(_animal != null)
		{
			_animal.renderQueue = _renderQuere;
		}

		if(_plantModel != null)
		{
			// Plus 2 keeps the plant drawn after the animal.
			_plantModel.renderQueue = _renderQuere + 2;
		}

		if(_time.cachedGameObject.activeSelf == true)
		{
			if(Global._online)
			{
				// The displayed time is clamped at zero, so overdue and failed plants would read
				// 00:00:00.
				if(_leftTime < 0)
				{
					_leftTime = 0;
				}

				string text = "";
				
				// For example, 3725 seconds gives "01:02:05"; hours do not wrap, so 100 or more
				// hours show three digits.
				text = string.Format("{0:D2}", _leftTime / 3600);
				text += ":" + string.Format("{0:D2}", (_leftTime / 60) % 60);
				text += ":" + string.Format("{0:D2}", _leftTime % 60);

				_time.text = text;
			}
			else
			{
				_time.text = "-- : --";
			}
		}
	}

	public void ClearMissionChapter1()
	{
		if(ManagerData.Instance._myProfile._slot > 0)
		{
			// Unlike the lookups by ano elsewhere, this indexes the list directly by slot - 1.
			_data = ManagerCdn.instanse._animals.data[ManagerData.Instance._myProfile._slot - 1];
		}

		Reflesh();
	}

	void OnSelectPlant()
	{
		if(!Global.CanClickButton()) return;
		Global.InitClickTime();

		if(!ManagerWorld._endStart)
		{
			return;
		}

		if(WindowReadyRace.instance != null)//追加ミッション中は植物・動物を押さない
		{
			return;
		}

		if(WindowFriendProfile.instance != null)
		{
			return;
		}

		if(StageItem.endStageLoad == false)
		{
			return;
		}

		// With no animal record, the tap opens the item-info window instead of sending a command.
		if(_data == null)
		{
			if(WindowMakeItemInfo._instance == null)
			{
				ManagerMenu.instance.OpenWindow ("WindowMakeItemInfo");
			}

			return;
		}

		if(ManagerMenu.CheckOffineMessage())
		{
			return;
		}
			
		// Complete sends growEnd.php (harvest), failed sends growStart.php (replant), and growing
		// stages only show a wait message.
		if(_state == PlantState.eGrowComplete || _state == PlantState.eGrowCompleteStart)
		{
			string send = "";
			ManagerCommand.instanse.AddCommend("growEnd.php", send, CommandDelegateSuccess, 0.5f);
		}
		else if(_state == PlantState.eGrowFail)
		{
			string send = "";
			ManagerCommand.instanse.AddCommend("growStart.php", send, CommandDelegateFail, 0.5f);
		}
		else if(_state >= PlantState.eGrow1 && _state <= PlantState.eGrow3)
		{
			if(WindowMessage.instance == null)
			{
				WindowMessage script = ManagerMenu.instance.OpenWindow ("WindowMessage").GetComponent<WindowMessage>();
				script._textureName ="Time";
				script._message = Global._instanse.GetString (EString.SelectPlantAnimalMake);
			}
		}
	}

	void OnSelectAnimal()
	{
		if(!Global.CanClickButton()) return;
		Global.InitClickTime();

		if(_animal == null)
		{
			return;
		}

		if(ManagerMenu.CheckOffineMessage())
		{
			return;
		}

		if(User._autoOpenBattleStageWindow)
		{
			return;
		}

		if( WindowBase._liveWindowBingo )
		{
			WindowBase._liveWindowBingo = false;	
		}

		// The ready window is closed while the detail window is open, and _liveWindowReady is set
		// so it can reappear.
		if( WindowReady.instance != null ){
			// 閉じる時にreadyウィンドウの再表示させるフラグを立てる
			WindowReady.instance.Close();
			WindowBase._liveWindowReady = true;
		}

			if(WindowFriendProfile.instance != null)
			{
				return;
			}

		if(WindowAnimalDetailInfo.instance == null)
		{
			WindowAnimalDetailInfo._index = ManagerData.Instance._myProfile._slot;
			ManagerMenu.instance.OpenWindow ("WindowAnimalDetailInfo");
			// This is true only if WindowReady.instance is still set after the Close above.
			if(WindowReady.instance != null)
			{
				WindowAnimalDetailInfo.instance._fromPauseWindow  = true;
			}
		}
	}
	
	/// <summary>
	/// Success callback for growStart.php. On result 1 it restarts the timer locally at now plus
	/// the seed time; because _beforeState still holds eGrowFail, Reflesh plays the "06" intro.
	/// </summary>
	void CommandDelegateFail(int in_result, string in_data, int in_caching)
	{
		
		if(in_result == 1)
		{
			ManagerData.Instance._myProfile._growTs = _data.GetSeedTime() + Global.GetTime();
			_state = PlantState.eGrow1;

			Reflesh();
		}
	}

/// <summary>
/// Called by name through functionYes, which CommandDelegateSuccess sets, so the method name must
/// stay as written. It spawns the item effect 100 units above the plant's grandparent and then
/// redraws.
/// </summary>
void MakeGrowItemEffect(){
		GrowItem item = NGUITools.AddChild(gameObject, _objItem.gameObject).GetComponent<GrowItem>();
		
		item.transform.localPosition = _plantModel.transform.parent.parent.localPosition + Vector3.up * 100f;
		item._data = _data;
		
		NGUITools.SetLayer(item.gameObject, gameObject.layer);
		
		if(ManagerGameReadyItem.instance != null) ManagerGameReadyItem.instance.SetReadyItem();
		
		Reflesh();
	}
	/// <summary>
	/// Success callback for growEnd.php. On result 1 it reads the harvested item counts, the new
	/// grow timestamp and the clover count from the JSON reply.
	/// </summary>
	void CommandDelegateSuccess(int in_result, string in_data, int in_caching)
	{
		
		if(in_result == 1)
		{
			string _receiveData = in_data;	
			Protocol_Grow grow = JsonFx.Json.JsonReader.Deserialize<Protocol_Grow>(_receiveData);
			
			if(WindowGrowItem._instance == null){
				WindowGrowItem script = ManagerMenu.instance.OpenWindow ("WindowGrowItem").GetComponent<WindowGrowItem>();
				script._makeAudioPlay = false;
				script._plantType = (PlantType)_data.sType;
				script.receiveObj = gameObject;
				script.functionYes= "MakeGrowItemEffect";

			}
			// The reply fields f1 to f6 fill ready-item slots 0 to 5 in order.
			Global.SetItemReady(0, grow.f1);
			Global.SetItemReady(1, grow.f2);
			Global.SetItemReady(2, grow.f3);
			Global.SetItemReady(3, grow.f4);
			Global.SetItemReady(4, grow.f5);
			Global.SetItemReady(5, grow.f6);

			ManagerData.Instance._myProfile._growTs = grow.growts;
			Global._clover = grow.clover;

			// The state is set directly without calling Reflesh, so Update sees no change; the
			// redraw comes from MakeGrowItemEffect.
			_state = PlantState.eGrow1;

			if(ManagerGameReadyItem.instance != null) ManagerGameReadyItem.instance.Refresh();

			// Each plant type is logged under its own item name together with the record's count,
			// ano and star data.
			if (_data.sType == (int)PlantType.Apple) {
				ManagerData.Instance.SendGameItemLogGrowthyData(true,"Apple",_data.sCount,1, _data.ano, _data._dataStar);
			}
			
			if (_data.sType == (int)PlantType.Line) {
				ManagerData.Instance.SendGameItemLogGrowthyData(true,"LineBomb",_data.sCount,1, _data.ano, _data._dataStar);
			}
			
			if (_data.sType == (int)PlantType.Bomb) {
				ManagerData.Instance.SendGameItemLogGrowthyData(true,"DoubleBomb",_data.sCount,1, _data.ano, _data._dataStar);
			}
			
			if (_data.sType == (int)PlantType.Rainbow) {
				ManagerData.Instance.SendGameItemLogGrowthyData(true,"RainbowBomb",_data.sCount,1, _data.ano, _data._dataStar);
			}
			
			if (_data.sType == (int)PlantType.Clover) {
				ManagerData.Instance.SendGameItemLogGrowthyData(true,"Clover",_data.sCount,1, _data.ano, _data._dataStar);
			}
		
		}
	}
}
