/*
 * Runs the limited-time item-pack sale window. Awake writes the sale end date into the date label
 * and adjusts its layout per language. Start takes over the pack images that ManagerWorld holds,
 * then asks PurchaseManager for package product ids. Buying stores a price string on ManagerData,
 * chosen by language and pack type, and starts a purchase; closing refreshes ManagerWorld's pack
 * button. Both buttons share one half-second click guard.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アイテムパックウィンドウの処理.
/// </summary>
public class WindowItemPack : WindowBase
{
    public static WindowItemPack instance = null;

    [System.NonSerialized]
    public Transform _transform;        // トランスフォーム

    public UITexture _imgMainBG;
    public UITexture _imgTitle;
    public UITexture _imgMsg;
    public UITexture _imgItem;
    public UITexture _imgBeforePrice;
    public UITexture _imgAfterPrice;
    public UITexture _imgSaleSign;

    public UILabel _textBtnBuy;
    public UILabel _textEventDate;

    public GameObject _objBtnBuy;
    public GameObject _objBtnClose;

    public UISprite _imgBtnBuyBG;

    public float _eventTime; //イベントの終了時間
	
	//ボタンの二重連打防止
	float clickTimer = 0;

    /// <summary>
    /// Static value shared by all instances, separate from the per-instance eventType set through
    /// SetEventType.
    /// </summary>
    public static int _eventType = 0;      //1はコインパック、2はレアパック

    private int eventType = 0;  // 1はコインパック、2はレアパック

    private string path;   //画像Getする用のpath

    /// <summary>
    ///  起動.
    /// </summary>
    void Awake()
    {
        base.Awake();
        instance = this;
        
		_transform = transform;
        // GetEventTime reads ManagerData here in Awake, so the sale limit time must be available
        // before the window is created; the result replaces [0] in the localized string.
        _textEventDate.text = Global._instanse.GetString(EString.EventItemPack_LimitTime).Replace("[0]", GetEventTime());
		
		// Thai, Taiwanese and Japanese text each get their own label offset, and every other
		// language takes the last branch; only Japanese uses font size 23.
		if(Global.systemLanguage == CurrLang.eThailand){
			_textEventDate.transform.localPosition = new Vector3(6.22f,106.4f,0f);
			_textEventDate.fontSize = 25;
		}
		else if(Global.systemLanguage == CurrLang.eTaiwan){
			_textEventDate.transform.localPosition = new Vector3(3.8f,106f,0f);
			_textEventDate.fontSize = 25;
			
		}
		else if(Global.systemLanguage == CurrLang.eJapan){
			_textEventDate.transform.localPosition = new Vector3(3.8f,104.76f,0f);
			_textEventDate.fontSize = 23;
		}
		else{
			_textEventDate.transform.localPosition = new Vector3(8.22f,104.4f,0f);
			_textEventDate.fontSize = 25;

		}
    }

    /// <summary>
    ///  初期化.
    /// </summary>
    IEnumerator Start()
    {
        base.Start();

        SetImage();

        MonoSingleton<PurchaseManager>.Instance.ProductIdsRequest(PurchaseManager.PurchasePlaceType.PACKAGE_ITEM, null);

        yield return null;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// ロード完了.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true);
    }
    #region-- 各種取得 ---------------------------------------------------------
    /// <summary>
    /// 画像のPath取得
    /// </summary>
    /// <returns></returns>
    private string GetPath()
    {
        return this.path;
    }

    /// <summary>
    /// EventC或EventRを設定する
    /// </summary>
    /// <param name="eventType"></param>
    public void SetEventType(int eventType)
    {
        this.eventType = eventType;
    }

    /// <summary>
    /// EventC或EventRを取得する。C大、Ｒ小
    /// </summary>
    /// <returns></returns>
    public int GetEventType()
    {
        return (this.eventType);
    }
    #endregion

    #region -- 画像のSet ---------------------------------------------------------
    private void SetImage()
    {
            // Each texture is moved from ManagerWorld to a widget and sized to its pixels, and
            // then the ManagerWorld field is cleared, so the images can be applied only once; a
            // second call would assign nulls.
            _imgMainBG.mainTexture = ManagerWorld.instanse.itemPackBG as Texture;
            _imgMainBG.MakePixelPerfect();
            ManagerWorld.instanse.itemPackBG = null;

            _imgTitle.mainTexture = ManagerWorld.instanse.itemPackTitle as Texture;
            _imgTitle.MakePixelPerfect();
            ManagerWorld.instanse.itemPackTitle = null;

            _imgMsg.mainTexture = ManagerWorld.instanse.itemPackText01 as Texture;
            _imgMsg.MakePixelPerfect();
            ManagerWorld.instanse.itemPackText01 = null;

            _imgItem.mainTexture = ManagerWorld.instanse.itemPackGem as Texture;
            _imgItem.MakePixelPerfect();
            ManagerWorld.instanse.itemPackGem = null;

            _imgBeforePrice.mainTexture = ManagerWorld.instanse.itemPAckText02 as Texture;
            _imgBeforePrice.MakePixelPerfect();
            ManagerWorld.instanse.itemPAckText02 = null;

            _imgAfterPrice.mainTexture = ManagerWorld.instanse.itemPackPrice as Texture;
            _imgAfterPrice.MakePixelPerfect();
            ManagerWorld.instanse.itemPackPrice = null;

            _imgSaleSign.mainTexture = ManagerWorld.instanse.itemPackBonus as Texture;
            _imgSaleSign.MakePixelPerfect();
            ManagerWorld.instanse.itemPackBonus = null;
    }
    #endregion

    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    void BtnClose()
    {
		// Shared half-second guard: after a press at 10.0 s, a press at 10.3 s on either button is
		// dropped and one at 10.6 s goes through. Because clickTimer starts at 0, presses in the
		// first half second of play are dropped too.
		if(Time.time - clickTimer < 0.5f) return;
		clickTimer = Time.time;

		ManagerMenu.instance.DestroyWindow(this);
        // After closing, ManagerWorld refreshes its item-pack button.
        ManagerWorld.instanse.RefleshBtnItemPack();
    }

    //	期間限定以外のボタンの挙動規制
    public void EnableBtnBuy(bool in_enable)
    {
        // Enabling turns on the buy button's collider and its normal sprite; disabling blocks
        // clicks and shows the gray sprite.
        if (in_enable)
        {
            _objBtnBuy.GetComponent<BoxCollider>().enabled = true;
            _imgBtnBuyBG.spriteName = "butTile1";
        }
        else
        {
            _objBtnBuy.GetComponent<BoxCollider>().enabled = false;
            _imgBtnBuyBG.spriteName = "BT_middle4_gray";
        }
    }

    /// <summary>
    /// 購入ボタン.
    /// </summary>
    void BtnBuy()
    {
		if(Time.time - clickTimer < 0.5f) return;
		clickTimer = Time.time;

        // The price string depends on both the language (Japanese or any other) and the pack type
        // from ManagerWorld; a type outside 1 to 4 leaves buyJewelPrice at its earlier value when
        // the purchase starts.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
                if (ManagerWorld.instanse.GetItemPackType() == 1)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "360";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 2)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "1400";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 3)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "480";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 4)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "2000";
                }
        }
        else
        {
                if (ManagerWorld.instanse.GetItemPackType() == 1)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "2.78";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 2)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "10.81";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 3)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "3.71";
                }
                else if (ManagerWorld.instanse.GetItemPackType() == 4)
                {
                    MonoSingleton<ManagerData>.Instance.buyJewelPrice = "15.44";
                }
        }

        MonoSingleton<PurchaseManager>.Instance.OnPurchase(null);
    }

    private string GetEventTime()
    {
        System.DateTime time = Global.GetDateTime(MonoSingleton<ManagerData>.Instance.GetItemPackLimitTime());

        // Formats the limit as year, month and day separated by dots, with month and day
        // zero-padded.
        string str = time.ToString("yyyy.MM.dd");
        return str;
    }
}
