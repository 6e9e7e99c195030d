/*
 * Runs the window that upgrades one animal by spending four counted vegetable resources and, after
 * the first upgrade, cherries. Start finds the animal record whose ano matches the static
 * _animalIndex, builds the star sprites and one requirement slot per upgrade-table entry, then
 * Reflesh fills the labels and sets enableUpgradeBtn through CheckUpgrade. BtnUpgrade locks both
 * buttons and starts CoUpgradeAnimal, which queues the aniLevelUp.php command and waits for
 * CommandDelegate_AnimalLevelUp to set completeCommend or failCommend. On success the coroutine
 * plays the flying-vegetable, scale and star animations, refreshes each panel in turn and unlocks
 * the buttons. BtnClose destroys the window and the animal and reopens whichever window is flagged
 * live.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class WindowAnimalLevelUp : WindowBase {
	/// <summary>
	/// Assigned in Awake, so the most recently created window of this type wins.
	/// </summary>
	public static WindowAnimalLevelUp	_instance;
	/// <summary>
	/// Indexed by vegetType - 1, so entries 0 to 3 serve vegetable types 1 to 4 as start points for
	/// the flying sprites.
	/// </summary>
	public Transform[]					_fruitPos;
	public GameObject					_objEffect;
	/// <summary>
	/// Show the user's i1 to i4 counts; Reflesh sets them and CoUpgradeAnimal counts them down
	/// while the vegetables fly.
	/// </summary>
	public UILabel						_texti1,_texti2,_texti3,_texti4;
	public GameObject					_objClipping;
	public Transform					_powerRoot;
	public UILabel						_textBeforePower;
	public UILabel						_textAfterPower;
	public UISprite						_arrowPower;
	public Transform					_crackRoot;
	public UILabel						_textBeforeCrackCount;
	public UILabel						_textAfterCrackCount;
	public UISprite						_arrowCrack;
	public TweenPosition				_levelUpTween;
	public PokoButton					_BtnClose;
	public UILabel						_textBtnClose;
	public UISprite						_btnCloseBg;
	public PokoButton					_BtnUpgrade;
	public UILabel						_textBtnUpgrade;
	public UILabel						_textBtnCherryCount;
	public UISprite						_btnCherryIcon;
	public UISprite						_btnUpgradeBg;
	public UITexture					_textureLight;
	[NonSerialized]
	public SkeletonAnimation			_animal;
	[NonSerialized]
	public List<UISprite>				_listStar		= new List<UISprite>();
	public SlotItemInfo					_slotItemInfo;
	public UILabel						_textHelp;
	public UISprite						_imgStar;
	/// <summary>
	/// Record chosen in Start; Start dereferences it right after the search, so a matching entry
	/// must exist.
	/// </summary>
	private Protocol_AnimalCdn_			data;
	public AnimalUpgradeItem			_objUpgradeItem;
	public UISprite						_spriteUpgradeBg;
	/// <summary>
	/// Set by CheckUpgrade; true only when every requirement slot has enough vegetables.
	/// </summary>
	private bool						enableUpgradeBtn = true;
	public Transform					_starRoot;
	public AudioSource					_audio;
	[NonSerialized]
	public List<FlyVegetable>			_flyList		= new List<FlyVegetable>();
	/// <summary>
	/// Loaded after a successful upgrade; Update alternates between the two while _textureLight is
	/// active.
	/// </summary>
	private Texture						lightTexture1;
	private Texture						lightTexture2;
	[NonSerialized]
	public bool							_endUpgrade;
	[NonSerialized]
	public static int					_animalIndex	= 1;
	/// <summary>
	/// One slot per upgrade-table entry; index i matches table.vegetData[i] in RefleshFruit.
	/// </summary>
	private List<AnimalUpgradeItem>		_listItem		= new List<AnimalUpgradeItem>();
	public UILabel						_textMaxLavel;
	public UISprite						_imgCrackIcon;

	private void Awake() {
		
		base.Awake();
		
		_instance = this;
		
		if (ManagerWorld.instanse != null) {
			// Background music stays stopped while the window is open; BtnClose starts battle or
			// normal BGM again.
			ManagerWorld.instanse.StopBGM();
		}
	}

	// Use this for initialization
	private void Start() {
		base.Start();

		// Linear search where the first match wins, so duplicate ano values resolve to the
		// earliest record.
		for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++) {
			if (ManagerCdn.instanse._animals.data[i].ano == _animalIndex) {
				data	= ManagerCdn.instanse._animals.data[i];
				break;
			}
		}

		//OpenEvent
		_textBtnClose.text		= Global._instanse.GetString(EString.Btn_Close);

		//OpenEvent
		if(data.IsShinChanEventAnimal())
		{
			// MakePixelPerfect follows each sprite swap so the icon takes the new sprite's own
			// size.
			_imgCrackIcon.spriteName	= "animalinfo_limit_jjang";
			_imgCrackIcon.MakePixelPerfect();

		}
		else if (data.IsMarukoEventAnimal())
		{
			_imgCrackIcon.spriteName	= "animalinfo_limit_maruko";
			_imgCrackIcon.MakePixelPerfect();
		}
		else
		{
			_imgCrackIcon.spriteName	= "animalinfo_limit";
			_imgCrackIcon.MakePixelPerfect();
		}

		// Only Japanese replaces the button label here; other languages keep the label's existing
		// text.
		if(Global.systemLanguage == CurrLang.eJapan)
		{
			_textBtnUpgrade.text = "パワーアップ";
		}

		_levelUpTween.gameObject.SetActive(false);
		_textureLight.gameObject.SetActive(false);

		// Reset to the empty star; RefleshStar later switches sprites to half or full.
		_imgStar.spriteName = "animalstarbig_0";
		_listStar.Add(_imgStar);

		//별 갯수 생성
		for (int i = 1; i < data.cl; i++) {
			// The count starts at 1 because _imgStar itself is the first star: cl = 3 gives the
			// template plus two clones.
			UISprite sprite	= NGUITools.AddChild(_imgStar.transform.parent.gameObject, _imgStar.gameObject).GetComponent<UISprite>();
			sprite.spriteName	= "animalstarbig_0";
			_listStar.Add(sprite);
		}

		float starSpaceLocal	= 26f;
		//별 위치 정렬
		for (int i = 0; i < _listStar.Count; i++) {
			// Centres the row on x = 0: three stars at spacing 26 land at -26, 0 and 26.
			_listStar[i].transform.localPosition	= new Vector3((-starSpaceLocal * (_listStar.Count - 1f)) / 2f + (i * starSpaceLocal), 0f, 0f);
		}

		// The table is picked by the animal's vegetableType; its vegetData entries say which
		// vegetables an upgrade needs.
		ProtocolAnimalUpgradeTable table	= MonoSingleton<ManagerData>.Instance.GetAnimalUpgradeTable(data.vegetableType);

		//폴더 생성
		for (int i = 0; i < table.vegetData.Count; i++) {
			// The first slot reuses the template; the rest are cloned under the same parent.
			if (i == 0) {
				_listItem.Add(_objUpgradeItem);
			} else {
				AnimalUpgradeItem sprite	= NGUITools.AddChild(_objUpgradeItem.transform.parent.gameObject, _objUpgradeItem.gameObject).GetComponent<AnimalUpgradeItem>();
				_listItem.Add(sprite);
			}
		}

		//폴더 위치
		float itemSpaceLocal	= 110f;
		for (int i = 0; i < _listItem.Count; i++) {
			// Same centring as the stars with spacing 110: two slots sit at -55 and 55.
			_listItem[i].transform.localPosition	= Vector3.right * ((-itemSpaceLocal * (_listItem.Count - 1f)) / 2f + (i * itemSpaceLocal));
		}

		if (_listItem.Count > 1) {
			// The background grows 100 per extra slot, so three slots give 127 + 200 = 327; a
			// single slot keeps its authored width.
			_spriteUpgradeBg.width	= 127 + ((100) * (_listItem.Count - 1));
		}

		// Fills the slots before Reflesh sets the button text and help message.
		RefleshFruit();

		//폴더 , 조각, 별 , 파워
		Reflesh(true);
	}

	private void RefleshFruit() {
		// Max level is reached when _dataStar equals cl * 2, every star full; the slots are then
		// hidden and the max-level label shown instead.
		if (data._dataStar >= data.cl * 2) {
			_btnCherryIcon.gameObject.SetActive(false);
			_textBtnCherryCount.text	= "Complete";
			_textHelp.text = _textHelp.text = Global._instanse.GetString(EString.eAnimalUpgrade_Message04);

			for (int i = 0; i < _listItem.Count; i++) {
				_listItem[i].gameObject.SetActive(false);
			}
			_textMaxLavel.gameObject.SetActive(true);
		} else {
			ProtocolAnimalUpgradeTable table	= MonoSingleton<ManagerData>.Instance.GetAnimalUpgradeTable(data.vegetableType);

			//폴더 생성
			for (int i = 0; i < table.vegetData.Count; i++) {
				// Relies on _listItem holding at least as many slots as the table has entries,
				// which Start guarantees.
				AnimalUpgradeItem item	= _listItem[i];

				item._imgIcon.spriteName	= "Vegetable" + table.vegetData[i].vegetType;
				item._imgIcon.MakePixelPerfect();
				item._imgIcon.transform.localScale = Vector3.one * 0.6f;

				int currCount	= 0;
				int needCount	= MonoSingleton<ManagerData>.Instance.GetNeedUpgradeVegetableCount(data.ano, table.vegetData[i].vegetType);

				// Maps vegetType 1 to 4 onto the user fields i1 to i4; any other type leaves
				// currCount at 0 and shows as unmet.
				if (table.vegetData[i].vegetType == 1) {
					currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i1;
				} else if (table.vegetData[i].vegetType == 2) {
					currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i2;
				} else if (table.vegetData[i].vegetType == 3) {
					currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i3;
				} else if (table.vegetData[i].vegetType == 4) {
					currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i4;
				}

				// A met requirement gets a colour-tagged count and a check mark; Mathf.Min caps
				// the shown amount, so 15 owned against 10 needed reads 10/10.
				if (currCount >= needCount) {
					item._textCount.text	= "[FED211]" + Mathf.Min(currCount, needCount) + "/" + needCount;
					item._imgCheck.gameObject.SetActive(true);
				} else {
					item._textCount.text	= Mathf.Min(currCount, needCount) + "/" + needCount;
					item._imgCheck.gameObject.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// The animal exists only once the window opens, and BtnUpgrade ignores presses while _animal
    /// is still null.
    /// </summary>
    private void OnWindowOpen()
    {
        //동물 생성
        CreateAnimal(data.ano);
    }

	private void CheckUpgrade() {
		ProtocolAnimalUpgradeTable table	= MonoSingleton<ManagerData>.Instance.GetAnimalUpgradeTable(data.vegetableType);
		// Cleared first, so a single unmet entry leaves the button disabled.
		enableUpgradeBtn	= false;

		int checkCount	= 0;
		for (int i = 0; i < table.vegetData.Count; i++) {
			int currCount	= 0;
			int needCount	= MonoSingleton<ManagerData>.Instance.GetNeedUpgradeVegetableCount(data.ano, table.vegetData[i].vegetType);

			if (table.vegetData[i].vegetType == 1) {
				currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i1;
			} else if (table.vegetData[i].vegetType == 2) {
				currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i2;
			} else if (table.vegetData[i].vegetType == 3) {
				currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i3;
			} else if (table.vegetData[i].vegetType == 4) {
				currCount	= MonoSingleton<ManagerData>.Instance._protoUser.i4;
			}

			if (currCount >= needCount) {
				checkCount++;
			}
		}

		// Compares against the slot count rather than table.vegetData.Count. Start creates one
		// slot per table entry, so the two are equal.
		if (_listItem.Count == checkCount) {
			enableUpgradeBtn	= true;
		}
	}

	private void Reflesh(bool in_first = true) {
		// CheckUpgrade has to run first because the help message below depends on
		// enableUpgradeBtn.
		CheckUpgrade();

		//조각정보 첫번째인가, 첫번째가 아니면?
		if (data._dataStar == 0) {
			// _dataStar 0 is the first upgrade, which costs no cherries; BtnUpgrade skips the
			// cherry check in this case too.
			_textBtnCherryCount.text	= "Free";

			//OpenEvent
			if(data.IsShinChanEventAnimal())
			{
				_textHelp.text = Global._instanse.GetString(EString.eShinChanUpgrade_Message01);
			}
			else
			{			
				_textHelp.text = Global._instanse.GetString(EString.eAnimalUpgrade_Message01);
			}
		} else {
			if(data._dataStar >= data.cl * 2)
			{
				_btnCherryIcon.gameObject.SetActive(false);
				_textBtnCherryCount.text	= "Complete";
				_textHelp.text = _textHelp.text = Global._instanse.GetString(EString.eAnimalUpgrade_Message04);

				for (int i = 0; i < _listItem.Count; i++) {
					_listItem[i].gameObject.SetActive(false);
				}
				_textMaxLavel.gameObject.SetActive(true);
			}
			else
			{
				// The cherry cost is looked up from the current step, before the upgrade
				// increments it.
				_textBtnCherryCount.text = Global.GetNeedCherry_forAnimalUpgrade(data._dataStar).ToString();

				if (enableUpgradeBtn) {
					//OpenEvent
					if(data.IsShinChanEventAnimal())
					{
						_textHelp.text = _textHelp.text = Global._instanse.GetString(EString.eShinChanUpgrade_Message02);;
					}
					else
					{
						_textHelp.text = _textHelp.text = Global._instanse.GetString(EString.eAnimalUpgrade_Message02);;
					}

				} else {
					_textHelp.text = _textHelp.text = Global._instanse.GetString(EString.eAnimalUpgrade_Message03);
				}
			}
		}

		//콩콩이 갯수 정보
		_texti1.text				= MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
		_texti2.text				= MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
		_texti3.text				= MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
		_texti4.text				= MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();

		RefleshBlock();
		RefleshAttack();
		RefleshStar();
	}

	private void RefleshAttack() {
		// Shows the power at the current step and, below max level, the power at the next step
		// behind an arrow.
		_textBeforePower.text	= data.GetPower(data._dataStar).ToString();

		if((data.cl * 2) <= data._dataStar)
		{
			_textAfterPower.gameObject.SetActive(false);
			_arrowPower.gameObject.SetActive(false);
		}
		else
		{
			_textAfterPower.text	= data.GetPower(data._dataStar + 1).ToString();

			//위치
			_textAfterPower.cachedTransform.localPosition	= Vector3.right * (_textBeforePower.printedSize.x + 40f);
			_arrowPower.cachedTransform.localPosition		= Vector3.right * (_textBeforePower.printedSize.x);
		}
	}

	private void RefleshBlock() {
		// Same before and after layout as RefleshAttack for the crack count, without
		// repositioning.
		_textBeforeCrackCount.text	= data.GetCrackCount(data._dataStar).ToString();

		if((data.cl * 2) <= data._dataStar)
		{
			_textAfterCrackCount.gameObject.SetActive(false);
			_arrowCrack.gameObject.SetActive(false);
		}
		else
		{
			_textAfterCrackCount.text	= data.GetCrackCount(data._dataStar + 1).ToString();
		}
	}

	private void RefleshStar() {
		int total		= data._dataStar;
		// Two steps per star: _dataStar 5 gives two full stars and a half star at index 2.
		int fullStar	= total / 2;				//몇개가 꽉 차있나
		int halfStar	= total % 2;				//반개가 있는가

		// Only upgrades sprites and never resets them, which holds because _dataStar only grows in
		// this window.
		for (int i = 0; i < fullStar; i++) {
			_listStar[i].spriteName		= "animalstarbig_2";
			_listStar[i].MakePixelPerfect();
		}

		if (halfStar != 0) {
			_listStar[fullStar].spriteName	= "animalstarbig_1";
			_listStar[fullStar].MakePixelPerfect();
		}
	}

	/// <summary>
	/// Shared by BtnUpgrade and BtnClose, so a press on either blocks both for 0.5 seconds.
	/// </summary>
	private float clickTime;
	private bool completeCommend;
	private bool failCommend;

	//업그레이드 버튼 처리
	private void BtnUpgrade() {
		if (_animal == null) {
			return;
		}

		if ((Time.time - clickTime) < 0.5f) {
			return;
		}
		clickTime	= Time.time;

		// The cherry check applies only after the free first upgrade; with too few cherries a
		// message window opens and nothing else changes.
		if ((data._dataStar > 0) && (Global._cherry < Global.GetNeedCherry_forAnimalUpgrade(data._dataStar))) {
			WindowMessage	window	= (ManagerMenu.instance.OpenWindow("WindowMessage") as GameObject).GetComponent<WindowMessage>();
			window._textureName	= "Cherry";
			window._message		= Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
		} else {
			if (StageTutorialGameEnd.instanse != null) {
				StageTutorialGameEnd.instanse.btnClick	= true;
			}

			// Both buttons are locked for the whole upgrade sequence and are only re-enabled at
			// the end of CoUpgradeAnimal or when the request does not succeed.
			_BtnClose.GetComponent<Collider>().enabled		= false;
			_BtnUpgrade.GetComponent<Collider>().enabled	= false;
			_btnUpgradeBg.spriteName	= "BT_middle4_gray";
			_btnCloseBg.spriteName		= "BT_middle4_gray";

			//BattleResult disable
			_levelUpTween.gameObject.SetActive(false);
			_textureLight.gameObject.SetActive(false);

			//동물 업글
			if (_animal != null) {
				// Animation names are two-digit strings, here "04"; the upgrade switches to "02"
				// after the vegetables land.
				_animal.state.SetAnimation(0, string.Format("{0:D2}", 4), true);
			}

			StartCoroutine(CoUpgradeAnimal());
		}
	}

	private float animalTimer;
	private bool animalEatScale;
	private float animalScale = 1.0f;

	public void AnimalLevelUp() {
		animalTimer		= 0f;
		// Turns on the squash effect played by CoAnimalLevelUpAnimation; CoUpgradeAnimal clears
		// animalEatScale when the vegetables have landed.
		animalEatScale	= true;
	}

	private IEnumerator CoAnimalLevelUpAnimation() {
		animalTimer	= 0.0f;
		// Never exits on its own; it ends only when coroutines on this object stop, for example
		// when the window is destroyed.
		while (true)
		{
			//Animal Level Up Effect
			float scaleLocal	= 0.0f;
			if (animalEatScale) {
				animalTimer	+= Global._deltaTime * 5f;

				if (animalTimer > 1f) {
					animalTimer = 0f;
				}

				// The timer wraps from 0 to 1 every 0.2 seconds, and scaleLocal widens the animal
				// by up to 0.4 while shortening it by the same amount.
				scaleLocal	= Mathf.Sin(Global.PI90 * animalTimer) * 0.4f;

				_animal.transform.localScale	= new Vector3(1f + scaleLocal, 1f - scaleLocal, 1f);
			}
			yield return null;
		}
	}

	private IEnumerator CoUpgradeAnimal() {
		_endUpgrade	= false;

		ProtocolAnimalUpgradeTable table	= MonoSingleton<ManagerData>.Instance.GetAnimalUpgradeTable(data.vegetableType);

		// Snapshot of the counts before the request, so the amounts spent can be derived once the
		// server reply overwrites them.
		float[] ii	= new float[]{MonoSingleton<ManagerData>.Instance._protoUser.i1, MonoSingleton<ManagerData>.Instance._protoUser.i2,
									 MonoSingleton<ManagerData>.Instance._protoUser.i3, MonoSingleton<ManagerData>.Instance._protoUser.i4};
		
		completeCommend	= false;
		failCommend		= false;
		string dataString	= string.Empty;
		// The payload is a leading comma, the ano and ",0"; ano 7 gives ",7,0".
		dataString	+= "," + data.ano.ToString();
		dataString	+= ",0";

		ManagerCommand.instanse.AddCommend("aniLevelUp.php", dataString, this.CommandDelegate_AnimalLevelUp, 0.5f);

		// Waits until the success callback sets completeCommend. That flag is only set when
		// in_result is 1; on any other result the buttons disabled in BtnUpgrade are restored
		// and this coroutine ends.
		while (!completeCommend) {
			if (failCommend) {
				_BtnUpgrade.GetComponent<Collider>().enabled	= true;
				_btnUpgradeBg.spriteName	= "BT_middle4";
				_BtnClose.GetComponent<Collider>().enabled		= true;
				_btnCloseBg.spriteName	= "BT_middle4";
				_endUpgrade	= true;
				yield break;
			}
			yield return null;
		}

		lightTexture1		= Resources.Load("UI/clearlight1") as Texture;
		lightTexture2		= Resources.Load("UI/clearlight2") as Texture;

		Vector3 startPos	= new Vector3(-360f, 400f, 0f);

		StartCoroutine(CoAnimalLevelUpAnimation());

		// Spent per type is the old count minus the count from the server reply.
		int[] vegetCount	= {(int)ii[0] - MonoSingleton<ManagerData>.Instance._protoUser.i1,
									(int)ii[1] - MonoSingleton<ManagerData>.Instance._protoUser.i2,
									(int)ii[2] - MonoSingleton<ManagerData>.Instance._protoUser.i3,
									(int)ii[3] - MonoSingleton<ManagerData>.Instance._protoUser.i4};

		//모두 더하기

		int allCount   = 0;
		float scaleCount = 1;;
		for(int i = 0; i<table.vegetData.Count;i++)
		{
        	// The callback has already incremented _dataStar, so index _dataStar - 1 is the step
        	// just bought: the first upgrade reads index 0.
        	allCount += table.vegetData[i].count[data._dataStar - 1];
		}

		// Caps the number of flying sprites near 20: a total of 50 gives a factor of 0.4, so an
		// entry of 30 flies 12; truncation can leave the total a little under 20.
		if(allCount > 20)
		{
			 scaleCount = 20f / (float)allCount;
		}

		for (int i = 0; i < table.vegetData.Count; i++) {
			int 		count		= (int)(table.vegetData[i].count[data._dataStar - 1] * scaleCount);
			int 		vegetType	= table.vegetData[i].vegetType;

			// A looping sound restarts for each table entry; the loop is switched off once every
			// sprite has landed.
			AudioClip	tempAudio	= Global.GetAudioBattle(25);
			if (tempAudio != null && Global._soundEffect) {
				GetComponent<AudioSource>().clip	= tempAudio;
				GetComponent<AudioSource>().loop	= true;
				GetComponent<AudioSource>().Play();
			}
			for (int j = 0; j < count; j++) {
				FlyVegetable	vegetLocal	= (NGUITools.AddChild(_window.gameObject, ManagerMenu.instance._objFlyVegetable) as GameObject).GetComponent<FlyVegetable>();

				vegetLocal._sprite.spriteName	= "Vegetable" + vegetType;
				vegetLocal._sprite.MakePixelPerfect();
				vegetLocal._startPos			= _fruitPos[vegetType - 1].position;
				// Each sprite flies from its vegetable's fruit position to just above the animal.
				vegetLocal._endPos				= _animal.transform.position + Vector3.up * 0.1f;
				vegetLocal._transform.localPosition	= vegetLocal._startPos;
				vegetLocal._transform.localScale = Vector3.one * 0.7f;
				
				_flyList.Add(vegetLocal);

				if (vegetType == 1) {
					// The integer amount spent divided by the sprite count lowers the label in
					// whole steps: 25 spent over 10 sprites drops it 2 each time.
					ii[vegetType - 1]	-= vegetCount[vegetType - 1] / count;
					_texti1.text	= ((int)ii[vegetType - 1]).ToString();
				} else if (vegetType == 2) {
					ii[vegetType - 1]	-= vegetCount[vegetType - 1] / count;
					_texti2.text	= ((int)ii[vegetType - 1]).ToString();
				} else if (vegetType == 3) {
					ii[vegetType - 1]	-= vegetCount[vegetType - 1] / count;
					_texti3.text	= ((int)ii[vegetType - 1]).ToString();
				} else if (vegetType == 4) {
					ii[vegetType - 1]	-= vegetCount[vegetType - 1] / count;
					_texti4.text	= ((int)ii[vegetType - 1]).ToString();
				}

				// 0.06 seconds between sprites, so 20 sprites take about 1.2 seconds.
				yield return new WaitForSeconds(0.06f);
			}

			// Sets the label to the server value, since the stepwise countdown may stop short of
			// it.
			if (vegetType == 1) {
				_texti1.text	= MonoSingleton<ManagerData>.Instance._protoUser.i1.ToString();
			} else if (vegetType == 2) {
				_texti2.text	= MonoSingleton<ManagerData>.Instance._protoUser.i2.ToString();
			} else if (vegetType == 3) {
				_texti3.text	= MonoSingleton<ManagerData>.Instance._protoUser.i3.ToString();
			} else if (vegetType == 4) {
				_texti4.text	= MonoSingleton<ManagerData>.Instance._protoUser.i4.ToString();
			}
		}

		while (true) {
			if (_flyList.Count == 0) {
				break;
			}
			yield return null;
		}

		AudioClip levelupAudio	= Global.GetAudioBattle(26);
		if (levelupAudio != null) {
			Global.AudioPlay(levelupAudio, AudioPriority.eSystem);
		}
		GetComponent<AudioSource>().loop	= false;

		animalEatScale	= false;
		_levelUpTween.gameObject.SetActive(true);
		_levelUpTween.ResetToBeginning();
		_levelUpTween.Play(true);
		_textureLight.gameObject.SetActive(true);

		// After the vegetables land the animal switches to animation "02" while the level-up
		// tween, light texture and effect play.
		_animal.state.SetAnimation(0, string.Format("{0:D2}", 2), true);

		GameObject paper	= GameObject.Instantiate(_objEffect) as GameObject;
		paper.transform.position	= new Vector3(0f, 1f, 0f);

		// Shrinks the animal from 2x to 1x over one second; the yield comes before the exit check,
		// so the final scale of 1 is shown for a frame.
		float timer		= 0f;
		while (true) {
			timer	+= Global._deltaTime;

			if (timer >= 1f) {
				timer	= 1f;
			}

			_animal.transform.localScale	= Vector3.one * Mathf.Lerp(2f, 1f, timer);

			yield return null;

			if (timer == 1f) {
				break;
			}
		}

		timer			= 0f;
		float speed		= 2f;

		// _dataStar already holds the new step, so the stars can be redrawn before their pop
		// animation.
		RefleshStar();

		AudioClip levelupAudioSub	= Global.GetAudioBattle(27);
		if (levelupAudioSub != null) {
			Global.AudioPlay(levelupAudioSub, AudioPriority.eSystem);
		}
		RefleshFruit();

		// Speed 2 makes each pop last half a second; stars, power and crack count pop one after
		// another.
		while (true) {
			timer	+= Global._deltaTime * speed;

			for (int i = 0; i < _listStar.Count; i++) {
				_listStar[i].cachedTransform.localScale	= Vector3.one * Mathf.Lerp(1.5f, 1f, timer);
			}

			_starRoot.localScale	= Vector3.one * Mathf.Lerp(1.2f, 1f, timer);

			if (timer >= 1f) {
				break;
			}

			yield return null;
		}

		timer = 0f;
		RefleshAttack();
		Global.AudioPlay(Global._instanse._listAudioBattle[27], AudioPriority.eSystem);

		while (true) {
			timer	+= Global._deltaTime * speed;

			_powerRoot.localScale	= Vector3.one * Mathf.Lerp(1.7f, 1f, timer);

			if (timer >= 1f) {
				break;
			}

			yield return null;
		}

		timer = 0f;
		RefleshBlock();
		Global.AudioPlay(Global._instanse._listAudioBattle[27], AudioPriority.eSystem);

		while (true) {
			timer	+= Global._deltaTime * speed;

			_crackRoot.localScale	= Vector3.one * Mathf.Lerp(1.7f, 1f, timer);

			if (timer >= 1f) {
				break;
			}

			yield return null;
		}

		// Rechecked with the new counts: the upgrade button returns only if the next step is
		// affordable and not max level, while the close button always returns.
		CheckUpgrade();

		if (enableUpgradeBtn && data._dataStar < (data.cl * 2)) {
			_BtnUpgrade.GetComponent<Collider>().enabled	= true;
			_btnUpgradeBg.spriteName	= "BT_middle4";
		}

		_BtnClose.GetComponent<Collider>().enabled		= true;
		_btnCloseBg.spriteName	= "BT_middle4";

		// Rebuilds every label for the new step, including the max-level state.
		Reflesh(false);
		_endUpgrade	= true;
		yield return null;
	}

	private void CommandDelegate_AnimalLevelUp(int in_result, string in_data, int in_caching) {
		// Only in_result 1 counts as success; the reply replaces the four counts and the cherry
		// total.
		if (in_result == 1) {
			Protocol_AniLevelUp	data	= JsonReader.Deserialize<Protocol_AniLevelUp>(in_data);

			MonoSingleton<ManagerData>.Instance._protoUser.i1	= data.i1;
			MonoSingleton<ManagerData>.Instance._protoUser.i2	= data.i2;
			MonoSingleton<ManagerData>.Instance._protoUser.i3	= data.i3;
			MonoSingleton<ManagerData>.Instance._protoUser.i4	= data.i4;
			Global._cherry				 = data.coin;

			// this.data is needed because the local data from the reply hides the field.
			this.data._dataStar++;

			//GrowthyLog 전송
			if (data.IsDifferenceCoin())
			{
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(data, true);
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, data.GetPCoinDifference(), data.GetFrCoinDifference(), data.pcoin, data.frcoin,
						"U008", this.data.ano + "/" + this.data._dataStar, string.Empty, null);
			}

			completeCommend	= true;
		} else {
			// Any other result lets CoUpgradeAnimal restore the buttons and end.
			failCommend	= true;
		}
	}

	private void Update() {
		if (_textureLight.cachedGameObject.activeSelf && lightTexture1 != null) {
			// Time.time * 6 changes parity every 1/6 second, so the two textures swap about six
			// times a second.
			if ((int)(Time.time * 6f) % 2 == 0) {
				_textureLight.mainTexture	= lightTexture1;
			} else {
				_textureLight.mainTexture	= lightTexture2;
			}
		}
	}

	private void BtnClose() {
		if ((Time.time - clickTime) < 0.5f) {
			return;
		}
		clickTime	= Time.time;

		// Blocks the upgrade button right away, before the window is destroyed.
		_BtnUpgrade.GetComponent<Collider>().enabled	= false;

		ManagerMenu.instance.DestroyWindow(this);

		if (_animal != null) {
			Destroy(_animal.gameObject);
		}

		{
			// The detail window takes precedence when both live flags are set; it opens only if no
			// instance exists yet.
			if(WindowBase._liveWindowAnimalDetailinfo)
			{
				WindowAnimalDetailInfo._index	= WindowAnimalLevelUp._animalIndex;
				if (WindowAnimalDetailInfo.instance == null) {
					ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo");
				}
			}
			else if(WindowBase._liveWindowReadyRace)
			{
				ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false, null);
			}
		}

		// An open battle-clear window rebuilds its animal, slot items and data to show the
		// upgrade.
		if (WindowBattleClear._instance != null) {
			WindowBattleClear._instance.CreateAnimal();
			WindowBattleClear._instance.RefleshSlotItem();
			WindowBattleClear._instance.RefleshData();
		}

		//BGM
		if (ManagerWorld.instanse != null) {			
			if(ManagerMenu.showWingUI)
			{
				ManagerWorld.instanse.PlayBattleBGM();
			}
			else
			{
				ManagerWorld.instanse.PlayBGM();
			}
		}
	}

	private void OnLevelWasLoaded(int level)
	{
		// On a scene load the window is destroyed through ManagerMenu.
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void CreateAnimal(int in_index) {
		// The folder is the three-digit ano, so 7 gives "Spine/Animal/007/animalData".
		string		string_path	= "Spine/Animal/" + string.Format("{0:D3}", in_index) +
									"/animalData";
		GameObject	prefab		= Resources.Load(string_path) as GameObject;

		_animal				= (GameObject.Instantiate(prefab) as GameObject).GetComponent<SkeletonAnimation>();
		_animal.gameObject.layer	= base.gameObject.layer;
		_animal.transform.parent	= base.gameObject.transform;
		_animal.transform.localPosition = new Vector3(0, 11, 0);
		_animal.transform.localScale = Vector3.one;
		_animal.state.SetAnimation(0, string.Format("{0:D2}", 4), true);
		// Starts fully transparent so CoAnimalMakeEffect can fade it in.
		_animal.skeleton.a				= 0f;

		//애니메이션
		StartCoroutine(CoAnimalMakeEffect());
	}

	private IEnumerator CoAnimalMakeEffect() {
		float	timer	= 0f;
		Transform t		= _animal.transform;
		Vector3 sScale	= t.localScale;
		while (true) {
			// Fades in over 0.1 seconds; clamping to exactly 1 lets the equality check end the
			// loop.
			timer	+= Time.deltaTime * 10f;

			if (timer > 1f) {
				timer	= 1f;
			}

			if (_animal != null) {
				_animal.skeleton.a	= timer;
			}

			if (timer == 1f) {
				break;
			}
			yield return null;
		}

		// Restores the scale captured at the start, checking t because the animal may have been
		// destroyed during the fade.
		if (t != null) {
			t.localScale = sScale;
		}
	}
}
