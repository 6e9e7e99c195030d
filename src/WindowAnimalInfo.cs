/*
 * Lists the player's animals in scroll pages of nine and handles choosing one for the main slot or
 * a race slot, along with the normal and premium summon buttons. Start builds listAnimalCdn from
 * the ManagerCdn animal data, filters and sorts it, and then gives OnGetItemCount and OnUpdateItem
 * to the CUIListView, which uses them to count and fill pages. SelectAnimal starts
 * CoChangePlantAnimal, which queues a setSlot.php command and waits until
 * CommandDelegate_ChangePlantAnimal sets changePlantAnimal before it writes local slot data and
 * closes. Both summon buttons share the summon flag, and their GachaManager results go either to
 * SummonNewAnimal or to a caution message. BtnClose reopens the window that the static _liveWindow
 * flags point to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WindowAnimalInfo : WindowBase
{
    /// <summary>
    /// UpdateDescriptionTexture prefixes this name with PremiumGacha/ and a language folder, for
    /// example PremiumGacha/Jp/gachyaeventbox.
    /// </summary>
    private const string PREMIUM_GACHA_DESCRIPTION_TEXTURE_NAME = "gachyaeventbox";
    public CUIListView listView;

    #region Variables

    public static WindowAnimalInfo instance = null;
    public UIPanel _panel;
    public UISprite _imgBG;

    /// <summary>
    /// UpdateGachaButtonPosition uses the extension position (x -155) while a premium gacha event
    /// is on and the default position (x -3) otherwise. The y value stays at -374 in both cases.
    /// </summary>
    static readonly Vector2 GACHA_BUTTON_DEFAULT_POSITION = new Vector2(-3,   -374);
    static readonly Vector2 GACHA_BUTTON_EXTENSION_POSITION = new Vector2(-155, -374);

    /// <summary>
    /// Holds the Time.time of the last accepted BtnClose. Any press within 0.5 s of it is ignored.
    /// </summary>
    float _clickTimer = 0;
    public UILabel _labelTitle;
    public UILabel _textInfo;
    public AnimalsInfo _animalInfo;
    public AnimalsInfoList _animalInfoList;
    public GameObject _grid;
    public List<AnimalsInfoList> _listAnimalInfoList = new List<AnimalsInfoList>();
    public GameObject _objMessage;
    public Transform _collideDown;
    [System.NonSerialized]
    public bool _fromPauseWindow = false;
    /// <summary>
    /// Set by the setSlot.php callback when it succeeds. CoChangePlantAnimal polls it every frame.
    /// </summary>
    bool changePlantAnimal = false;
    /// <summary>
    /// True while a gacha request is in flight, and both summon buttons return early while it is
    /// set. A failure result or SummonNewAnimal clears it.
    /// </summary>
    bool summon = false;
    [System.NonSerialized]
    public bool battleMode = false;

    public UILabel _textSummonMsg;
    public GameObject _objClippedPanel, _objArrow;
    /// <summary>
    /// The filtered, sorted animals shown by the list view. Page p shows entries 9p through 9p+8.
    /// </summary>
    List<Protocol_AnimalCdn_> listAnimalCdn = new List<Protocol_AnimalCdn_>();

    /// <summary>
    /// Copied into WindowSummon._event: true after a premium summon and false after a normal one.
    /// </summary>
    bool eventSummon = false;

    [SerializeField]
    GameObject gachaButtonObj;
    [SerializeField]
    UILabel gachaButtonTitleLabel;
    [SerializeField]
    UILabel gachaButtonPriceLabel;
    [SerializeField]
    UISprite gachaButtonDiscountSprite;
    [SerializeField]
    GameObject premiumGachaButtonObj;
    [SerializeField]
    UILabel premiumGachaButtonTitleLabel;
    [SerializeField]
    UILabel premiumGachaButtonPriceLabel;
    [SerializeField]
    UISprite premiumGachaButtonDiscountSprite;
    [SerializeField]
    UITexture premiumGachaButtonDescriptionTexture;
    [SerializeField]
    UISprite premiumGachaButtonBackgroundSprite;

    /// <summary>
    /// These statics are shared by every instance. _type selects the SelectAnimal branch, and
    /// _slotIndex is the target slot: 0 means the main slot, and n means race slot n-1 through
    /// Global.SetSlot.
    /// </summary>
    public static AnimalListType _type = AnimalListType.eChangePlantSlot;
    public static int _slotIndex = 0;
    [System.NonSerialized]
    public static bool changeMode = true;

    Vector3 startPos = new Vector3(5.0f, 0f, 0f);
    #endregion

    #region Awake&Start

    void Awake()
    {
        base.Awake();
        instance = this;
    }

    void Start()
    {
        base.Start();
        _labelTitle.text = Global._instanse.GetString(EString.BattleAnimalList_Title);
        _textSummonMsg.text = Global._instanse.GetString(EString.ANIMAL_MSG_EDIT);
        UpdateUI();

        // Within this class, battleMode is set to true only here, from the race or battle-stage
        // live flags.
        if (WindowBase._liveWindowReadyRace || WindowBase._liveWindowBattleStage)
            battleMode = true;

        // Cleared when the window opens. SummonNewAnimal, OnGemShop and OnCherryShop set it back
        // to true when they leave for another window.
        WindowBase._liveWindowAnimalInfo = false;

		// Decides further down whether both gacha buttons stay visible or the message layout
		// replaces them.
		bool bEvent_animal_auto_upgrade = Global.EnableBattle();

        // Entries with ano 999 or above are skipped, and an entry is considered only if op or
        // _dataUpgrade is positive. If its ano appears as a value in _dicEventUpgradeAnimal, the
        // entry is dropped when the data entry whose ano is the matching key has _dataUpgrade
        // above zero. Example: with the dictionary {12 -> 5} and animal 12 at _dataUpgrade 1,
        // animal 5 is hidden.
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano >= 999)
                continue;

            if (ManagerCdn.instanse._animals.data[i].op > 0 ||
                ManagerCdn.instanse._animals.data[i]._dataUpgrade > 0)
            {
                if (!MonoSingleton<ManagerData>.Instance._dicEventUpgradeAnimal.ContainsValue(ManagerCdn.instanse._animals.data[i].ano))
                {
                    listAnimalCdn.Add(ManagerCdn.instanse._animals.data[i]);
                }
                else
                {
                    int indexUpgrad = -1;
                    int tempAno = ManagerCdn.instanse._animals.data[i].ano;

                    int tempInt = -1;
                    // Reverse lookup that takes the first key whose value is this animal's ano.
                    foreach (int ano in MonoSingleton<ManagerData>.Instance._dicEventUpgradeAnimal.Keys)
                    {
                        if (MonoSingleton<ManagerData>.Instance._dicEventUpgradeAnimal[ano] == tempAno)
                        {
                            tempInt = ano;
                            break;
                        }
                    }

                    // Finds the index of the data entry whose ano equals that key.
                    for (int j = 0; j < ManagerCdn.instanse._animals.data.Count; j++)
                    {
                        if (ManagerCdn.instanse._animals.data[j].ano == tempInt)
                        {
                            indexUpgrad = j;
                            break;
                        }
                    }

                    if (ManagerCdn.instanse._animals.data[indexUpgrad]._dataUpgrade > 0)
                        continue;
                    else
                        listAnimalCdn.Add(ManagerCdn.instanse._animals.data[i]);
                }
            }
        }

        // Sorting happens before the list view is initialised, so the pages follow the sorted
        // order.
        listAnimalCdn.Sort(Protocol_AnimalCdn_.CompareAnimalAno);

        // The list view gets its page count from OnGetItemCount and the content of each page from
        // OnUpdateItem.
        listView.OnUpdateItem = OnUpdateItem;
        listView.OnGetItemCount = OnGetItemCount;
        listView.Init();

        // Without battle enabled, both gacha buttons are hidden. The clipped panel, arrow and
        // background then move to fixed positions around _objMessage, which shows
        // AnimalInfo_Message.
        if (!bEvent_animal_auto_upgrade)
        {
            gachaButtonObj.gameObject.SetActive(false);
            premiumGachaButtonObj.gameObject.SetActive(false);

            _objClippedPanel.transform.localPosition = new Vector3(0.5f, -80.7f, 0f);
            _objArrow.transform.localPosition = new Vector3(0f, -121f, 0f);
            _objMessage.gameObject.SetActive(true);
            _textInfo.text = Global._instanse.GetString(EString.AnimalInfo_Message);
            _imgBG.transform.localPosition = new Vector3(0f, -80.38f, 0f);
        }
    }

    /// <summary>
    /// Fills the normal button with its title, its price from sun and a discount badge when suE is
    /// positive. During a premium event, the premium button gets its localized texture, title and
    /// price, and it is greyed out unless the user's isPremiumGachaEnable is 1. Outside an event
    /// the premium button is hidden. The premium discount badge and the normal button's position
    /// are then set from the same _cdnData.
    /// </summary>
    void UpdateUI()
    {
        SetGachaButtonTitle(Global._instanse.GetString(EString.Animal_BtnAnimalSummon));
        SetGachaButtonPrice();
        GachaButtonDiscountEnable((ManagerCdn.instanse._cdnData.suE > 0));

        if (ManagerCdn.instanse._cdnData.isPremiumGachaEvent > 0)
        {
            UpdateDescriptionTexture();
            SetPremiumGachaButtonTitle(Global._instanse.GetString(EString.PREMIUM_GACHA_BUTTON_TITLE));
            SetPremiumGachaButtonPrice();

            if (MonoSingleton<ManagerData>.Instance._protoUser.isPremiumGachaEnable != 1)
            {
                PremiumGachaButtonEnable(false);
            }
        }
        else
        {
            PremiumGachaButtonInvisible(false);
        }

        PremiumGachaButtonDiscountEnable((ManagerCdn.instanse._cdnData.isPremiumDiscount > 0));

        UpdateGachaButtonPosition((ManagerCdn.instanse._cdnData.isPremiumGachaEvent > 0));

    }

    void UpdateGachaButtonPosition(bool isPremiumGachaEvent)
    {
        gachaButtonObj.transform.localPosition = isPremiumGachaEvent ? GACHA_BUTTON_EXTENSION_POSITION : GACHA_BUTTON_DEFAULT_POSITION;
    }

    void SetGachaButtonPrice() {
        gachaButtonPriceLabel.text = ManagerCdn.instanse._cdnData.sun.ToString();
    }

    void SetPremiumGachaButtonPrice()
    {
        premiumGachaButtonPriceLabel.text = ManagerCdn.instanse._cdnData.sup.ToString();
    }

    void SetGachaButtonTitle(string desc ) {
        gachaButtonTitleLabel.text = desc;
    }

    void SetPremiumGachaButtonTitle(string desc)
    {
        premiumGachaButtonTitleLabel.text = desc;
    }


    void GachaButtonDiscountEnable(bool enable ) {
        gachaButtonDiscountSprite.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Passing false hides the whole premium button object.
    /// </summary>
    void PremiumGachaButtonInvisible(bool enable)
    {
        premiumGachaButtonObj.SetActive(enable);
    }

    /// <summary>
    /// Picks a language folder from Global.systemLanguage and falls back to En/ for any language
    /// not listed. It then loads the texture from Resources and resizes the widget to the texture's
    /// pixel size.
    /// </summary>
    void UpdateDescriptionTexture()
    {
        string lang;
        switch(Global.systemLanguage)
        {
            case CurrLang.eJapan:
                lang = "Jp/";
                break;
            case CurrLang.eTaiwan:
                lang = "Ta/";
                break;
            case CurrLang.eThailand:
                lang = "Th/";
                break;
            default:
                lang = "En/";
                break;
        }

        premiumGachaButtonDescriptionTexture.mainTexture = Resources.Load<Texture2D>("PremiumGacha/" + lang + PREMIUM_GACHA_DESCRIPTION_TEXTURE_NAME);
        premiumGachaButtonDescriptionTexture.MakePixelPerfect();
    }

    /// <summary>
    /// The sprite shows whether the button is enabled (butTile1 or BT_big_gray). Toggling the
    /// BoxCollider decides whether the button can still receive clicks.
    /// </summary>
    void PremiumGachaButtonEnable(bool enable)
    {
        if (enable)
        {
            premiumGachaButtonBackgroundSprite.spriteName = "butTile1";
            premiumGachaButtonObj.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            premiumGachaButtonBackgroundSprite.spriteName = "BT_big_gray";
            premiumGachaButtonObj.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void PremiumGachaButtonDiscountEnable(bool enable)
    {
        premiumGachaButtonDiscountSprite.gameObject.SetActive(enable);
    }

    /// <summary>
    /// OnPremiumGachaClick names this method as the WindowMessage functionYes target when gems run
    /// short. It closes this window, opens the gem shop if none is open, and sets
    /// _liveWindowAnimalInfo.
    /// </summary>
    void OnGemShop()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);

        if (WindowGemShop.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowGemShop", true, false, null);
        }
        WindowBase._liveWindowAnimalInfo = true;
    }

    #endregion

    #region Scroll방식

    /// <summary>
    /// Fills page index with up to nine ano values, entries 9*index through 9*index+8, clamped to
    /// the end of the list. Example: with 20 animals, page 2 gets entries 18 and 19. It then calls
    /// CreateAnimalsInfo with the page's first entry index.
    /// </summary>
    public void OnUpdateItem(int index, GameObject obj)
    {
        AnimalsInfoList animalInfoList = obj.GetComponent<AnimalsInfoList>();
        animalInfoList.Init();
        // 9개씩 페이지에 넣음

        int firstStart = index * 9;
        int lastStart = firstStart + 9;

        if (lastStart >= listAnimalCdn.Count)
            lastStart = listAnimalCdn.Count;

        for (int i = firstStart; i < lastStart; i++)
        {
            if (listAnimalCdn[i].ano != 999)
            {
                animalInfoList._listAnimalIndex.Add(listAnimalCdn[i].ano);
            }
        }

        if (index < listAnimalCdn.Count)
            animalInfoList.CreateAnimalsInfo(index * 9, 3);
        else
            animalInfoList.CreateAnimalsInfo(index * 9, listAnimalCdn.Count % 9);
    }

    /// <summary>
    /// Returns count / 9 rounded up. Examples: 20 animals give 2 full pages plus a remainder of 2,
    /// so 3 pages; 18 give exactly 2; 0 give 0.
    /// </summary>
    public int OnGetItemCount()
    {
        int count = listAnimalCdn.Count;
        int totalPage = count / 9;
        int remainders = count % 9;
        // 나머지가 0보다 크면 페이지 추가
        if (remainders > 0)
        {
            return totalPage + 1;
        }
        else
        {
            return totalPage;
        }
    }

    #endregion

    #region UI_Events

    void BtnStart()
    {
    }

    void BtnClose()
    {
        if (Time.time - _clickTimer < 0.5f)
            return;
        _clickTimer = Time.time;

        // The window destroys itself first and then reopens the window it came from. The
        // _fromPauseWindow path and the flag chain below are checked independently, so both can
        // try to open WindowReady.
        ManagerMenu.instance.DestroyWindow(this, false, null);

        changeMode = false;

        if (_fromPauseWindow)
        {
            if (WindowReady.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
            }
            this._fromPauseWindow = false;
        }

        // Only the first set flag counts, in the order race, battle stage, ready, bingo. Bingo
        // passes false as the second OpenWindow argument, while the others pass true.
        if (WindowBase._liveWindowReadyRace)
        {
            if (WindowReadyRace.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReadyRace", true, false, null);
            }
        }
        else if (WindowBase._liveWindowBattleStage)
        {
            if (WindowBattleStage._instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowBattleStage", true, false, null);
            }
        }
        else if (WindowBase._liveWindowReady)
        {
            if (WindowReady.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
            }
        }
        else if (WindowBase._liveWindowBingo)
        {
            if (WindowBingo.instance == null)
            {
                ManagerMenu.instance.OpenWindow("WindowBingo", false, false, null);
            }
        }
    }

    #endregion

    #region Destroy

    void OnDestroy()
    {

    }

    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    #endregion

    #region FUNC

    /// <summary>
    /// For the plant-slot type, choosing the animal already in _myProfile._slot just closes the
    /// window. Any other choice, and every race-slot choice, goes through CoChangePlantAnimal, but
    /// only the plant-slot path passes onDone on. Any other _type does nothing.
    /// </summary>
    public void SelectAnimal(int in_index, Action onDone = null)
    {
        if (_type == AnimalListType.eChangePlantSlot)
        {
            if (MonoSingleton<ManagerData>.Instance._myProfile._slot == in_index)
            {
                ManagerMenu.instance.DestroyWindow(this, false, null);
            }
            else
            {
                StartCoroutine(CoChangePlantAnimal(in_index, onDone));
            }
        }
        else if (_type == AnimalListType.eChangeRaceSlot)
        {
            StartCoroutine(CoChangePlantAnimal(in_index));
        }
    }

    System.Collections.IEnumerator CoChangePlantAnimal(int in_animalIndex, Action onDone = null)
    {
        changePlantAnimal = false;

        // The command data is ",ano,slot,time" with a leading comma. For example, animal 7, slot 0
        // and time 1000 give ",7,0,1000".
        string data = string.Empty;
        int time = 0;
        for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == in_animalIndex)
            {
                // time is the seed time of the matching animal plus Global.GetTime(). It stays 0
                // if no data entry has that ano.
                time = ManagerCdn.instanse._animals.data[i].GetSeedTime() + Global.GetTime();
                break;
            }
        }
        data += "," + in_animalIndex;
        data += "," + _slotIndex;
        data += "," + time;
        // The server's reply arrives in CommandDelegate_ChangePlantAnimal, which releases the wait
        // below.
        ManagerCommand.instanse.AddCommend("setSlot.php", data, CommandDelegate_ChangePlantAnimal, 0.5f);

        // 이미 장착된 캐릭터이면 메인 혹은 레이스 슬롯에서 해제
        if (_type == AnimalListType.eChangeRaceSlot)
        {
            // Before the reply arrives, this clears the first of the five race slots that already
            // holds the animal, unless that slot is the one being set. Index i corresponds to
            // _slotIndex i+1, and animal 0 is never cleared. Example: animal 4 is in index 1 and
            // _slotIndex is 3, so index 1 becomes 0.
            for (int i = 0; i < 5; i++)
            {
                if (Global.GetSlot(i) == in_animalIndex && in_animalIndex > 0 && _slotIndex != i + 1)
                {
                    Global.SetSlot(i, 0);
                    break;
                }
            }
        }


        // Waits one frame at a time. If the command never reports 1, the coroutine keeps waiting.
        while (changePlantAnimal == false)
        {
            yield return null;
        }
        // 메인 캐릭터 변경

        if (_slotIndex == 0)
        {
            // Writes the main slot to both _protoUser and _myProfile, stores the grow timestamp
            // and refreshes animal state.
            MonoSingleton<ManagerData>.Instance._protoUser.slot = in_animalIndex;
            MonoSingleton<ManagerData>.Instance._myProfile._slot = in_animalIndex;
            MonoSingleton<ManagerData>.Instance._myProfile._growTs = time;
            AnimalState.ChangeAll();
        }
        // 레이스 캐릭터 변경
        else
        {
            // A _slotIndex of n writes race slot n-1.
            Global.SetSlot(_slotIndex - 1, in_animalIndex);
        }

        // Closes any open detail window, waits 0.1 s, runs onDone, and then closes through
        // BtnClose so the previous window reopens. BtnClose's 0.5 s debounce applies here as well.
        if (WindowAnimalDetailInfo.instance != null)
        {
            WindowAnimalDetailInfo.instance.BtnClose();
        }
        yield return new WaitForSeconds(0.1f);

        if ( onDone != null )
            onDone();

        BtnClose();
        yield return null;
    }

    /// <summary>
    /// Only a result of 1 releases the waiting coroutine. Any other result leaves changePlantAnimal
    /// false.
    /// </summary>
    private void CommandDelegate_ChangePlantAnimal(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            changePlantAnimal = true;
        }
    }

    #endregion

    /// <summary>
    /// Clicks are throttled by Global.CanClickButton and InitClickTime, and summon blocks a second
    /// request. If Global._jewel is below the premium price sup, a WindowMessage offers OnGemShop;
    /// otherwise GachaManager receives a PREMIUM request.
    /// </summary>
    public void OnPremiumGachaClick()
    {
        if(!Global.CanClickButton())
        {
            return;
        }

        Global.InitClickTime();

        if (summon == true)
            return;

        if (Global._jewel < ManagerCdn.instanse._cdnData.sup)
        {
            GameObject winObj = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null);
            WindowMessage _msg = winObj.GetComponent<WindowMessage>();
            _msg._textureName = "Gem";
            _msg._message = Global._instanse.GetString(EString.eMessageBox__EmptyJewel);
            _msg.receiveObj = this.gameObject;
            _msg.functionYes = "OnGemShop";
            this.summon = false;
        }
        else
        {
            summon = true;
            MonoSingleton<GachaManager>.Instance.AnimalSummon(false, GachaManager.Type.PREMIUM, OnPremiumGachaRequestComplete);
        }
    }

    /// <summary>
    /// Follows the same flow as the premium button, but with cherries, the sun price and
    /// OnCherryShop.
    /// </summary>
    public void BtnSummon()
    {
        if (!Global.CanClickButton())
        {
            return;
        }

        Global.InitClickTime();

        if (summon == true)
            return;

        if (Global._cherry < ManagerCdn.instanse._cdnData.sun)
        {
            GameObject winObj = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null);
            WindowMessage _msg = winObj.GetComponent<WindowMessage>();
            _msg._textureName = "Cherry";
            _msg._message = Global._instanse.GetString(EString.eMessageBox__EmptyCherry);
            _msg.receiveObj = this.gameObject;
            _msg.functionYes = "OnCherryShop";
            this.summon = false;
        }
        else
        {
            summon = true;
            MonoSingleton<GachaManager>.Instance.AnimalSummon(false, GachaManager.Type.NORMAL, this.OnDoneAnimalSummon);
        }
    }

    /// <summary>
    /// On success the animal is summoned with eventSummon false. Any other state shows the
    /// SUMMON_CANT_GACHA caution and clears summon so both buttons respond again.
    /// </summary>
    private void OnDoneAnimalSummon(GachaManager.GachaState state, int ano)
    {
        if (state == GachaManager.GachaState.SUCCESS)
        {
            this.eventSummon = false;
            this.SummonNewAnimal(ano);
        }
        else
        {
            GameObject winObj = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null);
            WindowMessage _msg = winObj.GetComponent<WindowMessage>();
            _msg._textureName = "caution";
            _msg._message = Global._instanse.GetString(EString.SUMMON_CANT_GACHA);
            _msg.receiveObj = this.gameObject;
            this.summon = false;
        }
    }

    /// <summary>
    /// On success this also marks the premium gacha as used locally (isPremiumGachaEnable 0) and
    /// greys out the button, matching the check in UpdateUI.
    /// </summary>
    void OnPremiumGachaRequestComplete(GachaManager.GachaState state, int ano)
    {
        if (state == GachaManager.GachaState.SUCCESS)
        {
            eventSummon = true;
            SummonNewAnimal(ano);
            MonoSingleton<ManagerData>.Instance._protoUser.isPremiumGachaEnable = 0;
            PremiumGachaButtonEnable(false);
        }
        else
        {
            GameObject winObj = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null);
            WindowMessage _msg = winObj.GetComponent<WindowMessage>();
            _msg._textureName = "caution";
            _msg._message = Global._instanse.GetString(EString.SUMMON_CANT_GACHA);
            _msg.receiveObj = this.gameObject;
            this.summon = false;
        }
    }

    /// <summary>
    /// Clears summon and sets _liveWindowAnimalInfo. If no WindowSummon exists, it hands over the
    /// event flag and ano through WindowSummon's statics, opens that window, and destroys this one
    /// in the OpenWindow callback. If a WindowSummon already exists, nothing opens and this window
    /// stays.
    /// </summary>
    private void SummonNewAnimal(int ano)
    {
        summon = false;
        WindowBase._liveWindowAnimalInfo = true;

        if (WindowSummon.instance == null)
        {
            WindowSummon._event = eventSummon;
            WindowSummon._indexAnimal = ano;

            ManagerMenu.instance.OpenWindow("WindowSummon", false, false,
                () =>
                {
                    ManagerMenu.instance.DestroyWindow(this, false, null);
                });
        }
    }
    
    /// <summary>
    /// BtnSummon names this method as the WindowMessage yes target. It does for the cherry shop
    /// what OnGemShop does for the gem shop.
    /// </summary>
    private void OnCherryShop()
    {
        ManagerMenu.instance.DestroyWindow(this, false, null);

        if (WindowCherryShop.instance == null)
        {
            ManagerMenu.instance.OpenWindow("WindowCherryShop", true, false, null);
        }
        WindowBase._liveWindowAnimalInfo = true;
    }
}
