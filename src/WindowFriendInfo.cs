/*
 * Shows a player's profile popup (name, photo, flower and stage counts, battle record, owned
 * animals and decorations) and, on the player's own profile, lets them choose a featured animal
 * and decoration and save the choice. Awake reads the static _data and _data02, which must be set
 * before the window is created, and copies their lists and selections into fields. Start wires two
 * paged list views to these lists, lays out the UI, and scrolls to the page holding the current
 * selection. Selection setters and the check toggle rerun the Reflesh methods, which redraw
 * titles, item highlights and images. BtnOk sends the choice to the server and waits for the reply
 * before closing, and BtnSendMessage leads through a confirm window to a clover request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class WindowFriendInfo : WindowBase {
    #region private variable
    /// <summary>
    /// Added to the animal list's scroll limit in Start; it must match the list's clip origin so
    /// the right arrow hides on the last page.
    /// </summary>
    private float animalArrowOffset = -3f;
    /// <summary>
    /// Added to the decoration list's scroll limit in Start, giving 18 extra units beyond the last
    /// 630-wide page.
    /// </summary>
    private float toyArrowOffset = 18f;

    /// <summary>
    /// Largest decoration-panel clip offset x before the right arrow hides; set once in Start from
    /// the page count.
    /// </summary>
    private float toyArrowMaxSize;
    private float arrowMaxSize;

    private string animalPath = "Animal/";

    private string bonusDecoPath = "world/BonusDeco/";
    private string normalDecoPath = "world/Class/";
    #endregion

    #region public variable
    // UI variable
    public UIPanel toyPanel, animalPanel;
    int toyListCount, animalListCount;

    public GameObject objToyLeftArrow, objToyrightArrow;
    public GameObject objAnimalLeftArrow, objAnimalRightArrow;

    public UITexture _imgAniaml;

    /// <summary>
    /// Stay at -1 until Awake copies the shown profile's saved choices into them.
    /// </summary>
    public int selectToyIdx = -1;
    public int selectToyLev = -1;
    public int selectAni = -1;

    /// <summary>
    /// 1 shows the chosen decoration; 0 shows the class image derived from the flower count
    /// instead.
    /// </summary>
    public int chkToy = 1;
    public bool EnableToyCheck() {
        if(chkToy == 1) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the shown profile is the local player's; only then do selections, highlights and
    /// saving apply.
    /// </summary>
    public bool myData = false;
    public UISprite _imgDecoBGOut;
    public GameObject _objBtnCheckDeco;
    public UISprite _imgSignCheck;
    public UILabel _textTitleAni;
    public UILabel _textTitleToy;
    public UILabel _textCheckButton;

    [NonSerialized]
    public Transform _transform;
    public UILabel _textName;
    public UITexture _imgPhoto;
    public UITexture _imgClass;
    public UILabel _textStageCount;
    public UILabel _textFlowerCount;
    public UILabel _textBattleCount;
    public UILabel _textMsg;


    public GameObject _objSendClover;
    public UISprite _imgSendClover;

    /// <summary>
    /// Static inputs filled in before the window opens, since Awake reads them at once.
    /// </summary>
    [NonSerialized]
    public static UserProfile _data;
    public static Protocol_FriendInfo _data02;

    public CUIListView listViewAnimal, listViewDeco;

    /// <summary>
    /// Rises from 0 to 1 with flat ends; CoAnimalMakeEffect uses it to grow a spawned animal from
    /// nothing.
    /// </summary>
    public AnimationCurve _curveScale = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    /// <summary>
    /// Both lists are replaced in Awake by the lists from _data02, so these initial empty lists are
    /// not kept.
    /// </summary>
    public List<Protocol_ToyList_> _toyList = new List<Protocol_ToyList_>();
    public List<ProtocolProfileAnimalList> _aniList = new List<ProtocolProfileAnimalList>();

    #endregion

    #region private variable

    List<RankIconBlock> _listRankBlock = new List<RankIconBlock>();
    List<SkeletonAnimation> _listAnimal = new List<SkeletonAnimation>();

    private Texture _photoTexture;

    public GameObject _rankBlock;

    private int isProfilePopupView;

    private float _clickTime = 0;

    public ItemRank _itemRank;
    private bool sendClover = false;
    /// <summary>
    /// Polled by CoBtnOK; CommandDelegate_SendProfile sets it whatever the result.
    /// </summary>
    private bool endSendProfile = false;

    /// <summary>
    /// Filled as the list views build their pages; the Reflesh methods walk these to mark the
    /// selected entry.
    /// </summary>
    public List<ItemDecoList> toyPanelList = new List<ItemDecoList>();
    public List<ItemListInfo> animalPanelList = new List<ItemListInfo>();

    #endregion

    public static WindowFriendInfo _instance = null;

    /// <summary>
    /// True when the shown profile's _mid equals the local player's _mid.
    /// </summary>
    bool IsMyInfo() {
        if (_data._mid == MonoSingleton<ManagerData>.Instance._myProfile._mid) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Selections come from the shown profile; a toy index or level of zero or less becomes 1, so
    /// the decoration lookup always has a valid key.
    /// </summary>
    private void Awake() {
        base.Awake();

        _instance = this;
        _transform = transform;

        selectAni = _data._bestAnimal;
        selectToyIdx = _data.idxSelectToy;
        selectToyLev = _data.levSelectToy;

        if(selectToyIdx <= 0) {
            selectToyIdx = 1;
        }
        if(selectToyLev <= 0) {
            selectToyLev = 1;
        }

        chkToy = _data.classChkBtn;

        isProfilePopupView = MonoSingleton<ManagerData>.Instance._protoUser.isProfilePopupView;

        if (_data._mid == MonoSingleton<ManagerData>.Instance._myProfile._mid) {
            myData = true;
            _objSendClover.gameObject.SetActive(false);
        }

        _toyList = _data02.toyList;
        _aniList = _data02.aniList;

        // avs packs two counts as first*1000+second; 12034 shows "12-34", and 12005 shows "12-5"
        // since the remainder is not padded. Zero leaves the label unchanged.
        if (_data02.avs != 0) {
            int _tempData = _data02.avs / 1000;
            int _tempData1 = _data02.avs % 1000;
            _textBattleCount.text = _tempData + "-" + _tempData1;
        }

        if (MenuTutorial.instanse != null && WindowRank.instance != null) {
            WindowRank.instance._viewPanel.GetComponent<UIScrollView>().enabled = true;
        }
    }

    /// <summary>
    /// The own-profile layout adds the check button and a taller background at 332 instead of 260.
    /// Both branches then redraw the decoration and animal areas.
    /// </summary>
    void SetUI() {
        if (myData) {
            _objBtnCheckDeco.gameObject.SetActive(true);
            _textCheckButton.text = Global._instanse.GetString(EString.FriendInfo_CheckToy);
            _imgDecoBGOut.transform.localPosition = new Vector3(0f, -24.14f, 0f);
            _imgDecoBGOut.GetComponent<UIWidget>().width = 667;
            _imgDecoBGOut.GetComponent<UIWidget>().height = 332;
            _textMsg.text = Global._instanse.GetString(EString.eMessage_FriendInfoMessageMy);
        }
        else {
            _objBtnCheckDeco.gameObject.SetActive(false);
            _imgDecoBGOut.transform.localPosition = Vector3.zero;
            _imgDecoBGOut.GetComponent<UIWidget>().width = 667;
            _imgDecoBGOut.GetComponent<UIWidget>().height = 260;

            SetTitleToy(Global._instanse.GetString(EString.FriendInfoToyList_Title));
            SetTitleAnimal(Global._instanse.GetString(EString.Animal_Title));
            _textMsg.text = Global._instanse.GetString(EString.eMessage_FriendInfoMessage);
        }

        RefleshCheckDeco();
        RefleshAniUI();
    }

    /// <summary>
    /// The callbacks are set before Init, and SetUI runs after both Init calls, so the highlight
    /// pass sees pages built by the list views.
    /// </summary>
    IEnumerator Start() {
        base.Start();

        SetFriendPhoto();

        _textName.text = _data._displayName;
        _textFlowerCount.text = _data._flower.ToString();
        _textStageCount.text = (_data._stagePos + 1).ToString();
        
        listViewAnimal.OnUpdateItem = OnUpdateItemAnimal;
        listViewAnimal.OnGetItemCount = OnGetItemCountAnimal;
        listViewAnimal.Init();

        listViewDeco.OnUpdateItem = OnUpdateItemDeco;
        listViewDeco.OnGetItemCount = OnGetItemCountDeco;
        listViewDeco.Init();

        SetUI();

        toyListCount = OnGetItemCountDeco();
        animalListCount = OnGetItemCountAnimal();

        // A limit of one page less than the count; for 3 animal pages that is 2*600-3 = 1197, and
        // for 3 toy pages 2*630+18 = 1278.
        arrowMaxSize =  ((animalListCount - 1) * 600 + animalArrowOffset);
        toyArrowMaxSize = ((toyListCount - 1) * 630 + toyArrowOffset);
        
        // With zero or one page there is nothing to scroll to, so both arrows stay hidden and
        // Update leaves them alone.
        if (toyListCount == 1 || toyListCount == 0) {
            objToyLeftArrow.gameObject.SetActive(false);
            objToyrightArrow.gameObject.SetActive(false);
        }
        if(animalListCount == 1 || animalListCount == 0) {
            objAnimalLeftArrow.gameObject.SetActive(false);
            objAnimalRightArrow.gameObject.SetActive(false);
        }

        RefleshCloverButton();

        // Finds the selected entry's position and springs the panel to its page; position 17 is
        // page 17/8 = 2, giving x = -1200+2 = -1198.
        if (myData) {
            int count = 0;
            foreach(ProtocolProfileAnimalList ani in _aniList) {
                if(ani.ano == selectAni) {
                    SpringPanel.Begin (animalPanel.gameObject, new Vector3(-((count / 8) * 600) + 2, 13, 0), 1000);
                    break;
                }
                
                count ++;
            }
            // Same for decorations with pages of 10; position 23 is page 2, giving x = -1260-19 =
            // -1279. An entry must match both level and index.
            count = 0;

            foreach(Protocol_ToyList_ toy in _toyList) {
                if (toy.lev == selectToyLev && toy.ind == selectToyIdx) {
                    SpringPanel.Begin (toyPanel.gameObject, new Vector3(-((count / 10) * 630) - 19, 13, 0), 1000);
                    break;
                }

                count ++;
            }
        }

        animalPanel.GetComponent<UIScrollView>().enabled = true;
        toyPanel.GetComponent<UIScrollView>().enabled = true;

        yield return null;
    }

    void SetFriendPhoto() {
        StartCoroutine(CoSetFriendPhoto());
    }

    /// <summary>
    /// Steps the loader enumerator by hand and passes on each value it yields; afterwards its last
    /// Current is taken as the texture. When that is null, the photo keeps its default look.
    /// </summary>
    IEnumerator CoSetFriendPhoto() {
        IEnumerator e = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
        while (e.MoveNext()) {
            yield return e.Current;
        }
        if(e.Current != null) {
            _photoTexture = e.Current as Texture;
            _imgPhoto.material = null;
            _imgPhoto.mainTexture = (Texture2D)_photoTexture;
            _imgPhoto.color = Color.white;
        }
        yield return null;
    }

    /// <summary>
    /// Global click throttle first, then no-op once a clover has been sent from this window. Opens
    /// a confirm window only if none is open, naming this object and "SendClover" as the method to
    /// run on yes.
    /// </summary>
    void BtnSendMessage() {
        if (Global.CanClickButton() == false) {
            return;
        }
        Global.InitClickTime();

        if (sendClover == true) {
            return;
        }

        if (WindowMessage.instance == null) {
            string _temstring = string.Empty;
            WindowMessage _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            _window._textureName = "Clover";
            _window.receiveObj = this.gameObject;
            _window.functionYes = "SendClover";

            int _tempChapter = MonoSingleton<ManagerData>.Instance.GetNowChapter();
            int needFp = MonoSingleton<ManagerData>.Instance._chapterMissionData[_tempChapter]._needFP;

            // The prompt text depends on whether the current chapter's required FP exceeds the
            // player's FP; either way "[0]" becomes the friend's name.
            if(needFp > Global._fp) {
                _temstring = Global._instanse.GetString(EString.eRank_CloverSend);
                _temstring = _temstring.Replace("[0]", _data._displayName);
            }
            else {
                _temstring = Global._instanse.GetString(EString.eRank_ClvoerSendNoFP);
                _temstring = _temstring.Replace("[0]", _data._displayName);
            }
            
            
            _window._message = _temstring;
        }
    }

    /// <summary>
    /// The flag is set before the request, so repeated confirms queue only one request; the payload
    /// is the friend's _mid with a leading comma.
    /// </summary>
    void SendClover() {
        if (sendClover == true) {
            return;
        }
        sendClover = true;

        string data = string.Empty;
        data += "," + _data._mid;

        ManagerCommand.instanse.AddCommend("sendClover.php", data, CommandDelegate_SencClover, 0.5f);

        return;
    }

    /// <summary>
    /// Only result 1 acts: the reply's FP replaces the local value, and the cooldown end time is
    /// stored in the profile and in PlayerPrefs under "sc" plus a hash of the friend's _mid.
    /// </summary>
    void CommandDelegate_SencClover(int in_result, string in_data, int in_caching) {
        if (in_result == 1) {
            Protocol_SendClover _protocol = JsonFx.Json.JsonReader.Deserialize<Protocol_SendClover>(in_data);
            Global._fp = _protocol.fp;
            if (WindowRank.instance != null) {
                WindowRank.instance.SendMessageReflesh();
            }
            _data._tempCloverTimer = Global.GetTime() + Global._cloverWaitTimer;
            PlayerPrefs.SetInt("sc" + Global.GetHashfromText(_data._mid), _data._tempCloverTimer);
            RefleshCloverButton();
            string _string = Global._instanse.GetString(EString.eRank_CloverSendResult);
            WindowMessage _window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            _window._textureName = "Ok";
            _window._message = _string;

            // A notice naming the sender goes out only when the friend's _msgOn is above zero.
            if (_data._msgOn > 0 ) {
                List<string> midList = new List<string>();
                midList.Add(_data._mid);
                Dictionary<string, object> dataList = new Dictionary<string, object>();
                dataList.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);
                MonoSingleton<ManagerData>.Instance.SendLIneMessage("cloverget_lgpkpk", midList, dataList);
            }

            MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(_protocol, true);
            MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("11", _data._mid);
        }
    }

    /// <summary>
    /// Ignores presses within 0.5 s of the previous one, so only one close coroutine starts from a
    /// double tap.
    /// </summary>
    void BtnOk() {
        if (Time.time - _clickTime < 0.5f) {
            return;
        }
        _clickTime = Time.time;
        StartCoroutine(CoBtnOK());
    }

    /// <summary>
    /// Only the own profile saves. The payload order is animal, toy index, popup-view flag, check
    /// flag; the toy level is not sent, though the reply handler stores it locally.
    /// </summary>
    IEnumerator CoBtnOK() {
        if (_data._mid == MonoSingleton<ManagerData>.Instance._myProfile._mid) {
            string data = string.Empty;
            data += "," + selectAni;
            data += "," + selectToyIdx;
            data += "," + MonoSingleton<ManagerData>.Instance._protoUser.isProfilePopupView;
            data += "," + chkToy;

            ManagerCommand.instanse.AddCommend("updateProfile.php", data, CommandDelegate_SendProfile, 0.5f);

            // The window waits here until the save reply arrives, whatever its result, and then
            // closes.
            while (endSendProfile == false) {
                yield return null;
            }
        }

        // Runs after the reply for the own profile, or at once for a friend's.
        ManagerMenu.instance.DestroyWindow(this, false, null);

        if(WindowRank.instance != null) {
            WindowRank.instance._medalObj.gameObject.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// On success the choices are copied into the player's profile, the user protocol record, the
    /// rank window's own entry and the linked rank item. The popup-view flag is set to 1
    /// everywhere.
    /// </summary>
    void CommandDelegate_SendProfile(int in_result, string in_data, int in_caching) {
        if (in_result == 1) {
            MonoSingleton<ManagerData>.Instance._myProfile.levSelectToy = selectToyLev;
            MonoSingleton<ManagerData>.Instance._myProfile.idxSelectToy = selectToyIdx;
            MonoSingleton<ManagerData>.Instance._myProfile.classChkBtn = chkToy;

            MonoSingleton<ManagerData>.Instance._myProfile._bestAnimal = selectAni;
            MonoSingleton<ManagerData>.Instance._myProfile.isProfilePopupView = 1;

            MonoSingleton<ManagerData>.Instance._protoUser.levSelectToy = selectToyLev;
            MonoSingleton<ManagerData>.Instance._protoUser.idxSelectToy = selectToyIdx;
            MonoSingleton<ManagerData>.Instance._protoUser.classChkBtn = chkToy;
            MonoSingleton<ManagerData>.Instance._protoUser.isProfilePopupView = 1;
            MonoSingleton<ManagerData>.Instance._protoUser.banimal = selectAni;
            endSendProfile = true;
            if (WindowRank.instance != null) {
                WindowRank.instance.myData._data._bestAnimal = selectAni;
                WindowRank.instance.myData._data.idxSelectToy = selectToyIdx;
                WindowRank.instance.myData._data.levSelectToy = selectToyLev;
                WindowRank.instance.myData._data.classChkBtn = chkToy;
                MonoSingleton<ManagerData>.Instance._myProfile.isProfilePopupView = 1;
            }

            if(_itemRank != null) {
                _itemRank._data = MonoSingleton<ManagerData>.Instance._myProfile;
                _itemRank.RefleshUI();
            }
            User.instance.RefleshToy();
        }
        // Set outside the success check so CoBtnOK stops waiting after a failure too.
        endSendProfile = true;
    }

    /// <summary>
    /// Destroys the window when a scene loads, so it does not outlive its scene.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

    private void OnDestroy() {
        // Clears the static reference so callers testing _instance see that the window is gone.
        _instance = null;
    }

    /// <summary>
    /// A positive remaining time means the clover cooldown is still running, so the button shows
    /// its off sprite and its collider is disabled.
    /// </summary>
    void RefleshCloverButton() {
        float _lastSendClover = Global.LeftTime(_data._tempCloverTimer);

        if (_lastSendClover > 0) {
            _imgSendClover.spriteName = "cloversendoff";
            _imgSendClover.MakePixelPerfect();
            _objSendClover.GetComponent<BoxCollider>().enabled = false;
        }
        else {
            _imgSendClover.spriteName = "cloversendmid";
            _imgSendClover.MakePixelPerfect();
            _objSendClover.GetComponent<BoxCollider>().enabled = true;
        }
    }


    /// <summary>
    /// Centres the animals in a row 150 apart at y -80; with 3 they sit at -150, 0 and 150.
    /// </summary>
    void RePositionAnimal() {
        for (int ii = 0; ii < _listAnimal.Count; ++ii) {
            _listAnimal[ii].transform.localPosition = new Vector3((-150f * (_listAnimal.Count - 1) / 2) + (ii * 150), -80f, 0f);
        }
    }

    /// <summary>
    /// Index 7 loads "Spine/Animal/007/animalData". The run animation is named by the two-digit
    /// value of AnimalState.Run and loops, and the new animal then plays the grow-in effect.
    /// </summary>
    void CreateAnimal(int in_index) {
        string _animalString = "Spine/Animal/" + string.Format("{0:D3}", in_index) + "/animalData";

        GameObject _animalObject = Resources.Load(_animalString) as GameObject;
        SkeletonAnimation _newAnimal = Instantiate(_animalObject).GetComponent<SkeletonAnimation>();
        _newAnimal.gameObject.layer = gameObject.layer;
        _newAnimal.transform.parent = _window.transform;
        _newAnimal.transform.localPosition = new Vector3(-2f, 26.5f, 0f);
        _newAnimal.transform.localScale = Vector3.one * 0.8f;
        _newAnimal.state.SetAnimation(0, string.Format("{0:D2}", (int)AnimalState.Run), true);
        _listAnimal.Add(_newAnimal);

        StartCoroutine(CoAnimalMakeEffect(_newAnimal));
    }

    /// <summary>
    /// The timer moves at twice real time, so the grow lasts about half a second. The null checks
    /// cover an animal destroyed mid-effect, and the final assignment restores the exact starting
    /// scale.
    /// </summary>
    IEnumerator CoAnimalMakeEffect(SkeletonAnimation _animal) {
        float timer = 0f;

        Transform t = _animal.transform;
        Vector3 sScale = t.localScale;

        while (true) {
            timer += Time.deltaTime * 2f;
            if (1 < timer) break;
            if (t != null) {
                t.localScale = sScale * _curveScale.Evaluate(timer);
            }

            yield return null;
        }

        if (t != null) {
            t.localScale = sScale;
        }
    }

    /// <summary>
    /// Each list-view item is a page of up to 8 animals; with 19 animals, page 2 takes entries 16
    /// to 18 because end is clipped from 24 to 19.
    /// </summary>
    public void OnUpdateItemAnimal(int index, GameObject obj) { // 캐릭터
        ItemListInfo item = obj.GetComponent<ItemListInfo>();
        item.Init();
        item.index = index * 8;

        int start = index * 8;
        int end = start + 8;
        if(end >= _aniList.Count) {
            end = _aniList.Count;
        }

        for(int ii = start; ii < end; ii++) {
            item._listAnimalData.Add(_aniList[ii]);
        }
        
        item.CreateAnimalInfo();

        animalPanelList.Add(item);
    }

    /// <summary>
    /// Rounds up the page count: 16 animals give 2 pages, 19 give 3, and an empty list gives 0.
    /// </summary>
    public int OnGetItemCountAnimal() { // 캐릭터
        if(_aniList.Count % 8 == 0) {
            return _aniList.Count / 8;
        }

        return (_aniList.Count / 8) + 1;
    }

    /// <summary>
    /// Same paging as the animal list but with 10 decorations per page.
    /// </summary>
    public void OnUpdateItemDeco(int index, GameObject obj) {
        ItemDecoList item = obj.GetComponent<ItemDecoList>();
        item.Init();
        item.index = index * 10;

        int start = index * 10;
        int end = start + 10;
        
        if (end >= _toyList.Count) {
            end = _toyList.Count;
        }

        for (int ii = start; ii < end; ii ++) {
            item._listDecoData.Add(_toyList[ii]);
        }

        item.CreateDecoInfo();

        toyPanelList.Add(item);
    }

    /// <summary>
    /// Rounds up by 10: 25 decorations give 3 pages, 20 give 2, none give 0.
    /// </summary>
    public int OnGetItemCountDeco() {
        if (_toyList.Count % 10 == 0) {
            return _toyList.Count / 10;
        }
        return (_toyList.Count / 10) + 1;
    }

    public void SetSelectAni(int in_ano) {
        selectAni = in_ano;
        RefleshAniUI();
    }

    /// <summary>
    /// Both values are needed; a decoration is matched by its index and level together.
    /// </summary>
    public void SetSelectToy(int in_toyIdx, int in_toyLev) {
        selectToyIdx = in_toyIdx;
        selectToyLev = in_toyLev;

        RefleshToyUI();
    }

    /// <summary>
    /// Toggles between 1 and 0 and redraws, without checking the old value against any other.
    /// </summary>
    public void SetCheckDeco() {
        if (chkToy == 0) {
            chkToy = 1;
        }
        else {
            chkToy = 0;
        }
        
        RefleshCheckDeco();
    }

    /// <summary>
    /// Indexes of 1000 and up are bonus decorations; 1005 at level 2 loads "bonusdeco5_2", while 12
    /// loads "class012".
    /// </summary>
    void SetDecoImg() {
        if(selectToyIdx >= 1000) {
            SetBonusDeco();
        }
        else {
            SetNormalDeco();
        }
    }

    /// <summary>
    /// Shows the class image for the flower count, used when the decoration check is off.
    /// </summary>
    void SetClassDeco() {
        _imgClass.mainTexture = Resources.Load("World/Class/class" + string.Format("{0:D3}", Global.GetClassByStar(_data._flower))) as Texture;
        _imgClass.MakePixelPerfect();
    }    

    void SetNormalDeco() {
        _imgClass.mainTexture = Resources.Load("World/Class/class" + string.Format("{0:D3}", selectToyIdx)) as Texture;
        _imgClass.MakePixelPerfect();
    }

    void SetBonusDeco() {
        _imgClass.mainTexture = Resources.Load("World/BonusDeco/bonusdeco" + ( selectToyIdx - 1000).ToString() + "_" + selectToyLev ) as Texture;
        _imgClass.MakePixelPerfect();
    }

    /// <summary>
    /// Off: shows the check mark, clears every highlight and shows the generic title and class
    /// image. On: redraws the chosen decoration.
    /// </summary>
    void RefleshCheckDeco() {
        if (chkToy == 0) {
            _imgSignCheck.gameObject.SetActive(true);

            UnCheckedToy();

            SetTitleToy(Global._instanse.GetString(EString.FriendInfoToyList_Title));
            SetClassDeco();
        }
        else {
            _imgSignCheck.gameObject.SetActive(false);

            RefleshToyUI();
            SetDecoImg();
        }
    }

    /// <summary>
    /// On the own profile the title names the selected decoration, and exactly the entries matching
    /// index and level are highlighted. Other profiles get the generic title.
    /// </summary>
    void RefleshToyUI() {
        if(myData) {
            string _name = MonoSingleton<ManagerData>.Instance.GetToyTitleName(selectToyIdx, selectToyLev);
            SetTitleToy(_name);

            for (int ii = 0; ii < toyPanelList.Count; ii++) {
                for (int jj = 0; jj < toyPanelList[ii]._listDecoItem.Count; jj++) {
                    if (toyPanelList[ii]._listDecoItem[jj]._data.ind == selectToyIdx && toyPanelList[ii]._listDecoItem[jj]._data.lev == selectToyLev) {
                        toyPanelList[ii]._listDecoItem[jj].select = true;
                    }
                    else {
                        toyPanelList[ii]._listDecoItem[jj].select = false;
                    }
                    toyPanelList[ii]._listDecoItem[jj].Reflesh();
                }
            }
        }
        else {
            SetTitleToy(Global._instanse.GetString(EString.FriendInfoToyList_Title));
        }

        SetDecoImg();
    }

    public void UnCheckedToy() {
        for (int ii = 0; ii < toyPanelList.Count; ii++) {
            for (int jj = 0; jj < toyPanelList[ii]._listDecoItem.Count; jj++) {
                // 아이템 일목들에게 체크가 해제 됬다고 알려준다.
                toyPanelList[ii]._listDecoItem[jj].select = false;
                toyPanelList[ii]._listDecoItem[jj].Reflesh();
            }
        }
    }

    /// <summary>
    /// selectAni 0 means no animal chosen and gets the generic title; otherwise the name comes from
    /// the CDN animal table and stays empty if no entry matches.
    /// </summary>
    void RefleshAniUI() {
        if(myData) {
            string _name = string.Empty;
            if(selectAni == 0) {
                _name = Global._instanse.GetString(EString.Animal_Title);
                SetTitleAnimal(_name);
            }
            else {
                for (int ii = 0; ii < ManagerCdn.instanse._animals.data.Count; ii ++) {
                    if (selectAni == ManagerCdn.instanse._animals.data[ii].ano) {
                        _name = ManagerCdn.instanse._animals.data[ii].GetName();
                        break;
                    }
                }
                SetTitleAnimal(_name);
            }

            // Marks only entries whose ano equals selectAni and refreshes every entry so old
            // highlights clear.
            for (int ii = 0; ii < animalPanelList.Count; ii ++) {
                for(int jj = 0; jj < animalPanelList[ii]._listAnimalItem.Count; jj ++) {
                    if(animalPanelList[ii]._listAnimalItem[jj]._data.ano == selectAni) {
                        animalPanelList[ii]._listAnimalItem[jj].select = true;
                    }
                    else {
                        animalPanelList[ii]._listAnimalItem[jj].select = false;
                    }

                    animalPanelList[ii]._listAnimalItem[jj].Reflesh();
                }
            }
        }
        else {
            SetTitleAnimal(Global._instanse.GetString(EString.Animal_Title));
        }
        

        SetAnimalTexture();
    }

    /// <summary>
    /// With selectAni 0 the texture is left as it was.
    /// </summary>
    public void SetAnimalTexture() {
        if (selectAni != 0) {
            _imgAniaml.mainTexture = Resources.Load(animalPath + "animalicon" + string.Format("{0:D3}", selectAni)) as Texture;
            _imgAniaml.MakePixelPerfect();
        }
    }

    public void SetTitleAnimal(string text) {
        // Replaces the two-character sequence backslash-n, not a real newline, with a space so the
        // title stays on one line.
        _textTitleAni.text = text.Replace("\\n", " ");
    }

    public void SetTitleToy(string text) {
        _textTitleToy.text = text;
    }

    /// <summary>
    /// Shows or hides the arrows each frame from the panels' clip offsets, only for lists with more
    /// than one page. The left arrow hides at the start (x at most -1 or 20) and the right arrow
    /// hides once x reaches the limit set in Start.
    /// </summary>
    private void Update() {
        
        if(animalListCount > 1) {

            if(animalPanel.clipOffset.x <= -1) {
                objAnimalLeftArrow.gameObject.SetActive(false);
            }
            else {
                objAnimalLeftArrow.gameObject.SetActive(true);
            }

            if(animalPanel.clipOffset.x >= arrowMaxSize) {
                objAnimalRightArrow.gameObject.SetActive(false);
            }
            else {
                objAnimalRightArrow.gameObject.SetActive(true);
            }
        }

        if(toyListCount > 1) {
            if(toyPanel.clipOffset.x <= 20) {
                objToyLeftArrow.gameObject.SetActive(false);
            }
            else {
                objToyLeftArrow.gameObject.SetActive(true);
            }

            if(toyPanel.clipOffset.x >= toyArrowMaxSize) {
                objToyrightArrow.gameObject.SetActive(false);
            }
            else {
                objToyrightArrow.gameObject.SetActive(true);
            }
        }

    }

}
