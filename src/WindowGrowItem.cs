/*
 * Shows a popup for a received growth item. Start picks the icon and message by _plantType and
 * plays a sound. Either button closes the window and can then call back into an object chosen by
 * the caller.
 */
using UnityEngine;

/// <summary>
/// 成長アイテム取得ウィンドウの処理.
/// </summary>
public class WindowGrowItem : WindowBase
{
    [System.NonSerialized]
    public Transform _transform;                             // トランスフォーム.

    [System.NonSerialized]
    public static WindowGrowItem _instance = null;      		      // 外部参照用.

    /// <summary>
    /// Must be set before Start runs; only apple, bomb, line bomb, rainbow and clover pick an icon
    /// and message, and any other value leaves both unchanged.
    /// </summary>
    [System.NonSerialized]
    public PlantType _plantType;

    /// <summary>
    /// Target object and method name for the callback fired on close; a null functionYes means no
    /// callback.
    /// </summary>
    [System.NonSerialized]
    public GameObject receiveObj;
    [System.NonSerialized]
    public string functionYes;

    public UILabel _textTitle;            // テキストTitle.
    public UILabel _textMessage;          // テキストメッセージ.
    public UITexture _textureIcon;
	public UILabel _textOk;      // テキストOK.
    
    /// <summary>
    ///  起動.
    /// </summary>
    void Awake()
    {
        base.Awake();
        _instance = this;
        _transform = transform;

    }

    /// <summary>
    ///  初期化.
    /// </summary>
    void Start()
    {
        base.Start();

        _textTitle.text = Global._instanse.GetString(EString.eGrowItem_Title);
        _textOk.text = Global._instanse.GetString(EString.Btn_OK);

        if (_plantType == PlantType.eApple)
        {
            _textureIcon.mainTexture = Resources.Load("Message/itemappleget") as Texture;
            _textMessage.text = Global._instanse.GetString(EString.eGrowItem_Apple);
        }
        else if (_plantType == PlantType.eBomb)
        {
            _textureIcon.mainTexture = Resources.Load("Message/itembombget") as Texture;
            _textMessage.text = Global._instanse.GetString(EString.eGrowItem_Bomb);
        }
        else if (_plantType == PlantType.eLineBomb)
        {
            _textureIcon.mainTexture = Resources.Load("Message/itemlineget") as Texture;
            _textMessage.text = Global._instanse.GetString(EString.eGrowItem_Linebomb);
        }
        else if (_plantType == PlantType.eRainbow)
        {
            _textureIcon.mainTexture = Resources.Load("Message/itemrainbowget") as Texture;
            _textMessage.text = Global._instanse.GetString(EString.eGrowItem_Rainbow);
        }
        else if (_plantType == PlantType.eClover)
        {
            _textureIcon.mainTexture = Resources.Load("Message/itemcloverget") as Texture;
            _textMessage.text = Global._instanse.GetString(EString.eGrowItem_Clover);
        }

        // The same apple sound plays for every plant type.
        Global.AudioPlay(Global._instanse._audioGetGrowItemApple, AudioPriority.eSystem);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// ロード完了.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }
    
    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    void BtnClose()
	{
		ManagerMenu.instance.DestroyWindow(this);
        // The callback goes to receiveObj with this window's GameObject as argument;
        // DontRequireReceiver makes a missing method a no-op, and clearing functionYes keeps it
        // from firing twice.
        if(functionYes != null)
        {
            receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
            functionYes = null;
        }
    }

    /// <summary>
    /// OKボタン.
    /// </summary>
    void BtnOk()
    {
        ManagerMenu.instance.DestroyWindow(this);
        // Follows the same path as BtnClose.
        if (functionYes != null)
        {
            receiveObj.SendMessage(functionYes, gameObject, SendMessageOptions.DontRequireReceiver);
            functionYes = null;
        }
    }
}
