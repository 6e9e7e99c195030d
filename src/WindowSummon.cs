/*
 * Shows the result of an animal summon: it fades in a background animation and the summoned
 * animal's skeleton, fills a stat panel from the animal's entry in ManagerCdn, and then shows the
 * OK and summon buttons. Start runs the whole reveal as one coroutine. The static _indexAnimal and
 * _event must be set before the window is opened, because Start reads them. When a change event
 * applies to an animal with an upgrade count of 3, Start steps through UpgradeAnimal and
 * ChangeUpgradeAnimal inline. Those two methods swap the skeleton, move the stars and upgrade
 * count to the target animal, and refill the panel through SetUI. BtnSummon asks GachaManager for
 * another summon, and a success reopens this window for the new animal.
 */
using System.Collections;
using UnityEngine;

public class WindowSummon : WindowBase
{
	/// <summary>
	/// Holds the live window from Awake until OnDestroy; if a second window opens, it overwrites
	/// this value.
	/// </summary>
	public static WindowSummon instance = null;

	[System.NonSerialized]
	public Transform _transform;

	public UITexture _textureInfo;

	public SkeletonAnimation _spineBg;

	private SkeletonAnimation _spineAnimal;

	public GameObject _rootResult;

	public GameObject _objBtnOk;

	public GameObject _objBtnSUmmon;

	public UISprite _imgSale;

	public UILabel _textSummonPrice;

    private SkeletonAnimation _animal;

    private SkeletonAnimation _animal01;

	/// <summary>
	/// Static, so it outlives the window. SummonNewAnimal and UpgradeAnimal rewrite it, and Start,
	/// LoadAnimal and BtnOk read it.
	/// </summary>
	[System.NonSerialized]
	public static int _indexAnimal;

    public UISprite _spriteItem;

    public UILabel _textItem;

    public UILabel _textPower;

    public UILabel _textHp;

    public UILabel _textHpNow;

    public UILabel _textCrackCount;

    public UILabel _textTip;

    public UILabel _textBtnSummon;

    public UITexture _imgAnimal;

    public UILabel _textAnimalCount;

    public UISprite _imgArrow;

    public UISprite _imgHPNow;

    public UISprite _imgCrack;

    public GameObject _objSkill;

    public UISprite _imgSkilIcon;

    public UILabel _textSkillMsg;

    public UILabel _textSkillValue;

    public GameObject _objViewStar;

    public UISprite _imgStar;

    /// <summary>
    /// Slot 0 is always the scene's _imgStar; each later slot is a clone made under _objViewStar.
    /// </summary>
    [System.NonSerialized]
	public System.Collections.Generic.List<UISprite> listStar = new System.Collections.Generic.List<UISprite>();

    public UILabel _animalName;

    public UILabel _btnOK;

	/// <summary>
	/// The ManagerCdn entry whose ano matches _indexAnimal. It stays null until Start finds it, and
	/// Update checks for that.
	/// </summary>
	private Protocol_AnimalCdn_ _info;

	public UILabel _textHelp;

	/// <summary>
	/// A one-shot flag: when it is set, Start shows only the OK button and then clears it.
	/// </summary>
	[System.NonSerialized]
	public static bool _event;

	/// <summary>
	/// Time of the last accepted button press; both buttons ignore presses made within one second
	/// of it.
	/// </summary>
	private float clickTime;

    /// <summary>
    /// True from an accepted summon request until OnDoneAnimalSummon reports back; while it is
    /// true, both buttons do nothing.
    /// </summary>
    private bool summon;

	public UITexture _imgEffect;

	public UITexture _imgEffect01;

	public UITexture _imgEffect02;

    /// <summary>
    /// Instantiated at the scene root rather than under the window, so destroying the window would
    /// not remove it; OnDestroy destroys it explicitly.
    /// </summary>
    private GameObject _particle;

	/// <summary>
	/// When this is true and no battle result window is waiting, BtnOk opens the detail window for
	/// the animal shown.
	/// </summary>
	[System.NonSerialized]
	public bool showDetailWindow = true;

#region Animation Curve
	/// <summary>
	/// _startCurve shapes the spin-out rotation and _endCurve the spin-in rotation in
	/// ChangeUpgradeAnimal.
	/// </summary>
	public AnimationCurve _startCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _endCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public AnimationCurve _jump = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
#endregion

	/// <summary>
	/// Set to false while the upgrade transformation plays, and back to true at the end of
	/// ChangeUpgradeAnimal.
	/// </summary>
	private bool endEvent = true;

    /// <summary>
    /// Stops the world background music while the window is open; BtnOk restarts it through
    /// PlayBGM_setting.
    /// </summary>
    private void Awake()
    {
        // Call the base class's Awake method
        base.Awake();

        // Set the instance to this object
        instance = this;

        // Check if ManagerWorld's instance is not null
        if (ManagerWorld.instanse != null)
        {
            // Stop the background music
            ManagerWorld.instanse.StopBGM();
        }

        // Get the transform of this object
        _transform = base.transform;
    }

    /// <summary>
    /// Runs as a Unity coroutine. It fades in the background, waits for the background animation to
    /// reach 1.7, fades in the animal, and fills the panel. It then waits for the background to
    /// reach 3, runs the optional change event, and finally shows the buttons.
    /// </summary>
    private IEnumerator Start()
    {
        base.Start();

        // Set the initial text and visibility of various UI elements
        _textSummonPrice.text = ManagerCdn.instanse._cdnData.sun.ToString();
        // A positive suE shows the sale badge; otherwise the badge keeps its prefab state.
        if (ManagerCdn.instanse._cdnData.suE > 0)
        {
            _imgSale.gameObject.SetActive(true);
        }
        // The result panel, both buttons and the tip stay hidden until the reveal has finished.
        _rootResult.gameObject.SetActive(false);
        _objBtnOk.gameObject.SetActive(false);
        _objBtnSUmmon.gameObject.SetActive(false);
        _textBtnSummon.text = Global._instanse.GetString(EString.Animal_BtnAnimalSummon);
        _textTip.gameObject.SetActive(false);
        // Freezes the background animation so it does not advance during the alpha fade.
        _spineBg.timeScale = 0;
        // LoadAnimal creates the animal frozen and fully transparent; Start fades it in later.
        LoadAnimal(_indexAnimal);

        // Initialize a timer
        float timer = 0f;

        // Play audio if enable
        if (Global._soundEffect)
        {
            base.GetComponent<AudioSource>().Play();
        }

        // Gradually increase the alpha of the background sprite
        while (timer < 1f)
        {
            // The timer gains five times Global._deltaTime each frame, so it reaches 1 once the
            // summed deltas reach 0.2. The clamp keeps alpha from going past 1.
            timer += Global._deltaTime * 5f;
            if (timer > 1f) timer = 1f;
            _spineBg.skeleton.a = timer;
            yield return null;
        }
        _spineBg.timeScale = 1f;
        // The loop polls the background skeleton's clock each frame, so the animal appears only
        // after 1.7 units of the background animation.
        while (true)
        {
            if (_spineBg.skeleton.Time >= 1.7f) break;
            yield return null;
        }

        // Set the timeScale of the animal animation
        _animal.state.TimeScale = 1f;
        timer = 0f;

        // Gradually increase the alpha of the animal skeleton
        while (timer < 1f)
        {
            // At eight times the delta, the animal's fade takes one eighth of the summed deltas,
            // half as long as the background fade.
            timer += Global._deltaTime * 8f;
            if (timer > 1f) timer = 1f;
            _animal.skeleton.a = timer;
            yield return null;
        }
        // The stat panel appears only after the animal is fully opaque.
        _rootResult.gameObject.SetActive(true);

        // Find the animal info
        int j = 0;
        // A linear search that takes the first entry with a matching ano.
        while (j < ManagerCdn.instanse._animals.data.Count)
        {
            if (ManagerCdn.instanse._animals.data[j].ano == _indexAnimal)
            {
                _info = ManagerCdn.instanse._animals.data[j];
                break;
            }
            j++;
        }

        // Set the animal name
        _animalName.text = _info.GetName().Replace("\\n", " ");
        // SetAnimalNameFontSize reads _info, so it must run after the search above.
        SetAnimalNameFontSize();

        // Set the item sprite based on the animal type
        if (_info.sType == 2) _spriteItem.spriteName = "animallist_line";
        else if (_info.sType == 1) _spriteItem.spriteName = "animallist_apple";
        else if (_info.sType == 3) _spriteItem.spriteName = "animallist_bomb";
        else if (_info.sType == 4) _spriteItem.spriteName = "animallist_rainbow";
        else if (_info.sType == 7) _spriteItem.spriteName = "animallist_clover";
        // An sType other than 1, 2, 3, 4 or 7 leaves the prefab's sprite name unchanged.
        // MakePixelPerfect then resizes the widget to the native size of the chosen sprite.
        _spriteItem.MakePixelPerfect();

        // Set the item time text
        var seedTimeInMinute = string.Format("{0:D2}", _info.GetSeedTime() / 3600);
		// The seed time is treated as seconds and shown as hours:minutes. For example, 5400 gives
		// 5400/3600 = 1 and (5400/60)%60 = 30, which displays as "01:30"; D2 pads each part to two
		// digits.
		seedTimeInMinute += ":" + string.Format("{0:D2}", (_info.GetSeedTime() / 60) % 60);
        _textItem.text = seedTimeInMinute;

        // Set the skill information
        if (_info.GetSkillType() == AnimalSkill.HEAL)
        {
			// Only HEAL and BONUS_CRACK fill the skill panel; for any other skill type, _objSkill
			// keeps its prefab state.
			_objSkill.SetActive(true);
            // The icon name is "skill" plus the enum value padded to two digits, so a value of 3
            // gives "skill03".
            _imgSkilIcon.spriteName = "skill" + string.Format("{0:D2}", (int)_info.GetSkillType());
            _imgSkilIcon.MakePixelPerfect();
            int _skillCount = _info.GetSkillCount();
            // The skill value depends on the animal's current star count. In the message, [0]
            // becomes the value and [1] becomes the skill count.
            int _skillValue = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar);
            _textSkillValue.text = _skillValue + "%";
            _textSkillMsg.text = Global._instanse.GetString(EString.AniamlSkillMsg_Heal).Replace("[0]", _skillValue.ToString()).Replace("[1]", _skillCount.ToString());
        }
		else if(_info.GetSkillType() == AnimalSkill.BONUS_CRACK)
        {
			_objSkill.SetActive(true);
            _imgSkilIcon.spriteName = "skill" + string.Format("{0:D2}", (int)_info.GetSkillType());
            _imgSkilIcon.MakePixelPerfect();
            int _skillCount = _info.GetSkillCount();
            int _skillValue = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar);
            // Same layout as the heal branch, but the value is shown as a multiplier with "x"
            // instead of a percentage.
            _textSkillValue.text = _skillValue + "x";
            _textSkillMsg.text = Global._instanse.GetString(EString.AniamlSkillMsg_PowerUP).Replace("[0]", _skillValue.ToString()).Replace("[1]", _skillCount.ToString());
		}

        // Set the power and health values
        _textPower.text = _info.GetPower().ToString();
        // An upgrade count of 1 marks a first copy, and only GetLife(0) is shown. For higher
        // counts, GetLife(0) goes in the current label and GetLife(-1) goes in _textHp.
        if (_info._dataUpgrade == 1)
		{
			_textHp.text = _info.GetLife(0).ToString();
		}
		else
		{
			_textHpNow.text = _info.GetLife(0).ToString();
			_textHp.text = _info.GetLife(-1).ToString();
		}
        _textCrackCount.text = _info.GetCrackCount().ToString();

        // Set the crack sprite based on the animal type
		if(_info.IsShinChanEventAnimal())
        {
			// The two event-animal checks pick a special limit sprite; every other animal gets the
			// plain "animalinfo_limit".
			_imgCrack.spriteName = "animalinfo_limit_jjang";
            _imgCrack.MakePixelPerfect();
        }
		else if(_info.IsMarukoEventAnimal())
        {
			_imgCrack.spriteName = "animalinfo_limit_maruko";
            _imgCrack.MakePixelPerfect();        
		}
		else
        {
			_imgCrack.spriteName = "animalinfo_limit";
            _imgCrack.MakePixelPerfect();        
		}

        // Set the star sprite based on the animal star
        _imgStar.spriteName = "animalstarbig2_0";
        // The template star becomes entry 0, and the loop below clones cl − 1 more, so there are
        // cl stars in all (at least one, even if cl is 0).
        listStar.Add(_imgStar);
        for (int i = 1; i < _info.cl; i++)
        {
            var star = NGUITools.AddChild(_objViewStar, _imgStar.gameObject).GetComponent<UISprite>();
            star.spriteName = "animalstarbig2_0";
            listStar.Add(star);
        }
        for (int j1 = 0; j1 < listStar.Count; j1++)
        {
            // Centres the row at 70-unit spacing. With 3 stars, the first x is −70·2/2 = −70,
            // giving −70, 0 and 70.
            listStar[j1].transform.localPosition = new Vector3(-70f * (listStar.Count - 1f) / 2f + j1 * 70f, 10f, 0f);
        }
		// A first copy gets the "new" message and hides the arrow and current-HP marker; repeats
		// get a message with the copy count in [1].
		if (_info._dataUpgrade == 1)
		{
			string msg = Global._instanse.GetString(EString.eAnimalSummon_New);
			msg = msg.Replace("[0]", _info.GetName());
			msg = msg.Replace("\\n", " ");
			_textHelp.text = msg;
			_imgArrow.gameObject.SetActive(false);
			_imgHPNow.gameObject.SetActive(false);
		}
		else
		{
			string msg = Global._instanse.GetString(EString.WindowSummon_Msg);
			msg = msg.Replace("[0]", _info.GetName());
			msg = msg.Replace("[1]", _info._dataUpgrade.ToString());
			msg = msg.Replace("\\n", " ");
			_textHelp.text = msg;
		}
        // Each pair of star points fills one star, and an odd point half-fills the next. For
        // example, _dataStar 5 gives 2 full stars and a half third star.
        int _star_ = _info._dataStar / 2;
        int _star = _info._dataStar % 2;
        for (int i = 0; i < _star_; i++)
        {
            listStar[i].spriteName = "animalstarbig2_2";
            listStar[i].MakePixelPerfect();
        }
        if (_star != 0)
        {
			listStar[_star_].spriteName = "animalstarbig2_1";
            listStar[_star_].MakePixelPerfect();
        }

        // Set the animal image and count text
		_imgAnimal.mainTexture = Resources.Load("Animal/animalicon" + string.Format("{0:D3}", _indexAnimal)) as Texture;
		_imgAnimal.MakePixelPerfect();
		// First copies show a white "NEW" at font size 32; repeats show the count, such as "x3".
		if (_info._dataUpgrade == 1)
		{
			_textAnimalCount.text = "NEW";
			_textAnimalCount.fontSize = 32;
			_textAnimalCount.color = Color.white;
		}
		else
		{
			_textAnimalCount.text = "x" + _info._dataUpgrade;
		}

        // Wait until the animation time is over
        while (true)
        {
            // The buttons stay hidden until the background animation's clock reaches 3.
            if (_spineBg.skeleton.Time >= 3f) break;
            yield return null;
        }

        // Check if the event is for changing animals
        if (MonoSingleton<ManagerData>.Instance.IsEventChangeAnimal(_info.ano, 1) && _info._dataUpgrade == 3)
		{
            // Get the upgraded animal ID and start the upgrade process
            int upgradeAno = MonoSingleton<ManagerData>.Instance.GetEventChangeTargetAnimal(_info.ano);
            // The nested coroutine is stepped by hand so that Start waits for the whole
            // transformation. Yielding each Current passes its WaitForSeconds on to Unity's
            // scheduler.
            var eChange = UpgradeAnimal(_info.ano, upgradeAno);
            while (eChange.MoveNext())
            {
                yield return eChange.Current;
            }
		}

        // Set the button visibility based on the event and battle stage data
        if (_event)
        {
            // An event summon shows only OK and clears the flag, so the next window opens without
            // it.
            _objBtnOk.gameObject.SetActive(true);
            _btnOK.text = Global._instanse.GetString(EString.Btn_OK);
            _event = false;
        }
        else if (MonoSingleton<ManagerData>.Instance._battleStageData.Count <= 2)
        {
            // With two or fewer battle stage records, only OK is offered.
            _objBtnOk.gameObject.SetActive(true);
            _btnOK.text = Global._instanse.GetString(EString.Btn_OK);
        }
        else
        {
            // Otherwise OK shifts 160 units left to make room beside it for the summon button.
            _objBtnOk.transform.localPosition += Vector3.left * 160f;
            _objBtnOk.gameObject.SetActive(true);
            _btnOK.text = Global._instanse.GetString(EString.Btn_OK);
            _objBtnSUmmon.gameObject.SetActive(true);
        }

        // Set the editing tip text
        _textTip.gameObject.SetActive(true);
        // The tip text appears last, together with the buttons.
        _textTip.text = Global._instanse.GetString(EString.ANIMAL_MSG_EDIT);
        yield return null;
    }

    private void OnWindowOpen()
    {
        // Keeps the animal at queue 3810, above the background at 3805, the same value LoadAnimal
        // sets.
        _animal.renderQueue = 3810;
        _spineBg.renderQueue = 3805;
    }

    private void LoadAnimal(int _index)
    {
        // The path pads the index to three digits, so index 12 loads
        // "Spine/Animal/012/animalData".
        var _ani = Resources.Load("Spine/Animal/" + string.Format("{0:D3}", _index) + "/animalData") as GameObject;
        // Parented under the window's _window object, so it is destroyed with the window.
        var _cha = NGUITools.AddChild(_window.gameObject, _ani);
        _animal = _cha.GetComponent<SkeletonAnimation>();
        _animal.transform.localPosition = new Vector3(-20f, -40f, -1f);
        _animal.transform.localScale = Vector3.one;
        // Frozen and invisible until Start or ChangeUpgradeAnimal sets TimeScale and alpha.
        _animal.state.TimeScale = 0f;
        _animal.skeleton.a = 0f;
        // Track 0 loops the animation named "02".
        _animal.state.SetAnimation(0, string.Format("{0:D2}", 2), true);
        _animal.renderQueue = 3810;
    }

    private void OnLevelWasLoaded(int level)
    {
        // Any scene load closes this window through ManagerMenu.
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    /// <summary>
    /// Flashes three light textures. In the first phase the main one rises to full alpha and the
    /// other two to about a fifth. After a 0.2-second pause, all three fade for 0.4 and are then
    /// forced to zero.
    /// </summary>
    private IEnumerator CoLightEffectFadeIn()
	{
		float timer = 0f;
		_imgEffect.enabled = true;
		_imgEffect01.enabled = true;
		_imgEffect02.enabled = true;
		while (timer < 1f)
		{
			_imgEffect.alpha = timer;
			// Dividing by 5 caps the side effects near 0.2 while the main effect nears 1.
			_imgEffect01.alpha = timer / 5;
			_imgEffect02.alpha = timer / 5;
			timer += Global._deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		timer = 0f;
		// The side alphas are captured here because the loop below subtracts from these start
		// values, not from the live alpha.
		float _effect01A = _imgEffect01.alpha;
		float _effect02A = _imgEffect02.alpha;
		while (timer < 0.4f)
		{
			_imgEffect.alpha = 1f - timer;
			// Over 0.4 the side effects drop by about 0.133, from roughly 0.2 to roughly 0.067,
			// while the main effect falls to about 0.6.
			_imgEffect01.alpha = _effect01A - timer / 3;
			_imgEffect02.alpha = _effect02A - timer / 3;
			timer += Global._deltaTime;
			yield return null;
		}
		// Zeroing all three hides any alpha left over when the loop ends before reaching zero.
		_imgEffect.alpha = 0f;
		_imgEffect01.alpha = 0f;
		_imgEffect02.alpha = 0f;
		yield return null;
	}

	private IEnumerator ScaleTween()
	{
		float timer = 0f;
		while (true)
		{
			timer += Global._deltaTime * 3f;
			if (timer >= 4f)
			{
				timer = 4f;
			}
			float _ratio = Mathf.Sin(timer * 10f * Global.PI90);
			_animal.transform.localScale = new Vector3(_animal.transform.localScale.x, 1f + 1f * _ratio, 1f);
			yield return null;
			if (timer == 2f)
			{
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Squashes and stretches the animal in a decaying wobble. The timer grows by four times the
	/// delta and is clamped at 2.
	/// </summary>
	private IEnumerator CoScaleResize()
	{
		float timer = 0f;
		while (true)
		{
			timer += Global._deltaTime * 4f;
			if (timer >= 2f)
			{
				timer = 2f;
			}
			// A sine damped by an exponential. At timer 0.5 the ratio is sin 2 / e¹ ≈ 0.334, so
			// the scale is about (1.134, 0.933); at 2 it is ≈ 0.018, almost back to 1.
			float _ratio = Mathf.Sin(timer * 4f) / Mathf.Exp(timer * 2f);
			_animal.transform.localScale = new Vector3(1f + 0.4f * _ratio, 1f - 0.2f * _ratio, 1f);
			yield return null;
			// Exact equality works because the clamp above assigns 2f exactly.
			if (timer == 2f)
			{
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Bobs the current-HP marker only for repeat copies; first copies have it hidden in Start.
	/// </summary>
	private void Update()
	{
		if (_info != null)
		{
			if (_info._dataUpgrade > 1)
			{
				// |sin| keeps the offset between 0 and 8, so y moves between −186 and −178 at six
				// radians per second.
				_imgHPNow.cachedTransform.localPosition = new Vector3(208f, -186f + Mathf.Abs(Mathf.Sin(Time.time * 6f)) * 8f, 0f);
			}
		}
	}

	/// <summary>
	/// Clearing the static reference lets other code see that no summon window is open.
	/// </summary>
	private void OnDestroy()
	{
		instance = null;
		if (_particle != null)
		{
			UnityEngine.Object.Destroy(_particle.gameObject);
		}
	}

    private void BtnOk()
    {
        // Presses within one second of the last accepted one are ignored, as are presses while a
        // summon request is pending.
        if (Time.time - clickTime < 1) return;
        if (summon) return;
        clickTime = Time.time;
		// The window is destroyed first; then the first matching target, in the order below, is
		// restored.
		ManagerMenu.instance.DestroyWindow(this, false, null);
        // A battle clear window takes priority, then a battle fail window, then the optional
        // detail window. The detail window is opened only if it is not already open.
        if (WindowBattleClear._instance != null)
        {
			WindowBattleClear._instance.gameObject.SetActive(true);
			WindowBattleClear._instance._objBtnOk.gameObject.SetActive(true);
        }
        else if (WindowBattleFail._instance != null)
        {
			WindowBattleFail._instance._devil.gameObject.SetActive(true);
		}
        else if (showDetailWindow)
        {
            if (WindowAnimalDetailInfo.instance == null)
            {
                WindowAnimalDetailInfo._index = _indexAnimal;
                ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false, null);
            }
        }
        // Restarts the music that Awake stopped.
        if (ManagerWorld.instanse != null)
        {
            ManagerWorld.instanse.PlayBGM_setting();
        }
    }

    /// <summary>
    /// Starts a paid summon if the player's cherries cover the current price; otherwise it offers
    /// the cherry shop.
    /// </summary>
    private void BtnSummon()
    {
        if (Time.time - clickTime < 1) return;
        // clickTime is updated before the pending check, so even a blocked press restarts the
        // one-second lockout.
        clickTime = Time.time;
        if (summon) return;
		// The price is the same cdn value that Start showed in _textSummonPrice.
		if(Global._cherry < ManagerCdn.instanse._cdnData.sun)
		{
			if (WindowMessage.instance == null)
			{
				// The message window gets this object and the method name "OnCherryShop" as its
				// yes handler, so that method runs if the player agrees.
				var _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
				_window._textureName = "Cherry";
				_window._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
				_window.receiveObj = gameObject;
				_window.functionYes = "OnCherryShop";
                summon = false;
			}
			return;
		}
        // Set before the request so that later presses are blocked until OnDoneAnimalSummon clears
        // it.
        summon = true;
        MonoSingleton<GachaManager>.Instance.AnimalSummon(false, GachaManager.Type.NORMAL, this.OnDoneAnimalSummon);
	}

    /// <summary>
    /// Handles the GachaManager callback: success reopens the window for the new animal, and any
    /// other state shows a caution message and allows summoning again.
    /// </summary>
    private void OnDoneAnimalSummon(GachaManager.GachaState state, int ano)
    {
        switch (state)
        {
            case GachaManager.GachaState.SUCCESS:
                {
                    this.SummonNewAnimal(ano);
                    break;
                }
            default:
                {
                    var _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                    _window._textureName = "caution";
                    _window._message = Global._instanse.GetString(EString.SUMMON_CANT_GACHA);
                    _window.receiveObj = gameObject;
                    this.summon = false;
                    break;
                }
        }
    }

    /// <summary>
    /// Replaces this window with a fresh one for the new animal. The static fields are written
    /// after this window is destroyed and survive into the new window's Start.
    /// </summary>
    private void SummonNewAnimal(int ano)
    {
        summon = false;
        ManagerMenu.instance.DestroyWindow(this, true, null);
        // Clearing _event makes the new window show both buttons, provided there are more than two
        // battle stage records.
        _event = false;
        _indexAnimal = ano;
        ManagerMenu.instance.OpenWindow("WindowSummon", false, false, null);
        MonoSingleton<ManagerData>.Instance.SendGachaLogGrowthyData(GachaCodeType.Gacha, ano);
    }

    /// <summary>
    /// Closes the summon window and opens the cherry shop unless it is already open.
    /// </summary>
    private void OnCherryShop()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);
        if (WindowCherryShop.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowCherryShop", true, false, null);
        }
    }

	/// <summary>
	/// Replaces useAno with newAno in each of the four slots 0–3 that holds it; several matching
	/// slots are all replaced.
	/// </summary>
	public void ReflehUseAnimalData(int useAno, int newAno)
	{
        for (int i = 0; i < 4; i++)
        {
            if (Global.GetSlot(i) == useAno)
            {
                Global.SetSlot(i, newAno);
            }
        }
    }

	/// <summary>
	/// Clears star and upgrade values on every matching cdn entry, and upgrade and progress on
	/// every matching user animal record.
	/// </summary>
	public void InitAnimalData(int ano)
	{
		int count = ManagerCdn.instanse._animals.data.Count;
		for (int i = 0; i < count; i++)
		{
			if (ManagerCdn.instanse._animals.data[i].ano == ano)
			{
				ManagerCdn.instanse._animals.data[i]._dataStar = 0;
				ManagerCdn.instanse._animals.data[i]._dataUpgrade = 0;
			}
		}
		count = MonoSingleton<ManagerData>.Instance._protoUser.ani.Count;
		for (int i = 0; i < count; i++)
		{
			if (MonoSingleton<ManagerData>.Instance._protoUser.ani[i].ano == ano)
			{
				MonoSingleton<ManagerData>.Instance._protoUser.ani[i].upg = 0;
				MonoSingleton<ManagerData>.Instance._protoUser.ani[i].prog = 0;
			}
		}
	}

	/// <summary>
	/// Refills the stat panel for another animal after the transformation, repeating Start's layout
	/// with a different help message key.
	/// </summary>
	private void SetUI(int _indexAnimal)
	{
		// This local shadows the _info field, so the field still refers to the animal that Start
		// found.
		Protocol_AnimalCdn_ _info = null;
		for (int j = 0; j < ManagerCdn.instanse._animals.data.Count; j++)
		{
			if (ManagerCdn.instanse._animals.data[j].ano == _indexAnimal)
			{
				_info = ManagerCdn.instanse._animals.data[j];
				break;
			}
		}
		_animalName.text = _info.GetName().Replace("\\n", " ");
        if (_info.sType == 2) _spriteItem.spriteName = "animallist_line";
        else if (_info.sType == 1) _spriteItem.spriteName = "animallist_apple";
        else if (_info.sType == 3) _spriteItem.spriteName = "animallist_bomb";
        else if (_info.sType == 4) _spriteItem.spriteName = "animallist_rainbow";
        else if (_info.sType == 7) _spriteItem.spriteName = "animallist_clover";
        _spriteItem.MakePixelPerfect();
		string seedTimeInMinute = string.Format("{0:D2}", _info.GetSeedTime() / 3600);
		seedTimeInMinute += ":" + string.Format("{0:D2}", (_info.GetSeedTime() / 60) % 60);
		_textItem.text = seedTimeInMinute;
        if (_info.GetSkillType() == AnimalSkill.HEAL)
        {
			_objSkill.SetActive(true);
            _imgSkilIcon.spriteName = "skill" + string.Format("{0:D2}", (int)_info.GetSkillType());
            _imgSkilIcon.MakePixelPerfect();
            int _skillCount = _info.GetSkillCount();
            int _skillValue = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar);
            _textSkillValue.text = _skillValue + "%";
            _textSkillMsg.text = Global._instanse.GetString(EString.AniamlSkillMsg_Heal).Replace("[0]", _skillValue.ToString()).Replace("[1]", _skillCount.ToString());
        }
		else if(_info.GetSkillType() == AnimalSkill.BONUS_CRACK)
        {
			_objSkill.SetActive(true);
            _imgSkilIcon.spriteName = "skill" + string.Format("{0:D2}", (int)_info.GetSkillType());
            _imgSkilIcon.MakePixelPerfect();
            int _skillCount = _info.GetSkillCount();
            int _skillValue = _info.GetSkillValue(_info.GetSkillType(), _info._dataStar);
            _textSkillValue.text = _skillValue + "x";
            _textSkillMsg.text = Global._instanse.GetString(EString.AniamlSkillMsg_PowerUP).Replace("[0]", _skillValue.ToString()).Replace("[1]", _skillCount.ToString());
		}		
        _textPower.text = _info.GetPower().ToString();
		if (_info._dataUpgrade == 1)
		{
			_textHp.text = _info.GetLife(0).ToString();
		}
		else
		{
			_textHpNow.text = _info.GetLife(0).ToString();
			_textHp.text = _info.GetLife(-1).ToString();
		}
        _textCrackCount.text = _info.GetCrackCount().ToString();

        // Destroys every cloned star but keeps entry 0, the template, which is then re-added and
        // cloned again for the new cl.
        for (int i = 1; i < listStar.Count; i++)
        {
            GameObject.Destroy(listStar[i].gameObject);
        }
        listStar.Clear();
        _imgStar.transform.localPosition = new Vector3(-140, 0, 0);
        _imgStar.spriteName = "animalstarbig2_0";
        listStar.Add(_imgStar);
        for (int i = 1; i < _info.cl; i++)
        {
            var star = NGUITools.AddChild(_objViewStar, _imgStar.gameObject).GetComponent<UISprite>();
            star.spriteName = "animalstarbig2_0";
            listStar.Add(star);
        }
        for (int i = 0; i < listStar.Count; i++)
        {
            listStar[i].transform.localPosition = new Vector3(-70f * (listStar.Count - 1f) / 2f + i * 70f, 10f, 0f);
        }
		if (_info._dataUpgrade == 1)
		{
			string msg = Global._instanse.GetString(EString.eAnimalSummon_New);
			msg = msg.Replace("[0]", _info.GetName());
			msg = msg.Replace("\\n", " ");
			_textHelp.text = msg;
			_imgArrow.gameObject.SetActive(false);
			_imgHPNow.gameObject.SetActive(false);
		}
		else
		{
			// Uses the upgrade message and prefixes the count with "x", unlike Start's message.
			string msg = Global._instanse.GetString(EString.eAnimalSummon_Upgrade);
			msg = msg.Replace("[0]", _info.GetName());
			msg = msg.Replace("[1]", "x" + _info._dataUpgrade.ToString());
			msg = msg.Replace("\\n", " ");
			_textHelp.text = msg;
		}
        int _star_ = _info._dataStar / 2;
        int _star = _info._dataStar % 2;
        for (int i = 0; i < _star_; i++)
        {
			listStar[i].spriteName = "animalstarbig2_2";
            listStar[i].MakePixelPerfect();
        }
        if (_star != 0)
        {
            listStar[_star_].spriteName = "animalstarbig2_1";
            listStar[_star_].MakePixelPerfect();
        }
		_imgAnimal.mainTexture = Resources.Load("Animal/animalicon" + string.Format("{0:D3}", _indexAnimal)) as Texture;
		_imgAnimal.MakePixelPerfect();
		if (_info._dataUpgrade == 1)
		{
			_textAnimalCount.text = "NEW";
			_textAnimalCount.fontSize = 32;
			_textAnimalCount.color = Color.white;
		}
		else
		{
			_textAnimalCount.text = "x" + _info._dataUpgrade;
		}
		if(_info.IsShinChanEventAnimal())
        {
			_imgCrack.spriteName = "animalinfo_limit_jjang";
            _imgCrack.MakePixelPerfect();
        }
		else if(_info.IsMarukoEventAnimal())
        {
			_imgCrack.spriteName = "animalinfo_limit_maruko";
            _imgCrack.MakePixelPerfect();        
		}
		else
        {
			_imgCrack.spriteName = "animalinfo_limit";
            _imgCrack.MakePixelPerfect();        
		}
	}
    
    /// <summary>
    /// Runs only when the shown animal is the target and its upgrade count is 3. It swaps the
    /// skeleton, then moves the stars and sets a fresh first copy on the change animal.
    /// </summary>
    private IEnumerator UpgradeAnimal(int targetAno, int changeAno)
    {
        if (_info.ano == targetAno && _info._dataUpgrade == 3)
        {
            // The slot change happens before any animation, so slot data already points at the new
            // animal while the transformation plays.
            MonoSingleton<ManagerData>.Instance.ChangeSlotAno(targetAno, changeAno);
            endEvent = false;
            yield return new WaitForSeconds(0.5f);
            var eUpgrade = ChangeUpgradeAnimal(changeAno);
            while (eUpgrade.MoveNext())
            {
                yield return eUpgrade.Current;
            }
            int targetAniIndex = 0;
			int changeAniIndex = 0;

			// Scans the whole list; if an ano occurs more than once, the last match wins.
			for (int i = 0; i < ManagerCdn.instanse._animals.data.Count;i++)
			{
				if (ManagerCdn.instanse._animals.data[i].ano == targetAno)
				{
					targetAniIndex = i;
				}
				if (ManagerCdn.instanse._animals.data[i].ano == changeAno)
				{
					changeAniIndex = i;
				}
			}

            // The change animal inherits the target's stars with an upgrade count of 1, and the
            // target is reset to zero stars and no copies.
            ManagerCdn.instanse._animals.data[changeAniIndex]._dataStar = ManagerCdn.instanse._animals.data[targetAniIndex]._dataStar;
            ManagerCdn.instanse._animals.data[changeAniIndex]._dataUpgrade = 1;
            ManagerCdn.instanse._animals.data[targetAniIndex]._dataUpgrade = 0;
            ManagerCdn.instanse._animals.data[targetAniIndex]._dataStar = 0;
            // SetUI must come after the data copy because it reads the new star and upgrade
            // values.
            SetUI(changeAno);
            // Updating the static index makes BtnOk open the detail window for the new animal.
            _indexAnimal = changeAno;
            // If the target was the profile's planted animal, the change animal takes its place.
            if (MonoSingleton<ManagerData>.Instance._myProfile._slot == targetAno)
            {
                MonoSingleton<ManagerData>.Instance.ChangePlantAnimal(changeAno);
            }
            yield return new WaitForSeconds(1f);
        }
        yield return null;
    }

    /// <summary>
    /// Only animal 973 under the Japanese language gets font size 27; every other case keeps the
    /// prefab size.
    /// </summary>
    private void SetAnimalNameFontSize()
    {
        if (_info.ano == 973 && Global.systemLanguage == CurrLang.eJapan)
        {
            _animalName.fontSize = 27;
        }
    }

    /// <summary>
    /// Spins the old skeleton out by squashing its width, flashes the light effect, and loads the
    /// new skeleton. It then spins the new one in and drops it with a bouncing settle, timing
    /// effects, sound and particles inside the final loop.
    /// </summary>
    private IEnumerator ChangeUpgradeAnimal(int changeAno)
    {
        #region animal data self rotate animation
        // 360·10 degrees about y is ten full turns in one second, eased by _startCurve.
        _animal.gameObject.AddComponent<TweenRotation>();
        TweenRotation tw = _animal.GetComponent<TweenRotation>();
        tw.duration = 1;
        tw.style = UITweener.Style.Once;
        tw.to = new Vector3(0, 360 * 10, 0);
        tw.animationCurve = _startCurve;
        yield return null;
        _animal.gameObject.AddComponent<TweenScale>();
        TweenScale ts = _animal.GetComponent<TweenScale>();
        ts.duration = 1;
        ts.style = UITweener.Style.Once;
        // Only x goes to zero, so the spin ends with the animal flattened edge-on.
        ts.to = new Vector3(0, 1, 0);
        yield return null;
        _animal.gameObject.AddComponent<TweenPosition>();
        TweenPosition tp = _animal.GetComponent<TweenPosition>();
        tp.duration = 1;
        tp.style = UITweener.Style.Once;
        tp.from = _animal.transform.localPosition;
        tp.to = _animal.transform.localPosition + Vector3.up * 10;
        yield return null;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CoLightEffectFadeIn());
        float timer = 0f;

        Global.AudioPlay(Global._instanse._audioTransformShinChan, AudioPriority.eSystem);
        yield return new WaitForSeconds(0.5f);
        // The old skeleton is destroyed and a new one is loaded at the default spot, raised by 20,
        // fully visible and running.
        UnityEngine.Object.Destroy(_animal.gameObject);
        _animal = null;
        LoadAnimal(changeAno);
        // The new skeleton starts with zero width so the TweenScale below can widen it from
        // edge-on.
        _animal.transform.localScale = new Vector3(0, 1, 0);
        _animal.skeleton.a = 1f;
        _animal.transform.localPosition = _animal.transform.localPosition + Vector3.up * 20;
        _animal.state.TimeScale = 1f;
        _animal.gameObject.AddComponent<TweenRotation>();
        tw = null;
        tw = _animal.GetComponent<TweenRotation>();
        tw.duration = 0.6f;
        tw.style = UITweener.Style.Once;
        tw.to = new Vector3(0, 360 * 10, 0);
        tw.animationCurve = _endCurve;
        yield return null;
        _animal.gameObject.AddComponent<TweenScale>();
        ts = null;
        ts = _animal.GetComponent<TweenScale>();
        ts.duration = 0.6f;
        ts.style = UITweener.Style.Once;
        ts.from = new Vector3(0, 1, 0);
        ts.to = new Vector3(1, 1, 1);
        yield return null;

        timer = 0;
        yield return new WaitForSeconds(0.6f);

        // The base position is 30 below the raised spot, so an offset of 30 at timer 0 starts
        // exactly where the tween left the animal.
        Vector3 pos = _animal.transform.localPosition + Vector3.down * 30;
        timer = 0;
        bool ani = false, particle = false, effect01 = false;

        while (true)
        {
            timer += Global._deltaTime;
            if (timer > 1f) break;
            if (timer > 0.15f && !effect01)
            {
                effect01 = true;
                // At 0.15 the chapter clear effect is instantiated, nudged 0.2 up, and the stage
                // clear sound plays.
                var effectCoin = GameObject.Instantiate(ManagerWorld.instanse._objEffectChapterClear) as GameObject;
                effectCoin.transform.localPosition += Vector3.up * 0.2f;
                Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
            }
            if (timer > 0.2f && !ani)
            {
                ani = true;
                // At 0.2 the squash-and-stretch wobble starts in parallel with the bounce.
                StartCoroutine(CoScaleResize());
            }
            if (timer > 0.5f && !particle)
            {
                particle = true;
                _particle = GameObject.Instantiate(ManagerMenu.instance._objParticleSummon) as GameObject;
                // Setting sharedMaterial changes the render queue on the shared material itself,
                // so every renderer using it draws at 4500.
                _particle.transform.GetChild(0).gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 4500;
                _particle.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            // A damped |cos| bounce. At timer 0.25 the offset is 0, and at 0.5 it is 30/e¹·²⁵ ≈
            // 8.6, ending near 30·|cos 2π|/e²·⁵ ≈ 2.5.
            _animal.transform.localPosition = pos + Vector3.up * 30 * Mathf.Abs(Mathf.Cos(2*timer*Mathf.PI)) / Mathf.Exp(timer * 2.5f);
            yield return null;
        }
        // Marks the transformation finished once the one-second bounce loop has ended.
        endEvent = true;
        yield return null;
        #endregion
    }
}
