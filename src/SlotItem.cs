/*
 * Drives one animal slot on the race-ready screen. Start loads the plate texture for the slot
 * index and, from Global.GetSlot, shows the open-slot button for a negative value or the change
 * button otherwise. Reflesh rebuilds the slot: it destroys any animal, then for a non-negative
 * value spawns a Spine animal and a SlotItemInfo panel filled from the matching ManagerCdn record,
 * using placeholder 999 when the value is 0. Opening a slot sends openSlot.php, whose success
 * callback marks the slot empty and calls Reflesh, and the button handlers open other windows and
 * close WindowReadyRace.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotItem : MonoBehaviour 
{
	//=============================================================
	private const string COMMAND_OPEN_SLOT = "openSlot.php";
	//=============================================================
	private const string SLOTOPEN_SPRITE_NAME_JAPAN = "battle_slotopen_jpn";
	private const string SLOTOPEN_SPRITE_NAME_OTHER = "battle_slotopen_eng";
    //=============================================================
    private const string SKILL_ICON_FIRST_NAME = "skill";
	//=============================================================
	private const string PLATE_SPRITE_PATH = "Battle/";
	//=============================================================
	private const string PLATE_SPRITE_FIRST_NAME = "battle_readyplate";
	//=============================================================
	private const string ANIMAL_FILE_NAME = "animalData";
	//=============================================================
	private const string ANIMAL_FILE_LAST_PATH = "/animalData";
	//=============================================================
	private const string ANIMAL_FILE_PATH = "Spine/Animal/";
	//=============================================================
	private const string INFO_FREEZE_SKILL_VALUE_FIRST_NAME = "+ ";
	//=============================================================
	private const string INFO_HEAL_SKILL_VALUE_LAST_NAME = "%";
	//=============================================================
	private const string INFO_BONUS_CRACK_SKILL_VALUE_LAST_NAME = "X";
	//=============================================================
	private const string INFO_ANIMAL_COUNT_DEFAULT_NAME = "x";
	//=============================================================
	private const string INFO_ANIMAL_COUNT_COLOR = "[FED211]";
    //=============================================================
    private const int DEFAULT_ANIMAL_INDEX = 999;


    /// <summary>
    /// Enabled once an animal has been placed by CreateAnimal.
    /// </summary>
    [SerializeField]
    private PokoButton _objPlate;


    /// <summary>
    /// Parent of the spawned animal, so it moves with the plate.
    /// </summary>
    [SerializeField]
    private GameObject _objPlateRoot;
    //=============================================================
    [SerializeField]
    private UITexture _blockSprite;
    //=============================================================
    [SerializeField]
    private UISprite _spriteBtnChange;
    //=============================================================
    [HideInInspector]
    public SkeletonAnimation _animal;
	//=============================================================
	[HideInInspector] 
	public Transform _transform;
	//=============================================================
	[HideInInspector] 
	public int _index;
	//=============================================================	
	[HideInInspector] 
	public int _animalIndex = -1;
	//=============================================================	
	public SlotItemInfo _slotItemInfo;
    //=============================================================	
    [SerializeField]
    private GameObject _objOpenBtn;
    //=============================================================	
    [SerializeField]
    private GameObject _objChangeBtn;
    //=============================================================	
    // 정보창 위치 설정 변수
    //=============================================================	
    private readonly Vector3 HELPER_ANIMAL_UI_POSITION = new Vector3(0, -185, 0);
    //=============================================================
    private readonly Vector3 ANIMAL_DEFAULT_POSITION = new Vector3(-2, 26.5f, 0);
	//=============================================================
	private readonly Vector3 INFO_DEFAULT_ANIMAL_POSITION            = new Vector3(0.0f,-50f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_DEFAULT_ANIMAL_LIFE_POSITION       = new Vector3(-16.61f,-96.28f,0.0f);
	//=============================================================
	private readonly Vector3 HELPBOX_START_POSITION         = new Vector3(0.0f, -208.0f, 0.0f);
	//=============================================================
	private readonly Vector3 INFO_DEFAULT_POSITION                   = new Vector3(0.0f,-50f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_BONUS_CRACK_SKILL_ANIMAL_LIFE_POSITION = new Vector3(-48.56f,-96.28f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_HEAL_SKILL_ANIMAL_LIFE_POSITION        = new Vector3(-48.56f,-96.28f,0.0f);	
	//=============================================================
	private readonly Vector3 INFO_FREEZE_SKILL_ANIMAL_LIFE_POSITION      = new Vector3(-48.56f,-96.28f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_FREEZE_SKILL_ANIMAL_SKILLVALUE_POSITION      = new Vector3(23.55f,-1.81f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_LIFE_DEFAULT_POSITION              = new Vector3(-16.61f,-96.28f,0.0f);
	//=============================================================
	private readonly Vector3 INFO_CHANGE_BUTTON_DEFAULT_POSITION     = new Vector3(-41.45f,-186f,0.0f);
	//=============================================================
	private     Protocol_AnimalCdn_                                                         _data;
	//=============================================================
	private float clickTime;
	//=============================================================
	public static int selectSlotNum = -1;  
	//=============================================================
	private static bool showHelpBox = false;        

	//-------------------------------------------------------------
	private void Awake()
	{
		// Cached because CreateAnimal parents the help box to _transform.
		_transform = transform;
	}

	//-------------------------------------------------------------
	private void CloseSlotUI()
	{
        _objOpenBtn.gameObject.SetActive(true);
		_objChangeBtn.gameObject.SetActive(false);

        // Japan gets its own open-button sprite and every other language shares one;
        // MakePixelPerfect then resizes the sprite to the new image.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
            
            this._spriteBtnChange.spriteName = SLOTOPEN_SPRITE_NAME_JAPAN;
        }
        else
        {
            this._spriteBtnChange.spriteName = SLOTOPEN_SPRITE_NAME_OTHER;
        }
        this._spriteBtnChange.MakePixelPerfect();
        
    }

	//-------------------------------------------------------------
	private void OpenSlotUI()
	{
        _objOpenBtn.gameObject.SetActive(false);
        _objChangeBtn.gameObject.SetActive(true);
	}

	//-------------------------------------------------------------
	void Start () 
	{
		// The texture name ends in the slot index, e.g. slot 2 loads Battle/battle_readyplate2.
		this._blockSprite.mainTexture = Resources.Load(PLATE_SPRITE_PATH + PLATE_SPRITE_FIRST_NAME + (_index).ToString()) as Texture;
		
		// A negative slot value means the slot is still locked.
		int _ano = Global.GetSlot(_index);
		if(_ano < 0)
		{
			CloseSlotUI();
		}
		else
		{
			OpenSlotUI();
		}
	}
	
	//-------------------------------------------------------------
	void OnDestroy () 
	{
		// showHelpBox is static, so destroying any slot lets the help box appear again the next
		// time slot 1 shows the placeholder.
		showHelpBox = false;
	}
	
	//-------------------------------------------------------------
	public void Reflesh()
	{
		// Removing first keeps at most one spawned animal per slot when Reflesh runs repeatedly.
		RemoveAnimal();
		
		int _ano = Global.GetSlot(_index);
		
		if(_ano >= 0)
		{
			OpenSlotUI();
        
			// A value of 0 marks an open slot with no animal chosen, which shows placeholder
			// animal 999.
			if (_ano == 0)
				CreateAnimal(DEFAULT_ANIMAL_INDEX);
			else
				CreateAnimal(_ano);
		}
	}
	
	/// <summary>
	/// Creates the animal.
	/// </summary>
	/// <param name="in_index">In_index.</param>
	private void CreateAnimal(int in_index)
	{
		// The index is zero-padded to three digits, e.g. 7 gives Spine/Animal/007/animalData and
		// the placeholder gives Spine/Animal/999/animalData.
		string _path = ANIMAL_FILE_PATH + string.Format("{0:D3}", in_index) + ANIMAL_FILE_LAST_PATH;
        
		_animalIndex = in_index;
		
		GameObject _prefab = Resources.Load(_path) as GameObject;	    
		this._animal = (Instantiate (_prefab) as GameObject).GetComponent<SkeletonAnimation>();
		
		// Copying the slot's layer makes cameras that cull by layer treat the animal like the rest
		// of the slot.
		this._animal.gameObject.layer = this.gameObject.layer;
		this._animal.transform.parent = this._objPlateRoot.transform;
		this._animal.transform.localPosition = ANIMAL_DEFAULT_POSITION;
        this._animal.transform.localScale = Vector3.one * 0.8f;
        // Loops the animation named 04; SlotItemInfo switches it to 02 when the animal can be
        // upgraded.
        this._animal.state.SetAnimation(0, string.Format("{0:D2}", 4), true);
        
        if(_animalIndex != in_index)
            StartCoroutine(CoAnimalMakeEffect());
        
        this._objPlate.enabled = true;

        // A fresh info panel is cloned from the _slotItemInfo template as a child of this slot on
        // every call.
        SlotItemInfo _itemInfo = NGUITools.AddChild(this.gameObject, this._slotItemInfo.gameObject).GetComponent<SlotItemInfo>();

		// Linear search for the CDN record whose ano matches; with no match _data keeps whatever
		// it held before.
		for(int i = 0; i < ManagerCdn.instanse._animals.data.Count; ++i)
		{
			if(ManagerCdn.instanse._animals.data[i].ano == _animalIndex)
			{
				_data = ManagerCdn.instanse._animals.data[i];
				break;
			}	
		}
	
    
		// Handing over data lets SlotItemInfo.Start skip its own lookup.
		_itemInfo.data = this._data;
        // 정보창 Default

        if (in_index == DEFAULT_ANIMAL_INDEX)
		{
            // The placeholder gets stats but no skill block.
            _itemInfo.transform.localPosition = INFO_DEFAULT_ANIMAL_POSITION;
			_itemInfo._textPower.text = this._data.GetPower().ToString();
			_itemInfo._textLife.text = this._data.GetLife(0).ToString();
			_itemInfo._textCrackCount.text = this._data.GetCrackCount().ToString();
			_itemInfo._animalIndex = DEFAULT_ANIMAL_INDEX;
			_itemInfo._objSlotItem = this;
			_itemInfo._objLife.transform.localPosition = INFO_DEFAULT_ANIMAL_LIFE_POSITION;
            // Only slot index 1 shows the animal-change help box, and the static flag limits it to
            // one until a SlotItem is destroyed.
            if (showHelpBox == false && this._index == 1)
			{
				showHelpBox = true;
				HelpBox _box = Instantiate(ManagerMenu.instance._objHelpBox).GetComponent<HelpBox>();
				_box.transform.parent = _transform;
				_box._startPos = HELPBOX_START_POSITION;
                _box._message = Global._instanse.GetString(EString.HelpBox_AnimalChange);
			}
		}
		else
		{
			_itemInfo.transform.localPosition = INFO_DEFAULT_POSITION;
			_itemInfo._textPower.text = this._data.GetPower().ToString();
			_itemInfo._textLife.text = this._data.GetLife(0).ToString();
			_itemInfo._textCrackCount.text = this._data.GetCrackCount().ToString();
			_itemInfo._animalIndex = in_index;
			_itemInfo._objSlotItem = this;

			// 보너스 금이빨 스킬
			if (this._data.GetSkillType() == AnimalSkill.BONUS_CRACK)
			{
				// Each skill branch shows the skill block and names the icon after the skill
				// type's number, e.g. type 2 gives skill02.
				_itemInfo._objSkill.gameObject.SetActive(true);
				_itemInfo._imgSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)this._data.GetSkillType());
				_itemInfo._imgSkillIcon.MakePixelPerfect();
				// The bonus-crack value, taken from the skill type and the animal's star value, is
				// shown with a trailing X, e.g. 2X.
				_itemInfo._textSkillValue.text = this._data.GetSkillValue(this._data.GetSkillType(),this._data._dataStar).ToString() + INFO_BONUS_CRACK_SKILL_VALUE_LAST_NAME;
				_itemInfo._objLife.transform.localPosition = INFO_BONUS_CRACK_SKILL_ANIMAL_LIFE_POSITION;
			}
			// 동물 회복 스킬
			else if (this._data.GetSkillType() == AnimalSkill.HEAL)
			{
				_itemInfo._objSkill.gameObject.SetActive(true);
				_itemInfo._imgSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)this._data.GetSkillType());
				_itemInfo._imgSkillIcon.MakePixelPerfect();
				// The heal value gets a trailing percent sign.
				_itemInfo._textSkillValue.text = this._data.GetSkillValue(this._data.GetSkillType(),this._data._dataStar).ToString() + INFO_HEAL_SKILL_VALUE_LAST_NAME;
				_itemInfo._objLife.transform.localPosition = INFO_HEAL_SKILL_ANIMAL_LIFE_POSITION;
			}
			// 적 빙결 스킬
			else if (this._data.GetSkillType() == AnimalSkill.FREEZE_ENEMY)
			{
				_itemInfo._objSkill.gameObject.SetActive(true);
				_itemInfo._imgSkillIcon.spriteName = SKILL_ICON_FIRST_NAME + string.Format("{0:D2}", (int)this._data.GetSkillType());
				_itemInfo._imgSkillIcon.MakePixelPerfect();
				// The freeze value is prefixed with a plus sign, and its label moves to a fixed
				// spot.
				_itemInfo._textSkillValue.text = INFO_FREEZE_SKILL_VALUE_FIRST_NAME + this._data.GetSkillValue(this._data.GetSkillType(),this._data._dataStar).ToString();
				_itemInfo._textSkillValue.transform.localPosition = INFO_FREEZE_SKILL_ANIMAL_SKILLVALUE_POSITION;
				_itemInfo._objLife.transform.localPosition = INFO_FREEZE_SKILL_ANIMAL_LIFE_POSITION;
			}
			// 동물들 체력
			else
			{
				// Without one of these three skills the life block keeps its default spot.
				_itemInfo._objLife.transform.localPosition = INFO_LIFE_DEFAULT_POSITION;
			}
			
			int _upgradeCount = this._data._dataUpgrade;
			// The count label is written only when _dataUpgrade is at least 1. The [FED211] prefix
			// is an NGUI colour tag, so 3 shows as x3 in that colour.
			if(_upgradeCount >= 1)
			{
				_itemInfo._textAnimalCount.text = INFO_ANIMAL_COUNT_COLOR + INFO_ANIMAL_COUNT_DEFAULT_NAME + this._data._dataUpgrade.ToString();
			}
			
			// 슬롯 변경 버튼
			_objChangeBtn.transform.localPosition = INFO_CHANGE_BUTTON_DEFAULT_POSITION;
		}
	}	
	
	//-------------------------------------------------------------
	//생성시 이펙트
	//-------------------------------------------------------------
	IEnumerator CoAnimalMakeEffect()
	{
	    // Pop-in effect: timer rises at twice real time, so it ends after about half a second,
	    // scaling the animal by WindowReadyRace's curve each frame.
	    float timer = 0;
		Transform tAnimal = _animal.transform;
        Vector3 sScale = tAnimal.localScale;
		while (true)
		{
            timer  += Time.deltaTime * 2;
            
            if (timer > 1) break;
            
            // RemoveAnimal can destroy the animal mid-effect; the check then skips scaling.
            if (tAnimal != null)
				tAnimal.localScale = sScale * WindowReadyRace.instance._curveScale.Evaluate(timer);

            yield return null;
        }

        // Restores the exact starting scale, whatever the curve's last sampled value was.
        if (tAnimal != null)
			tAnimal.localScale = sScale;
	}
	
	//-------------------------------------------------------------
	//슬롯 열기
	//-------------------------------------------------------------
	private void OpenAnimalSlot()
	{
		// The command takes a comma followed by the one-based slot number, e.g. slot index 0 sends
		// ,1.
		string _query = ",";
		_query += (_index + 1);
		ManagerCommand.instanse.AddCommend(COMMAND_OPEN_SLOT, _query, CommandDelegate_OpenAnimalSlot, 0.5f);
	}

	//-------------------------------------------------------------
	private void CommandDelegate_OpenAnimalSlot(int in_result, string in_data, int in_caching)
	{
		// Any result other than 1 leaves the slot unchanged.
		if(in_result != 1)
		{
			return;
		}


		// 0 marks the slot open but empty, so Reflesh shows the placeholder animal.
		Global.SetSlot(_index, 0);

		Reflesh();
	}

	//-------------------------------------------------------------
	private void OpenDiamondShop()
	{
        // Opens the gem shop only when it is not already open, then closes the ready window either
        // way.
        if (WindowGemShop.instance == null)
			ManagerMenu.instance.OpenWindow("WindowGemShop", true, false, null);
		
		if (WindowReadyRace.instance != null)
			WindowReadyRace.instance.Close();
	}

	//-------------------------------------------------------------
	private void BtnSelect()
	{
		// Tapping the placeholder animal does nothing.
		if(_data.ano == DEFAULT_ANIMAL_INDEX)
			return;

		// A shared click throttle across buttons; InitClickTime restarts it after an accepted
		// press.
		if(!Global.CanClickButton()) return;
		Global.InitClickTime();

		// 동물을 선택할 때
		if(_animal == null)
		{
			// selectSlotNum is static and records which slot the animal list will fill.
			selectSlotNum = _index;
			
			if(WindowAnimalInfo.instance == null)
			{
				// WindowAnimalInfo is set up through static fields before it opens, and its slot
				// number is one-based.
				WindowAnimalInfo._type			    = AnimalListType.eChangeRaceSlot;
				WindowAnimalInfo._slotIndex			= _index + 1;
				WindowAnimalInfo.changeMode         = true;
				ManagerMenu.instance.OpenWindow("WindowAnimalInfo", false, false, null);
			}
			
			if(WindowReadyRace.instance != null)
			    WindowReadyRace.instance.Close();
		}
		// 동물을 제거할 때
		else
		{
			if(WindowAnimalDetailInfo.instance == null)
			{
				// The flag is set before WindowReadyRace closes.
				WindowBase._liveWindowReadyRace = true;
                if(WindowReadyRace.instance != null)
				WindowReadyRace.instance.Close();
                // The detail window receives the animal number stored for this slot.
                WindowAnimalDetailInfo._index = Global.GetSlot(_index);
				ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false, null);
			}
		}
	}
	
	//-------------------------------------------------------------
	//동물슬롯 바꾸기 버튼 전용
	//-------------------------------------------------------------
	private void BtnChange()
	{
		// The same flow as selecting into an empty slot in BtnSelect, but with no placeholder
		// check and whether or not an animal is shown.
		if(!Global.CanClickButton()) return;
		Global.InitClickTime();
		
		// 동물을 선택할 때
		selectSlotNum = _index;
			
		if(WindowAnimalInfo.instance == null)
		{
			WindowAnimalInfo._type			    = AnimalListType.eChangeRaceSlot;
			WindowAnimalInfo._slotIndex			= _index + 1;
			WindowAnimalInfo.changeMode         = true;
			ManagerMenu.instance.OpenWindow("WindowAnimalInfo", false, false, null);
		}
			
		if(WindowReadyRace.instance != null)
			WindowReadyRace.instance.Close();
	}

	//-------------------------------------------------------------
	public void RemoveAnimal()
	{
		// A no-op when the slot is empty; otherwise _animalIndex returns to -1 so no animal is
		// recorded.
		if(_animal != null)
		{
			Destroy(_animal.gameObject);
            
			_animal = null;
			_animalIndex = -1;			
		}
	}
	
	//-------------------------------------------------------------
	public void SetHelperUI()
	{
		// Called by SlotItemInfo for the placeholder animal to move the change button.
		_objChangeBtn.transform.localPosition = HELPER_ANIMAL_UI_POSITION;
	}
}
