/*
 * Fills in the info panel under a slot's animal: upgrade-material counters, star rating, event
 * badge and upgrade button. Start builds it once from the animal's CDN record, either handed over
 * by SlotItem or looked up by _animalIndex. Index 999 is treated as a helper with no materials,
 * stars or detail view. Layout changes while WindowBattleClear is open. Update animates the
 * upgrade button and fully collected materials, and the two button handlers open the level-up or
 * detail window after passing the screen's guards.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotItemInfo : MonoBehaviour
{
	//-------------------------------------------------------------
	public int _animalIndex = -1;
    //=============================================================
    public UISprite _imgMainBG;
	//=============================================================
	public UISprite _imgStar;
	//=============================================================
	public UISprite _imgBtnUpgrade;	
	//=============================================================
	public GameObject _objBtnUpgrade;
	//=============================================================
	public GameObject _objViewStar;
	//=============================================================
	public UILabel _textMaxLevel;
	//=============================================================
	public UILabel _textHelper;	
    //=============================================================
    public UISprite _line;
    //=============================================================
    [System.NonSerialized]
	public SlotItem _objSlotItem;
	//=============================================================
	[System.NonSerialized]
	public bool _enableUpgradeBtn = false;
	//=============================================================
	[System.NonSerialized]
	public bool _maxUgprade = false;
	//=============================================================
	public List<AnimalUpgradeItem> _listItem = new List<AnimalUpgradeItem>();
	//=============================================================
	public Protocol_AnimalCdn_ data;
	//=============================================================
	public AnimalUpgradeItem _objItem;
    //=============================================================
    public GameObject _root;
    //=============================================================
    public GameObject _rootBtn;
    //=============================================================
    public UILabel _textPower;
    //=============================================================
    public UILabel _textLife;
    //=============================================================
    public UILabel _textAnimalCount;
    //=============================================================
    public UILabel _textCrackCount;
    //=============================================================
    public UnityEngine.GameObject _objSelectBtn;
    //=============================================================
    private bool _helperAnimal = false;
    //=============================================================
    public GameObject _objPower;
    //=============================================================
    public GameObject _objLife;
    //=============================================================
    public GameObject _objCrack;
    //=============================================================
    public GameObject _objSkill;
    //=============================================================
    public UILabel _textSkillValue;
    //=============================================================
    public UISprite _imgSkillIcon;
    //=============================================================
    public UISprite _imgCrack;
    //=============================================================
    private float clickTime;
    //-------------------------------------------------------------
    private void Awake()
	{
		
	}
	
	//-------------------------------------------------------------
	void Start()
	{
		// 999 is the placeholder index SlotItem uses for an empty slot.
		if(_animalIndex == 999)
		{
            _helperAnimal = true;
		}
		
		// SlotItem normally sets data before Start runs; this search covers panels created without
		// it.
		if (data == null)
		{
			for(int i = 0; i < ManagerCdn.instanse._animals.data.Count; ++i)
			{
				if(ManagerCdn.instanse._animals.data[i].ano == _animalIndex)
				{
					data = ManagerCdn.instanse._animals.data[i];
					break;
				}	
			}
		}
	
		int _readyFull = 0;
		int _max = 0;
		
		if (!_helperAnimal)
		{
			// 동물 성장에 필요한 재료
			ProtocolAnimalUpgradeTable _needFruitData = MonoSingleton<ManagerData>.Instance.GetAnimalUpgradeTable(data.vegetableType);
			
			// One counter for each material required by the animal's vegetable type.
			for (int j = 0; j < _needFruitData.vegetData.Count; ++j)
			{
				// 버튼 생성
				AnimalUpgradeItem _btn = null;
				
				// The first counter reuses the template _objItem, and the second is a clone added
				// under _rootBtn.
				if (j == 0)
				{
					_btn = _objItem;
					_btn.gameObject.SetActive(true);
				}
				else if (j == 1)
				{
					_btn = NGUITools.AddChild(_rootBtn, this._objItem.gameObject).GetComponent<AnimalUpgradeItem>();
				}
				
				// Icon names follow the type number, e.g. type 2 uses Vegetable2.
				_btn._imgIcon.spriteName = "Vegetable" + _needFruitData.vegetData[j].vegetType;
				_btn._imgIcon.MakePixelPerfect();
				
				// 데이터 처리
				int _currFruitCount = 0;
				int _needFruitCount = MonoSingleton<ManagerData>.Instance.GetNeedUpgradeVegetableCount(data.ano, _needFruitData.vegetData[j].vegetType);
				
				// The player's stock for types 1 to 4 comes from i1 to i4; any other type counts
				// as 0.
				if(_needFruitData.vegetData[j].vegetType == 1)
				{
					_currFruitCount = MonoSingleton<ManagerData>.Instance._protoUser.i1;
				}
				else if(_needFruitData.vegetData[j].vegetType == 2)
				{	
					_currFruitCount = MonoSingleton<ManagerData>.Instance._protoUser.i2;
				}
				else if(_needFruitData.vegetData[j].vegetType == 3)
				{	
					_currFruitCount = MonoSingleton<ManagerData>.Instance._protoUser.i3;
				}
				else if(_needFruitData.vegetData[j].vegetType == 4)
				{	
					_currFruitCount = MonoSingleton<ManagerData>.Instance._protoUser.i4;
				}
				
				// Example: holding 12 with 10 needed shows 10/10 in the highlight colour with a
				// check mark and counts toward _readyFull, while holding 4 shows 4/10 with no
				// check.
				if(_currFruitCount >= _needFruitCount)
				{
					_currFruitCount = _needFruitCount;
					
					_btn._textCount.text = _currFruitCount.ToString() + "/" + _needFruitCount.ToString();
					
					string _str = _btn._textCount.text;
					_btn._textCount.text = "[FED211]" + _str;
					_btn._imgCheck.gameObject.SetActive(true);
					_btn._full = true;
					_readyFull++;
				}
				else
				{
					_btn._textCount.text = _currFruitCount.ToString() + "/" + _needFruitCount.ToString();
					_btn._imgCheck.gameObject.SetActive(false);
				}
				
				// Types 3 and 4 use slightly smaller icons.
				if(_needFruitData.vegetData[j].vegetType == 3 || _needFruitData.vegetData[j].vegetType == 4)
				{
					_btn._imgIcon.transform.localScale = new Vector3(0.45f,0.45f,0.45f);
				}
				else
				{
					_btn._imgIcon.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				}
				
				// Row Count
				_listItem.Add(_btn);
				_max++;
			}
		
			// 포지션 보정
			for(int i = 0; i < _listItem.Count; ++i)
			{
				// Centres the row with 64-unit spacing, e.g. two items sit at x = -32 and 32.
				// _startPos is kept as the base for the bobbing in Update.
				_listItem[i]._startPos = new Vector3(-64f * (_listItem.Count - 1f) / 2 + i * 64, -5f, 0f);
				_listItem[i]._transform.localPosition = _listItem[i]._startPos;
			}
		}
		
		else
		{
			// Helpers cannot be upgraded or opened in detail, so the material row is hidden and
			// the select collider disabled.
			_objSlotItem.SetHelperUI();
			_objItem.gameObject.SetActive(false);
            
            _objSelectBtn.GetComponent<BoxCollider>().enabled = false;
		}
		
		// 신짱 이벤트 동물일때
		if (this.data.IsShinChanEventAnimal())
		{
			// The badge depends on whether the record is a ShinChan event animal, a Maruko event
			// animal or neither.
			this._imgCrack.spriteName = "animalinfo_limit_jjang";
	        this._imgCrack.MakePixelPerfect();
		}
		
		// 마루코일때
		else if (this.data.IsMarukoEventAnimal())
		{
			this._imgCrack.spriteName = "animalinfo_limit_maruko";
	        this._imgCrack.MakePixelPerfect();
		}
		
		// 일반동물일때
		else
		{
			this._imgCrack.spriteName = "animalinfo_limit";
	        this._imgCrack.MakePixelPerfect();
		}       
             
		// 별 
		if (!_helperAnimal)
		{
			List<UISprite> _listStar = new List<UISprite>();
			
			// _dataStar counts half stars: 5 gives 2 full stars and 1 half star.
			int _numFullStar  = this.data._dataStar/2;
			int _numHalfStar = this.data._dataStar % 2;
            _listStar.Add(this._imgStar);
			this._imgStar.spriteName = "animalstarbig_0";
			
			// cl is the number of star slots; the template is the first slot, and each clone gets
			// a higher depth.
			for (int i = 1; i < this.data.cl; ++i)
			{
				UISprite _starSprite = NGUITools.AddChild(this._objViewStar, this._imgStar.gameObject).GetComponent<UISprite>();
				_starSprite.spriteName = "animalstarbig_0";
				_starSprite.depth += i;
				
				_listStar.Add(_starSprite);
			}
			
			for(int i = 0; i < _listStar.Count; ++i)
			{
				// Stars are centred with 24-unit spacing, e.g. three stars sit at x = -24, 0 and
				// 24.
				_listStar[i].transform.localPosition = new Vector3((-24f * (_listStar.Count - 1f))/2  + i * 24f, 10f, 0f);
			}
			
			// 풀개수
			for (int i = 0; i < _numFullStar; ++i)
			{
	          	_listStar[i].spriteName = "animalstarbig_2";
		        _listStar[i].MakePixelPerfect();
			}

			// 하프개수
           	if( _numHalfStar != 0)
            {
               // The half star goes in the slot right after the last full one.
               _listStar[_numFullStar].spriteName = "animalstarbig_1";
               _listStar[_numFullStar].MakePixelPerfect();
            }
		}
		else
		{
            _objBtnUpgrade.gameObject.SetActive(false);
            _objItem.gameObject.SetActive(false);
            _imgStar.gameObject.SetActive(false);
            _textHelper.gameObject.SetActive(true);
			// Helpers show a HELPER label instead of stars and the upgrade button.
			_textHelper.text = "HELPER";
		}

        // 동물 성장 버튼 보여주기
        if ((_readyFull == _max) && !_helperAnimal)
			_enableUpgradeBtn = true;
		
		// Max level is reached when the half-star count fills every star slot, that is when
		// _dataStar is at least twice cl.
		if (this.data._dataStar >= this.data.cl * 2)
            _maxUgprade = true;
		
		// 레디창에서 들어왔고 재료가 부족하지 않은 경우
		if ((_enableUpgradeBtn == true) && (_maxUgprade == false))
        {
            // With all materials ready and below max level, the slot's animal switches to the
            // looping animation 02.
            if (_objSlotItem != null && _objSlotItem._animal != null)
            {
                _objSlotItem._animal.state.SetAnimation(0, string.Format("{0:D2}", 2), true);
            }
            
            // Button placement depends on whether the battle-clear window is open; with it open
            // the divider line is also hidden.
            if (WindowBattleClear._instance == null)
            {
                _objBtnUpgrade.gameObject.SetActive(true);
                _objBtnUpgrade.GetComponent<BoxCollider>().enabled = true;
                _imgBtnUpgrade.spriteName = "animalupsign1";
                _imgBtnUpgrade.MakePixelPerfect();

                _objBtnUpgrade.transform.localPosition = new Vector3(50.3f, -175.7f, 0f);
            }
            else
            {
                _imgBtnUpgrade.spriteName = "animalupsign1";
                _imgBtnUpgrade.MakePixelPerfect();
                _objBtnUpgrade.gameObject.SetActive(true);
                _objBtnUpgrade.transform.localPosition = new Vector3(7.34f, -130f, 0f);
                _line.gameObject.SetActive(false);
            }
            _imgMainBG.spriteName = "animalinfo_onbase";   
		}
        else
        {
            if (WindowBattleClear._instance != null)
            {
                _objBtnUpgrade.SetActive(false);
                _line.gameObject.SetActive(false);
            }
        }

        // On the battle-clear screen the stat blocks are hidden, the background shrinks to 95 high
        // and the panel cannot be opened in detail.
        if (WindowBattleClear._instance != null)
        {
            _objPower.gameObject.SetActive(false);
            _objLife.gameObject.SetActive(false);
            _objCrack.gameObject.SetActive(false);
            _objSkill.gameObject.SetActive(false);

            _imgMainBG.height = 95;
            _imgMainBG.transform.localPosition = new Vector3(4f, -7.4f, 0f);
            _objSelectBtn.GetComponent<BoxCollider>().enabled = false;

            for (int i = 0; i < _listItem.Count; ++i)
            {
                // Update repositions full items from _startPos every frame, so only items not yet
                // full keep this 5-unit shift.
                _listItem[i].transform.localPosition += Vector3.down*5;
            }
        }

       
        if (_maxUgprade == true)
        {
            
            {
                // At max level the material counters are replaced by the max-level label.
                for (int i = 0; i < _listItem.Count; ++i)
                    _listItem[i].gameObject.SetActive(false);

                _textMaxLevel.gameObject.SetActive(true);
                _textMaxLevel.transform.localPosition = new Vector3(1f, -3.65f, 0f);
                
                if (WindowBattleClear._instance != null)
                {
                    _objBtnUpgrade.SetActive(false);
                    _line.gameObject.SetActive(false);
                }
            }
        }
	}

	private void Update()
	{
		// _t runs between 0 and 1 and repeats about every 0.79 seconds (pi / 4).
		float _t = Mathf.Abs(Mathf.Sin(Time.time * 4f));
		
		if (this._enableUpgradeBtn == true && this._maxUgprade == false)
        {
            // The button rises between 4 and 7 units while squashing: x scale goes from 1.1 to 0.9
            // as y goes from 0.9 to 1.1.
            this._imgBtnUpgrade.cachedTransform.localPosition = Vector3.up * (4f + _t * 3f);
            this._imgBtnUpgrade.cachedTransform.localScale = new Vector3(1.1f - _t * 0.2f, 0.9f + _t * 0.2f, 1f);
        }
		
		// 동물의 재료에 대한 처리
		for (int i = 0; i < _listItem.Count; ++i)
		{
			if(_listItem[i]._full == true)
			{
				// Only fully collected materials bob, up to 4 units above their start position.
				_listItem[i].transform.localPosition = _listItem[i]._startPos + Vector3.up * (_t * 4f);
			}
		}
	}

	//-------------------------------------------------------------
	private void BtnUpgrade()
	{	
		// 스테이지셀렉터 클리어 막기
		if (WindowBattleClear._instance != null)
		{
			// While the battle-clear window exists, upgrading waits until its end event has
			// finished.
			if (WindowBattleClear._instance._endEvent == false) return;
		}
        
        // 윈도우창 에러 막기
        if (StageTutorial.instanse != null) 
            return;

        // The same wait applies while the end-of-game tutorial is running.
        if (StageTutorialGameEnd.instanse != null)
        {
            if (StageTutorialGameEnd.instanse._endEvent == false) return;
        }

        if(!Global.CanClickButton()) return;
		Global.InitClickTime();

        // 최대 성장 확인
        if (data._dataStar >= this.data.cl * 2)
        {
            // The max-level check runs before the material check, so a maxed animal gets the
            // max-level message even with materials ready.
            WindowMessage _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            _window._textureName = "caution";
            _window._message = "더이상 성장할수가 없어.";
            return;
        }
        
        //받은 재료가 부족할 경우
		if(this._enableUpgradeBtn == false)
		{
			// Missing materials show a caution message instead.
			WindowMessage _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
			_window._textureName = "caution";
            _window._message = "과일이 부족해서 동물을 성장시킬수 없다.";
            return;
		}
		
		// The ready window is destroyed with the keep-alive flag set, and the battle-clear animal
		// is removed before the level-up window opens.
		if (WindowReadyRace.instance != null)
		{
			WindowBase._liveWindowReadyRace = true;
			ManagerMenu.instance.DestroyWindow(WindowReadyRace.instance, false, null);
		}

		if(WindowBattleClear._instance != null)
		{
			WindowBattleClear._instance.DestroyAnimal();
		}
		
		if(WindowAnimalLevelUp._instance == null)
		{
			// The level-up window receives the animal index through a static field set before
			// opening.
			WindowAnimalLevelUp._animalIndex = this._animalIndex;
			ManagerMenu.instance.OpenWindow("WindowAnimalLevelUp", false, false, null);
		}

	}
	
	//-------------------------------------------------------------
	private void BtnSelect()
	{
        // Disabled while the menu tutorial runs.
        if (MenuTutorial.instanse != null)
            return;
        if (!Global.CanClickButton()) return;
		Global.InitClickTime();
		WindowBase._liveWindowReadyRace = true;
        
        if (WindowReadyRace.instance != null)
            WindowReadyRace.instance.Close();
        
		// The detail window receives this panel's animal index.
		WindowAnimalDetailInfo._index = _animalIndex;
		ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false, null);
	}	
}
