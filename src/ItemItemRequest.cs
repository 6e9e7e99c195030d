/*
 * Defines the row for the item-request window and an ItemFriendList component that only holds UI
 * references. ItemItemRequest shows one friend and a request button whose state depends on
 * WindowItemRequest.instance._type. Friend-point requests keep a PlayerPrefs time under an "rf"
 * key and clover requests under an "rc" key, each hashed from the friend id. While that time lies
 * ahead the button is locked and Update runs a countdown. A press opens a confirmation window
 * whose yes-callback posts requestItem.php, and a successful reply stores a new time and restarts
 * the lock and countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;


/// <summary>
/// Holds references for a friend-list row. Its Awake and Start do nothing.
/// </summary>
public class ItemFriendList : MonoBehaviour
{
    public UITexture _photo = null;

    public UITexture _animal = null;
    public UISprite _spriteClass = null;
    public UILabel _textName = null;
    public UILabel _textMsg = null;

    void Awake()
    {
    }

    void Start()
    {
    }
}

public class ItemItemRequest : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake for the position checks Update runs every frame.
    /// </summary>
    Transform _transform = default(Transform);
    public UITexture _photo = null;
    public UILabel _name = null;
    public UILabel _time = null;
    public UISprite _btnImage = null;
    public UILabel _btnText = null;
    public GameObject _objBtn = null;

    Texture _photoTexture = null;

    /// <summary>
    /// WindowItemRequest.MakeItem assigns this before Start, which reads the name, id and photo URL
    /// from it.
    /// </summary>
    [System.NonSerialized]
    public UserProfile _data = null;

    /// <summary>
    /// The row above this one, linked by WindowItemRequest.MakeItem when each row is appended.
    /// </summary>
    [System.NonSerialized]
    public ItemItemRequest _upItem = null;

    /// <summary>
    /// The row below, set by MakeItem when the next row is appended.
    /// </summary>
    [System.NonSerialized]
    public ItemItemRequest _downItem = null;

    [System.NonSerialized]
    public int _index = 0;

    /// <summary>
    /// The stored time at which a request is allowed again. Global.LeftTime turns it into the value
    /// that RefleshTimeText formats as seconds.
    /// </summary>
    int _leftTime = 0;

    /// <summary>
    /// MakeItem sets this to false for friends that are in the window's disableList.
    /// </summary>
    [System.NonSerialized]
    public bool canRequest = true;
    void Awake()
    {
        _transform = transform;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        _name.text = _data._displayName;

        _btnText.text = Global._instanse.GetString(EString.eRequestFp_Button);
        // ボタンが使える時は、ボタン色青、残り時間は非表示
        if (WindowItemRequest.instance._type == WindowRequestType.eFP)
        {
            // Only a friend with a stored key can be locked. With no key the button stays blue and
            // the countdown label is hidden.
            if (PlayerPrefs.HasKey("rf" + Global.GetHashfromText(_data._mid)))
            {
                _leftTime = PlayerPrefs.GetInt("rf" + Global.GetHashfromText(_data._mid));

                // このタイミングで初回の残り時間をだしておく
                int leftTime = Global.LeftTime(_leftTime);

                // A positive value means the wait is still running. The BoxCollider is turned off
                // so presses cannot reach the button, and the first countdown text is drawn now
                // instead of on a later Update.
                if (leftTime > 0)
                {
                    _objBtn.GetComponent<BoxCollider>().enabled = false;
                    _btnImage.spriteName = "BT_middle4_gray";

                    RefleshTimeText(leftTime);

                }
                else
                {
                    _btnImage.spriteName = "BT_middle4";
                    _time.enabled = false;
                }
            }
            else
            {
                _btnImage.spriteName = "BT_middle4";
                _time.enabled = false;
            }
        }
        else if (WindowItemRequest.instance._type == WindowRequestType.eClover)
        {
            // Same steps as the friend-point branch, but reading the "rc" key.
            if (PlayerPrefs.HasKey("rc" + Global.GetHashfromText(_data._mid)))
            {

                _leftTime = PlayerPrefs.GetInt("rc" + Global.GetHashfromText(_data._mid));

                int leftTime = Global.LeftTime(_leftTime);

                if (leftTime > 0)
                {
                    _objBtn.GetComponent<BoxCollider>().enabled = false;
                    _btnImage.spriteName = "BT_middle4_gray";

                    RefleshTimeText(leftTime);

                }
                else
                {
                    _btnImage.spriteName = "BT_middle4";
                    _time.enabled = false;
                }
            }
            else
            {
                _btnImage.spriteName = "BT_middle4";
                _time.enabled = false;
            }
        }

        // The button state is already set before this download wait begins. The final Current of
        // the loader becomes the photo, and a null result leaves the widget as it was.
        IEnumerator requester = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
        while (requester.MoveNext())
            yield return requester.Current;
        if (requester.Current != null)
        {
            _photoTexture = (requester.Current as Texture);
            _photo.material = null;
            _photo.mainTexture = _photoTexture as Texture2D;
            _photo.color = Color.white;
        }

        yield return null;
    }


    /// <summary>
    /// Formats seconds as two-digit hours, minutes and seconds joined by ":" and ".". For 3725:
    /// 3725/3600 = 1, (3725/60)%60 = 2, 3725%60 = 5, giving "01:02.05". Hours are not wrapped, so
    /// 90000 gives "25:00.00".
    /// </summary>
    void RefleshTimeText(int in_leftTime)
    {
        string time = string.Format("{0:D2}", in_leftTime / 3600);
        time += ":" + string.Format("{0:D2}", (in_leftTime / 60) % 60);
        time += "." + string.Format("{0:D2}", in_leftTime % 60);
        _time.text = time;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Seconds spent outside the visible band. It resets when the row is back inside.
    /// </summary>
    float hideTimer = 0.0f;
    void Update()
    {
        // Outside means world y above 0.55 or below -0.95. WindowItemRequest.Update only
        // reactivates hidden rows between -0.9 and 0.5, so there is a margin between the hide and
        // show limits.
        if (_transform.position.y > 0.55f)
        {
            hideTimer += Time.deltaTime;
            if (hideTimer > 0.5f)
            {
                // 非表示リストに登録
                if (WindowItemRequest.instance._itemHideSet.Add(this.gameObject))
                {
                    this.gameObject.SetActiveRecursively(false);
                }
            }
        }
        else if (_transform.position.y < -0.95f)
        {
            hideTimer += Time.deltaTime;
            if (hideTimer > 0.5f)
            {
                // 非表示リストに登録
                if (WindowItemRequest.instance._itemHideSet.Add(this.gameObject))
                {
                    this.gameObject.SetActiveRecursively(false);
                }
            }
        }
        else
        {
            hideTimer = 0.0f;
        }

        // ここで残り時間表示したい
        if (_time.enabled)
        {
            // The label is redrawn only when the value is positive and differs from tempLeftTime,
            // so the text is rebuilt about once per change rather than every frame. Once the value
            // reaches zero, the last text stays.
            int leftTime = Global.LeftTime(_leftTime);

            if (leftTime > 0 && tempLeftTime != leftTime)
            {
                tempLeftTime = leftTime;
                RefleshTimeText(leftTime);

            }
        }
    }

    /// <summary>
    /// The value Update last drew. Its start of -1 makes the first positive value draw.
    /// </summary>
    int tempLeftTime = -1;

    /// <summary>
    /// Time.time before which presses are ignored. Each accepted press moves it 0.5 seconds ahead.
    /// </summary>
    float btnDelay = 0.0f;
    void BtnRequestItem()
    {
        if (btnDelay > Time.time)
        {
            // 連打防止
            return;
        }
        btnDelay = Time.time + 0.5f;

        // Each branch opens a confirmation window, and the method named in functionYes
        // (BtnSendClover or BtnSendFp) sends the request. With any other _type nothing opens.
        if (WindowItemRequest.instance._type == WindowRequestType.eClover)
        {
            WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();

            messageBox._textureName = "Happy2";
            string messageStr = Global._instanse.GetString(EString.eRequestClover_MessageBoxResult).Replace("[0]", _data._displayName);
            messageBox._message = messageStr;

            messageBox.receiveObj = this.gameObject;
            messageBox.functionYes = "BtnSendClover";

        }
        else if (WindowItemRequest.instance._type == WindowRequestType.eFP)
        {

            WindowMessage messageBox2 = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();

            messageBox2._textureName = "Happy2";
            string messageStr2 = Global._instanse.GetString(EString.eRequestFp_MessageBoxResult).Replace("[0]", _data._displayName);
            messageBox2._message = messageStr2;

            messageBox2.receiveObj = this.gameObject;
            messageBox2.functionYes = "BtnSendFp";

        }

    }

    void BtnSendClover()
    {
        // The payload is a leading comma, the friend id and the literal 1.
        string postData = "," + _data._mid;
        postData += ",1";

        ManagerCommand.instanse.AddCommend("requestItem.php", postData, CommandDelegate_RequestClover, 0.5f);

    }

    void BtnSendFp()
    {
        string postData = "," + _data._mid;
        postData += ",4";
        // The friend-point payload also carries _cIndex of the stage at the player's current
        // _stagePos.
        postData += "," + MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex;
        ManagerCommand.instanse.AddCommend("requestItem.php", postData, CommandDelegate_RequestFP, 0.5f);

    }


    void CommandDelegate_RequestClover(int in_result, string in_data, int in_caching)
    {
        // 3時間後を格納しておく（時間間隔は文字で）
        // あとは次の要請時間まで持っていと終了
        // タイマースタートと表示した後消しておく

        if (in_result == 1)
        {
            // Only a result of 1 changes anything. The new time is now plus
            // Global._cloverWaitTimer, stored under "rc" so the window finds the wait the next
            // time it opens.
            _leftTime = Global.GetTime() + Global._cloverWaitTimer;
            PlayerPrefs.SetInt("rc" + Global.GetHashfromText(_data._mid), _leftTime);

            _btnImage.spriteName = "BT_middle4_gray";
            // The collider turned off here sits on the sprite's grandparent. Start instead turns
            // off the BoxCollider on _objBtn.
            _btnImage.cachedTransform.parent.parent.GetComponent<Collider>().enabled = false;

            // LINE
            if (_data._msgOn > 0)
            {
                List<string> lineUserIds = new List<string>();
                lineUserIds.Add(_data._mid);
                Dictionary<string, object> _textDataDic = new Dictionary<string, object>();
                _textDataDic.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);
                MonoSingleton<ManagerData>.Instance.SendLIneMessage("crequest_lgpkpk", lineUserIds, _textDataDic);
            }



            // growthy解析
            MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("12", _data._mid);

            // Turning the label on lets Update begin drawing the countdown from the next frame.
            _time.enabled = true;
        }
    }

    void CommandDelegate_RequestFP(int in_result, string in_data, int in_caching)
    {
        // 3時間後を格納しておく（時間間隔は文字で）
        // あとは次の要請時間まで持っていと終了
        // タイマースタートと表示した後消しておく

        if (in_result == 1)
        {
            // The friend-point wait also uses Global._cloverWaitTimer, but is stored under "rf".
            _leftTime = Global.GetTime() + Global._cloverWaitTimer;
            PlayerPrefs.SetInt("rf" + Global.GetHashfromText(_data._mid), _leftTime);

            _btnImage.spriteName = "BT_middle4_gray";
            _btnImage.cachedTransform.parent.parent.GetComponent<Collider>().enabled = false;

            // LINE
            if (_data._msgOn > 0)
            {
                List<string> lineUserIds = new List<string>();
                lineUserIds.Add(_data._mid);
                Dictionary<string, object> _textDataDic = new Dictionary<string, object>();
                _textDataDic.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);
                // The friend-point LINE message also carries the current stage index under
                // "index".
                int currentStageIndex = MonoSingleton<ManagerData>.Instance._myProfile._stageList[MonoSingleton<ManagerData>.Instance._myProfile._stagePos]._cIndex;
                _textDataDic.Add("index", currentStageIndex);
                MonoSingleton<ManagerData>.Instance.SendLIneMessage("fprequest_lgpkpk", lineUserIds, _textDataDic);
            }



            // growthy解析
            MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("15", _data._mid);

            _time.enabled = true;

        }
    }
}
