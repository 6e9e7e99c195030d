/*
 * Drives one row of the friend-invite list. It shows a friend's name, photo and the invite reward
 * amounts, and reads a per-friend PlayerPrefs time to decide whether the invite button works. A
 * press checks a per-day local counter and opens a confirmation window whose yes-callback posts
 * setInvite.php. The reply updates currency globals, the cooldown, the button and a chain of
 * reward windows, which call back into this row by method name. Update hides the row once it has
 * stayed outside the visible band for half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;



public class ItemFriendInvite : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake so Update can read the position each frame without going through the
    /// transform property.
    /// </summary>
    Transform _transform = default(Transform);
    public UITexture _photo = null;
    public UILabel _name = null;
    public UILabel _rewardCherryCount = null;
    public UILabel _rewardCloverCount = null;
    /// <summary>
    /// When true the invite button does nothing. Start sets it when the cooldown has not passed or
    /// the game is offline, and a successful invite sets it too.
    /// </summary>
    bool _invite = false;
    public UISprite _btnImage = null;
    public PokoButton _btn = null;
    public UILabel _btnText = null;



    /// <summary>
    /// Whoever creates the row must assign _data before Start runs, because Start reads its display
    /// name, id and photo URL at once.
    /// </summary>
    [System.NonSerialized]
    public UserProfile _data = null;

    /// <summary>
    /// Holds the downloaded photo once the load in Start has produced one.
    /// </summary>
    Texture _photoTexture = null;

    [System.NonSerialized]
    public int _index = 0;

    void Awake()
    {
        _transform = transform;
    }

    IEnumerator Start()
    {
        _btnText.text = Global._instanse.GetString(EString.eFriendInvite_BtnInvite);

        _name.text = _data._displayName;
        _rewardCherryCount.text = ManagerCdn.instanse._cdnData.inCe.ToString();
        _rewardCloverCount.text = ManagerCdn.instanse._cdnData.inCl.ToString();

        // インビテ可能時間を取得
        int invite_time = PlayerPrefs.GetInt("iv" + Global.GetHashfromText(_data._mid), 0);
        // n日待たないといけない期間
        invite_time += 77760000;
        
        // 今の時間と比べて、n日くらべて始める時間になってなかったら
        if (Global.LeftTime(invite_time) > 0 || Global._online == false)
        {
            // The button is grayed and _invite is set when Global.LeftTime gives a positive result
            // for the stored time plus the fixed offset, or when offline. A friend with no stored
            // key reads 0, so only the offset is compared.
            _btnImage.spriteName = "BT_middle4_gray";
            _invite = true;
        }
        else
        {
            _btnImage.spriteName = "BT_middle4";
            _invite = false;
        }

        // 画像ロード（スタートをずらす事によりロード集中を回避）
        yield return null;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        // Runs PhotoHelp's enumerator by hand and forwards each value it yields, so this coroutine
        // waits for the download. The enumerator's final Current is then taken as the image.
        IEnumerator requester = PhotoHelp.WWW_LoadImage(_data._photoURL, true);
        while (requester.MoveNext()) yield return requester.Current;
        // If the loader ends on null, the photo widget is left as it was. Otherwise the material
        // is cleared and the tint set to white so the texture shows unaltered.
        if (requester.Current != null)
        {
            _photoTexture = (requester.Current as Texture);
            _photo.material = null;
            _photo.mainTexture = _photoTexture as Texture2D;
            _photo.color = Color.white;
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Time.time before which presses are ignored. Each accepted press moves it 0.5 seconds ahead.
    /// </summary>
    float btnDelay = 0.0f;
    void BtnInvite()
    {
        if (_invite)
        {
            // 即終了
            return;
        }
        if (btnDelay > Time.time)
        {
            // 連打防止
            return;
        }
        btnDelay = Time.time + 0.5f;
        

        // インビテカウント数
        int count = PlayerPrefs.GetInt(Global.GetHashfromText("_inviteCount_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.DayOfYear), 0);

        // The counter key is built from the local year and day of year, so each calendar day
        // starts again from 0. With the strict comparison a stored count of 50 still passes, so 51
        // invites can succeed in one day before this limit message appears.
        if (count > 50)
        {

            WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
            messageBox._textureName = "caution";
            messageBox._message = Global._instanse.GetString(EString.eMessageBox_InviteLimit);

            // ここで終了
            return;
        }

        string messageStr = Global._instanse.GetString(EString.eMessageBox_Invite);
        // "[0]" in the localized text is replaced with the friend's display name.
        messageStr = messageStr.Replace("[0]", _data._displayName);

        WindowMessage messageBox2 = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
        messageBox2._textureName = "OK";
        messageBox2._message = messageStr;
        // receiveObj and functionYes name the object and method the window uses for its yes
        // answer. The string must match BtnSendMessageYes exactly, so renaming that method means
        // changing this string.
        messageBox2.receiveObj = this.gameObject;
        messageBox2.functionYes = "BtnSendMessageYes";


    }

    void BtnSendMessageYes()
    {
        // The payload is a leading comma followed by the friend id.
        string postData = string.Empty;
        postData += "," + _data._mid;

        // The reply is handled by CommandDelegate_Setinvite.
        ManagerCommand.instanse.AddCommend("setInvite.php", postData, CommandDelegate_Setinvite, 0.5f);

    }


    /// <summary>
    /// Only a result of 1 is handled. Any other result leaves the counter, the cooldown, the button
    /// and the globals untouched and shows no window.
    /// </summary>
    void CommandDelegate_Setinvite(int in_result, string in_data, int in_caching)
    {
        if (in_result == 1)
        {
            // インビテカウント数
            int count = PlayerPrefs.GetInt(Global.GetHashfromText("_inviteCount_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.DayOfYear), 0);
            // インビテカウント数
            count += 1;
            // The daily counter rises only here, after the server has accepted, so cancelled or
            // failed requests do not use up the day's limit.
            PlayerPrefs.SetInt(Global.GetHashfromText("_inviteCount_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.DayOfYear), count);

            // インビテ販売情報を取る
            Protocol_Invite inviteProto = JsonFx.Json.JsonReader.Deserialize<Protocol_Invite>(in_data);

            // Clover, cherry and the clover free time are overwritten with the server's values
            // rather than adjusted locally.
            Global._clover = inviteProto.clover;

            Global._cherry = inviteProto.coin;
            Global._cloverFreeTime = inviteProto.cts;

            // invcnt takes the server's invite total, the same count the reward branches below
            // compare against the window's targets.
            MonoSingleton<ManagerData>.Instance._protoUser.invcnt = inviteProto.count;

            // フレンド招待画面の更新
            WindowFriendInvite.instance.RefleshInvite();

            // この友達を招待できる期間を格納してるので30日足す
            PlayerPrefs.SetInt("iv" + Global.GetHashfromText(_data._mid), Global.GetTime() + 2592000);

            // ローカライズファイルから文字列を持ってくる
            string messageStr = Global._instanse.GetString(EString.eMessageBox_InviteResult);
            messageStr = messageStr.Replace("[0]", _data._displayName);

            // The result window is kept in a variable so the reward branches can attach their
            // callbacks to this same window.
            WindowMessage messageBox = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
            messageBox._textureName = "Happy1";
            messageBox._message = messageStr;

            // growthy対応
            if (inviteProto.IsDifferenceClover() || inviteProto.IsDifferenceCoin())
            {
                // Growthy user info is sent only when the reply reports a change in clover or
                // coin.
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(inviteProto, true);
            }

            if (inviteProto.IsDifferenceClover())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, inviteProto.GetCloverDifference(), 0, inviteProto.aClover, 0, "G023", "FriendInvite", string.Empty, null);
            }
            if (inviteProto.IsDifferenceCoin())
            {
                // For cherry, the money log splits the change into its paid-coin and free-coin
                // parts.
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, inviteProto.GetPCoinDifference(), inviteProto.GetFrCoinDifference(), inviteProto.pcoin, inviteProto.frcoin, "G023", "FriendInvite", string.Empty, null);
            }

            MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("1", _data._mid);


            //obj          指定したオブジェクト
            //functionYes  はいが押された(オブジェクト指定した場合)
            //functionNo   いいえが押された(オブジェクト指定した場合)
            if (inviteProto.count == WindowFriendInvite.instance.targetInviteCount1)
            {
                // １人目の報酬
                messageBox.receiveObj = this.gameObject;
                // Yes, no and close all point to the same reward method, so the reward message
                // follows however the result window is dismissed. The three targets are tested in
                // order and at most one applies; with no match the window gets no callbacks.
                messageBox.functionYes = "MessageReward1";
                messageBox.functionNo = "MessageReward1";
                messageBox.functionClose = "MessageReward1";
            }
            else if (inviteProto.count == WindowFriendInvite.instance.targetInviteCount2)
            {
                // ２人目の報酬
                messageBox.receiveObj = this.gameObject;
                messageBox.functionYes = "MessageReward2";
                messageBox.functionNo = "MessageReward2";
                messageBox.functionClose = "MessageReward2";
            }
            else if (inviteProto.count == WindowFriendInvite.instance.targetInviteCount3)
            {
                // ３人目の報酬
                messageBox.receiveObj = this.gameObject;
                messageBox.functionYes = "MessageReward3";
                messageBox.functionNo = "MessageReward3";
                messageBox.functionClose = "MessageReward3";

                //３人目の報酬動物をローカル処理で足す
                MonoSingleton<GachaManager>.Instance.LocalSummonFriendInviteReward(WindowFriendInvite.instance.rewardCount3);
            }

            // After success the row locks: the loop animation stops, the sprite turns gray and
            // _invite blocks presses until the row is rebuilt and Start reads the cooldown again.
            _btn.bLoopAnimation = false;

            _btnImage.spriteName = "BT_middle4_gray";
            _invite = true;

            // LINE offlineを使用
            List<string> lineUserIds = new List<string>();
            // The LINE message goes to this friend alone and carries the player's own display name
            // under "name".
            lineUserIds.Add(_data._mid);
            Dictionary<string, object> _textDataDic = new Dictionary<string, object>();
            _textDataDic.Add("name", MonoSingleton<ManagerData>.Instance._myProfile._displayName);
            MonoSingleton<ManagerData>.Instance.SendLIneMessage("invite_lgpkpk", lineUserIds, _textDataDic);

        }
        
    }


    /// <summary>
    /// Reached from the result window at the first target count. The text gets the friend's name as
    /// "[0]" and rewardCount1 as "[1]".
    /// </summary>
    void MessageReward1()
    {
        // 目覚し止めプレイ
        Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);

        string messageStr = Global._instanse.GetString(EString.eMessageBox_InviteReward1);
        messageStr = messageStr.Replace("[0]", _data._displayName);
        messageStr = messageStr.Replace("[1]", WindowFriendInvite.instance.rewardCount1.ToString());

        WindowMessage messageBox2 = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
        messageBox2._textureName = "Happy2";
        messageBox2._message = messageStr;


    }

    /// <summary>
    /// Reached at the second target count. Here "[0]" takes rewardCount2 and the friend's name is
    /// not inserted.
    /// </summary>
    void MessageReward2()
    {
        // 目覚し止めプレイ
        Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);

        string messageStr = Global._instanse.GetString(EString.eMessageBox_InviteReward2);
        messageStr = messageStr.Replace("[0]", WindowFriendInvite.instance.rewardCount2.ToString());

        WindowMessage messageBox2 = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
        messageBox2._textureName = "Happy2";
        messageBox2._message = messageStr;


    }
    /// <summary>
    /// Reached at the third target count. The reward is an animal, so its name is looked up in the
    /// CDN animal list, and a yes answer moves on to MessageShowAnimal.
    /// </summary>
    void MessageReward3()
    {
        // 目覚し止めプレイ
        Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);

        string messageStr = Global._instanse.GetString(EString.eMessageBox_InviteReward3);
        messageStr = messageStr.Replace("[0]", _data._displayName);

        // If no entry's ano equals rewardCount3, cdnIndex stays 0 and the first animal's name is
        // shown.
        int cdnIndex = 0;

        // A linear scan that stops at the first entry with a matching ano.
        for( int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
        {
            if (ManagerCdn.instanse._animals.data[i].ano == WindowFriendInvite.instance.rewardCount3)
            {
                cdnIndex = i;
                break;
            }
        }

        Protocol_AnimalCdn_ anima = ManagerCdn.instanse._animals.data[cdnIndex];

        messageStr = messageStr.Replace("[1]", anima.GetName());

        WindowMessage messageBox2 = ManagerMenu.instance.OpenWindow("WindowMessage", false, false).GetComponent<WindowMessage>();
        messageBox2._textureName = "Happy2";
        messageBox2._message = messageStr;

        messageBox2.receiveObj = this.gameObject;
        messageBox2.functionYes = "MessageShowAnimal";

    }

    /// <summary>
    /// Closes the invite window, assigns the static WindowAnimalDetailInfo._index the rewarded
    /// animal number, then opens the detail window.
    /// </summary>
    void MessageShowAnimal()
    {
        WindowFriendInvite.instance.Close();

        // 獲得したのが表彰するウインドウ
        WindowAnimalDetailInfo._index = WindowFriendInvite.instance.rewardCount3;
        ManagerMenu.instance.OpenWindow("WindowAnimalDetailInfo", false, false);
    }


    /// <summary>
    /// Seconds the row has spent outside the visible band without a break. It resets to 0 whenever
    /// the row is back inside.
    /// </summary>
    float hideTimer = 0.0f;
    void Update()
    {
        // World y above 0.3 or below -1.0 counts as outside. After more than 0.5 seconds there,
        // the row joins the hide set. HashSet.Add returns false when the row is already in the
        // set, so the deactivation runs once per stay.
        if (_transform.position.y > 0.3f)
        {
            hideTimer += Time.deltaTime;
            if (hideTimer > 0.5f)
            {
                // 非表示リストに登録
                if (WindowFriendInvite.instance._itemHideSet.Add(this.gameObject))
                {
                    this.gameObject.SetActiveRecursively(false);
                }
            }
        }
        else if (_transform.position.y < -1.0f)
        {
            hideTimer += Time.deltaTime;
            if (hideTimer > 0.5f)
            {
                // 非表示リストに登録
                if (WindowFriendInvite.instance._itemHideSet.Add(this.gameObject))
                {
                    this.gameObject.SetActiveRecursively(false);
                }
            }
        }
        else
        {
            hideTimer = 0.0f;
        }
    }
}
