/*
 * Builds one row of the in-game message box for a received item, item request or theme notice, and
 * handles taking it. Start reads the item record in _data and the sender profile in _from, then
 * fills the icon, count, timer and message labels and may load the sender's photo. A click goes
 * through BtnRecv, which either opens a confirmation window that calls OnBtnRecvAndSendClover back
 * by name, or goes straight to OnBtnRecv, which sends a server command or starts a ticket summon.
 * CommandDelegate_GetMsg applies the server reply to the global totals, shows a result window,
 * writes logs and asks the shared message box to remove this row. Update deactivates the row once
 * it has stayed outside the visible band for more than half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemMessageBox : MonoBehaviour
{
	
	/// <summary>
	/// Text placed on the receive button for every row at the end of Start.
	/// </summary>
	private const string RECIVE_BUTTON_MESSEGE	= "OK";		
	
 	/// <summary>
 	/// Wing count at or above which a wing gift (type 2001) shows "FULL" instead of a number.
 	/// </summary>
 	private const int FULL_WING_VALUE			= 300;
	/// <summary>
	/// Cached in Awake so Update does not fetch the transform every frame.
	/// </summary>
	private Transform		_transform;
	//----------------------------------
	public Protocol_GetMsg_	_data;
    /// <summary>
    /// Sender profile; may be null, in which case name placeholders become "unknown" and no photo
    /// is loaded.
    /// </summary>
    [System.NonSerialized] public UserProfile _from;
    [System.NonSerialized] public ItemMessageBox _upItem;
    [System.NonSerialized] public ItemMessageBox _downItem;
	public UITexture		_photo;
	public UILabel			_message;
	public UILabel			_recvBtnMsg;
	public UISprite			_recvBtnIcon;
	public UILabel			_textRecvItemCount;
	public UILabel			_textLeftTime;
	public UISprite			_btnBg;
	public GameObject		_objBtn;
	
	/// <summary>
	/// Downloaded sender photo, kept after Start assigns it to _photo.
	/// </summary>
	private Texture			_photoTexture;
	
	public int				_index;
	
    public UILabel _textThemeLimitTime;
    
    /// <summary>
    /// Time of the last accepted click, used by BtnRecv to ignore clicks less than 0.5 seconds
    /// apart.
    /// </summary>
    private float clickTime;
    /// <summary>
    /// Confirmation window opened by BtnRecv; OnBtnRecvAndSendClover reads its checkbox, so it must
    /// be set before that callback runs.
    /// </summary>
    private WindowMessageCheck _messageBoxLine;
    
    /// <summary>
    /// Set only by OnBtnRecvAndSendClover; makes CommandDelegate_GetMsg take the send-back path
    /// instead of showing a result window.
    /// </summary>
    private bool sendClover;
    /// <summary>
    /// Checkbox state copied from the confirmation window when the user accepts.
    /// </summary>
    private bool sendCloverLineMessage;
    
    /// <summary>
    /// Seconds the row has spent outside the visible band; reset to zero whenever it comes back
    /// inside.
    /// </summary>
    private float hideTimer = 0;
    
	void Awake()
	{
		_transform = transform;
	}
    
	/// <summary>
	/// Runs as a coroutine so a sender photo can be downloaded without blocking; every label is set
	/// before the first yield.
	/// </summary>
	IEnumerator Start()
	{
        // Theme notices (types 9998 and 9999) skip the icon and count and only set the button
        // state.
        if (IsThemeEventType() == false)
        {
            // The icon name comes from GetSpriteName, so a new item type needs a case there as
            // well.
            _recvBtnIcon.spriteName = GetSpriteName((PresentType)_data.type);
            _recvBtnIcon.MakePixelPerfect();
            // Count text rules, checked in order: request types 100–103 and tickets 3001–3003 show
            // nothing; any other value from 1 to 99 shows the number; otherwise a wing gift shows
            // "FULL" or its value.
            if (_data.type >= 100 && _data.type <= 103)
            {
                _textRecvItemCount.text = string.Empty;
            }
            else if (_data.type >= 3001 && _data.type <= 3003)
            {
                // Animal tickets hide the count the same way requests do.
                _textRecvItemCount.text = string.Empty;
            }
            else if (_data.value > 0 && _data.value < 100)
            {
                // This branch is checked before the wing case, so a type 2001 item with value 50
                // shows "50" and only values of 0 or 100 and up reach the wing branch.
                _textRecvItemCount.text = _data.value.ToString();
            }
            else if (_data.type == 2001)
            {
                // Example: value 300 meets FULL_WING_VALUE and shows "FULL" in a 24-point font;
                // value 150 shows "150".
                if (_data.value >= FULL_WING_VALUE)
                {
                    _textRecvItemCount.fontSize	= 24;
                    _textRecvItemCount.text		= "FULL";
                }
                else
                {
                    _textRecvItemCount.text		= _data.value.ToString();
                }
            }
            else
            {
                _textRecvItemCount.text = string.Empty;
            }
        }
        else if( _data.type == 9998 )
        {
            // Type 9998 gets a grey button with its collider off, so it cannot be clicked.
            _objBtn.GetComponent<BoxCollider>().enabled = false;
            _btnBg.spriteName = "BT_mid_gray";
        }
        else if( _data.type == 9999 )
        {
            // Type 9999 keeps the button clickable; OnBtnRecv opens the URL held in fsno for these
            // types.
            _objBtn.GetComponent<BoxCollider>().enabled = true;
            _btnBg.spriteName = "button02";
        }
		
		_recvBtnMsg.text = RECIVE_BUTTON_MESSEGE;
        
		// The time left runs to one day (86400 seconds) after ts and is clamped at zero. Example:
		// 5430 seconds left gives hours 5430/3600 = 1 and minutes (5430/60)%60 = 30, shown as
		// "01:30" after the localized prefix.
		if( IsThemeEventType() == false && _data.ts > 0 )
        {
			int leftTime = Global.LeftTime(_data.ts+86400);
			if( leftTime < 0 )
				leftTime = 0;	
			
			string textTime = Global._instanse.GetString(EString.eLeftTime) + " ";
			textTime += string.Format("{0:D2}",(leftTime / 3600));
			textTime += ":" + string.Format("{0:D2}",((leftTime / 60) % 60));
			
			_textLeftTime.text = textTime;
		}
        // Types 1000 and above clear the time label again even when it was just filled.
        if (_data.type >= 1000  
            && IsThemeEventType() == false)
		{
			_textLeftTime.text = string.Empty;	
		}
		
		// A null or empty msg counts as no message, which switches to a localized template chosen
		// by type.
		bool haveMessage = false;
		if( _data.msg != null && _data.msg.Length > 0 )
			haveMessage = true;
		
		// Request types 100–103 get a yellow button background in both message paths.
		if( _data.type >= 100 && _data.type <= 103 )
		{
			_btnBg.spriteName = "BT_mid_yellow";
		}
		
		// With a server message, non-theme rows move the label to y = 0 and give it a height of
		// 90.
		if (haveMessage)
        {
            if (IsThemeEventType() == false)
            {
                string msg = _data.msg;
                
                Vector3 pp = _message.cachedTransform.localPosition;
                pp.y		= 0;					
                _message.cachedTransform.localPosition = pp;
                _message.height		= 90;					
                
                // "[0]" in the server text is replaced by the item value wrapped in colour tags,
                // and the whole text gets a leading colour tag; without "[0]" the text is shown as
                // sent.
                if( msg.Contains( "[0]" ) == true )
                {
                    _message.color = Color.white;
                    _message.text = "[5D4426]" + msg.Replace("[0]", "[FF3F1A]" + _data.value + "[5D4426]");
                }
                else
                {
                    _message.text = msg;
                }
                    
                // Types 1000 and above show a fixed gift picture from Resources instead of a
                // sender photo; this path never downloads a photo.
                if( _data.type >= 1000 )
                {
                    _photo.mainTexture = Resources.Load("UI/bonigift") as Texture;
                    _photo.color = Color.white;
                }
            }
            else
            {
                // Theme rows split msg into the message body and a limit-time line; see
                // GetThemeEventMsg and GetThemeLimitTimeMsg.
                _message.text = GetThemeEventMsg();
                _textThemeLimitTime.text = GetThemeLimitTimeMsg();
            }
		}
		else
		{
			// Types without a case here keep an empty template, so the label ends up empty.
			string msg = string.Empty;
			if(  _data.type == 1 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_ItemClover);
			}
			else if( _data.type == 0 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_ItemClover);
			}
			else if( _data.type == 2 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_ItemCherry);
			}
			else if( _data.type == 3 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_ItemDiamond);
			}
			else if( _data.type == 4 )
			{
				// Type 4 also moves the label to y = 0 and clears the time label.
				msg = Global._instanse.GetString(EString.eMessageBox_ItemFP);
				Vector3 pp = _message.cachedTransform.localPosition;
				pp.y		= 0;
				_message.cachedTransform.localPosition = pp;
				_textLeftTime.text = string.Empty;
			}
			else if( _data.type == 100 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_RequestClover);
			}
			else if( _data.type == 101 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_RequestCherry);
			}
			else if( _data.type == 102 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_RequestDiamond);
			}
			else if( _data.type == 103 )
			{
				msg = Global._instanse.GetString(EString.eMessageBox_RequestFP);
			}
			
			// "[0]" in the template becomes the sender's display name, or "unknown" when no sender
			// profile was given.
			if( _from == null )
			{
				msg = msg.Replace("[0]","unknown");
			}
			else
			{
				msg = msg.Replace("[0]",_from._displayName);
			}
			
			// "[1]" becomes the item value, for example "5".
			msg = msg.Replace("[1]",_data.value.ToString());
			
			_message.text = msg;
			
            if (IsThemeEventType() == false)
            {
                //テーマがイベントで無い場合の処理
                
                if( _data.type >= 1000 )
                {
                    // Same fixed gift picture as the server-message path for types 1000 and up.
                    _photo.mainTexture = Resources.Load("UI/bonigift") as Texture;
                    _photo.color = Color.white;
                }
                else if( _from != null )
                {
                    // A random 0.1–0.3 second delay before the download; the rows then do not all
                    // start downloading in the same frame.
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));	
					
                    // The download enumerator is pumped by hand and each value it yields is
                    // yielded again, so Unity waits on it; its last Current is taken as the
                    // result.
                    IEnumerator e = PhotoHelp.WWW_LoadImage( _from._photoURL, true );
                    while( e.MoveNext() )
                    {
                        yield return e.Current;
                    }
                    // A null final result leaves the photo untouched; a texture replaces the
                    // material's image and resets the tint to white.
                    if( e.Current != null )
                    {
                        _photoTexture = e.Current as Texture;
                        _photo.material = null;
                        _photo.mainTexture = _photoTexture as Texture2D;
                        _photo.color = Color.white;
                    }
                }
            }
            yield return null;
		}
	}
	
	/// <summary>
    /// <note>
    /// クローバーのサンキューウインドウ２を作成したため、
    /// 各オブジェクトで持っているサンダイル画像名を
    /// 使用出来ないので、画像名をアイテムのタイプで判別する。
    /// </note>
    /// </summary>
    /// <param name="in_index"></param>
    /// <returns></returns>
    public string GetSpriteName(PresentType in_index)
    {
        // Names are matched in order, so an earlier match wins; the default value and eClover both
        // give "clovermini".
        if (in_index == default(PresentType))
        {
            return "clovermini";
        }
        else if (in_index == PresentType.eClover)
        {
            return "clovermini";
        }
        else if (in_index == PresentType.eCherry)
        {
            return "cherrymini";
        }
        else if (in_index == PresentType.eDiamond)
        {
            return "diamondmini";
        }
        else if (in_index == PresentType.eFP)
        {
            return "FPmini";
        }
        else if (in_index == PresentType.eSummonN)
        {
            return "giftmini";
        }
        else if (in_index == PresentType.eSummonP)
        {
            return "giftmini";
        }
        else if (PresentType.REQ_EVENT_RANGE_MIN <= in_index
            && PresentType.REQ_EVENT_RANGE_MAX >= in_index)
        {
            // Every value in the inclusive REQ_EVENT range returns "sendclovermini" before the
            // later checks are reached.
            return "sendclovermini";
        }
        else if (in_index == PresentType.eGiftCherry)
        {
            return "cherrygift_mini";
        }
        else if (in_index == PresentType.eGiftClover)
        {
            return "clovergift_mini";
        }
        else if (in_index == PresentType.eGiftDiamond)
        {
            return "gemgift_mini";
        }
        else if (in_index == PresentType.eGiftFP)
        {
            return "FPgiftmini";
        }
        //リクエストしたアイテムが帰ってきた
        else if (in_index == PresentType.eRequestClover)
        {
            return "sendclovermini";
        }
        else if (in_index == PresentType.eRequestCherry)
        {
            return "sendclovermini";
        }
        else if (in_index == PresentType.eRequestDiamond)
        {
            return "sendclovermini";
        }
        else if (in_index == PresentType.eRequestFP)
        {
            return "sendFPmini";
        }
        else if (in_index == PresentType.eWing)
        {
            return "winggift_mini";
        }
        else if (in_index == PresentType.eFreeClover)
        {
            return "timeclovergift_mini";
        }
        else if (in_index == PresentType.ANIMAL_TICKET_1)
        {
            return "Gacha1_mini";
        }
        else if (in_index == PresentType.ANIMAL_TICKET_2)
        {
            return "Gacha2_mini";
        }
        else if (in_index == PresentType.ANIMAL_TICKET_3)
        {
            return "Gacha3_mini";
        }
        else
        {

            // Any type not listed falls back to the generic gift icon.
            return "giftmini";
        }
    }
	void GetFriendData()
	{
		string param = string.Empty;
		
		param += ",";
	}
	
	/// <summary>
	/// Sends the receive request for this row by type; each parameter is appended with a leading
	/// comma. Types that match no branch do nothing here.
	/// </summary>
	void OnBtnRecv()
	{
		string param = string.Empty;
		
		// Type 0 uses its own command; types 1–6, 2000, 1000–1015 and accepted wing gifts all use
		// "getGift.php" with only the id.
		if( _data.type == 0 )
		{
			param += "," + _data.id;
			// Every server command here reports back to CommandDelegate_GetMsg, which updates
			// totals and removes the row on success.
			ManagerCommand.instanse.AddCommend("getSendClover.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);	
		}
		else if ( _data.type >= 1 && 
		          _data.type <= 6 )
		{
			param += "," + _data.id;
			ManagerCommand.instanse.AddCommend("getGift.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);	
		}
		else if ( _data.type == 2000 )
		{
			param += "," + _data.id;
			ManagerCommand.instanse.AddCommend("getGift.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);	
		}
		else if ( _data.type >= 100 && 
		          _data.type <= 103 )
		{
            // Request types 100–103 send fsno, then id, then a field built from ",1" followed by
            // the value.
            param += "," + _data.fsno;
            param += "," + _data.id;
            param += ",1" + _data.value.ToString();
			ManagerCommand.instanse.AddCommend("requestItemBack.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);		
		}
		else if ( _data.type >= 1000 && 
		          _data.type <= 1015 )
		{
			param += "," + _data.id;
			ManagerCommand.instanse.AddCommend("getGift.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);		
		}
		else if (_data.type == 2001)
        {
            // A wing gift is refused with a lock message while battle mode is not open, and also
            // when wing already equals wingm; only otherwise is the command sent.
            if (ManagerWorld.instanse.IsOpenBattleMode() == false)
            {
                WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
                window._message = Global._instanse.GetString(EString.MESSAGE_CANNOT_GET_WING_BY_CLOSE_BATTLESTAGE);
                window._textureName = "message_lock";
            }
            else if( MonoSingleton<ManagerData>.Instance._protoUser.wingm == MonoSingleton<ManagerData>.Instance._protoUser.wing )
            {
				// Wing equals wingm: a lock message is shown instead of sending the command.
				WindowMessage _windowMes = ManagerMenu.instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
				_windowMes._message = Global._instanse.GetString(EString.eMessageBox_FullWing);
				_windowMes._textureName = "message_lock";
			}
            else
            {
                param += "," + _data.id;
                ManagerCommand.instanse.AddCommend("getGift.php", param, new CommandDelegate(CommandDelegate_GetMsg), 0.5f);
            }
		}
        else if( _data.type >= 3001 &&
                 _data.type <= 3003 )
        {
            // Animal tickets skip the server command path; GachaManager reports through
            // OnDoneAnimalSummon.
            MonoSingleton<GachaManager>.Instance.UseAnimalTicket(_data.id, OnDoneAnimalSummon);
        }
        else if( IsThemeEventType() == true )
        {
            // Theme rows treat fsno as a URL and open it.
            Application.OpenURL( _data.fsno );
            return;
        }
 	}
    
    /// <summary>
    /// Invoked by name from the confirmation window's yes button (set in BtnRecv); takes the clover
    /// and sends one back to the same sender in a single command.
    /// </summary>
    void OnBtnRecvAndSendClover()
    {
        // Both flags must be set before the command is queued so that CommandDelegate_GetMsg takes
        // the send-back path.
        sendCloverLineMessage = _messageBoxLine._check;
        sendClover = true;
        
		string param = string.Empty;
        
        param += "," + _data.id;
        // Uses the sender's _mid as the recipient, so a sender profile is required here.
        param += "," + _from._mid;
        
		ManagerCommand.instanse.AddCommend("getAndSendClover.php",param,new CommandDelegate(CommandDelegate_GetMsg),0.5f);	
    }
    
    /// <summary>
    /// Button handler; clicks less than 0.5 seconds after the last accepted one are dropped.
    /// </summary>
    void BtnRecv()
    {
        if (Time.time - clickTime < 0.5f) return;
        
        clickTime = Time.time;
        
        // The send-back prompt is offered only for a clover (type 0) from a known sender whose
        // saved cooldown has run out.
        bool sendW = false;
        if( _data.type == 0 &&
            _from != null )
        {
            sendW = true;
			// The cooldown end time is stored per sender under "sc" plus a hash of the sender id;
			// 0 is used when nothing is stored. CommandDelegate_GetMsg writes it after a
			// send-back.
			int checkTime = PlayerPrefs.GetInt("sc" + Global.GetHashfromText(_from._mid), 0);
			int leftTime = Global.LeftTime(checkTime);
			
			// Time still left on the cooldown: no prompt, the clover is just received.
			if( leftTime > 0 )
				sendW = false;
        }
		
		if( sendW )
        {
            // The window keeps a reference to this object and the method name, and calls it by
            // name when the user confirms.
            _messageBoxLine = ManagerMenu.instance.OpenWindow("WindowMessageCheck", false, false, null).GetComponent<WindowMessageCheck>();
            _messageBoxLine._message = Global._instanse.GetString(EString.eMessageBox_CloverSendAndReceive);
            _messageBoxLine._checkText.text = Global._instanse.GetString(EString.eMessageBox_DoNotSendLineMessage);
            
            _messageBoxLine.receiveObj = gameObject;
            _messageBoxLine.functionYes = "OnBtnRecvAndSendClover";
        }
        else
        {
            OnBtnRecv();
        }
    }
    
    /// <summary>
    /// GachaManager callback for ticket use: START opens the summon window; any other state shows a
    /// caution message and keeps the row.
    /// </summary>
    private void OnDoneAnimalSummon( GachaManager.GachaState state, int ano )
    {
        if( state == GachaManager.GachaState.START )
        {
            SummonNewAnimal( ano );   
        }
        else
        {
            WindowMessage _windowMes
            = ManagerMenu.instance.OpenWindow( "WindowMessage", false,
                                                    false, null).GetComponent<WindowMessage>();
            _windowMes._textureName = "caution";
            _windowMes._message = Global._instanse.GetString( EString.SUMMON_CANT_GACHA );
			_windowMes.receiveObj = gameObject;
        }   
    }

    /// <summary>
    /// The static fields on WindowSummon are set before the window is opened, then this row is
    /// removed.
    /// </summary>
    private void SummonNewAnimal( int ano )
    {
        WindowSummon._event = false;
        WindowSummon._indexAnimal = ano;
        ManagerMenu.instance.OpenWindow("WindowSummon", false, false, null);
        WindowMessageBox.instance.RemoveItem( this );
    }
    
	/// <summary>
	/// Server reply handler for all receive commands; a result other than 1 changes nothing and the
	/// row stays.
	/// </summary>
	void CommandDelegate_GetMsg(int in_result,string in_data,int in_caching)
	{
		if( in_result == 1 )
		{
			string message = string.Empty;
			
			Protocol_GetMsgItem pData = JsonFx.Json.JsonReader.Deserialize<Protocol_GetMsgItem>(in_data);

			// A value of 0 is raised to 1 before it is used in the result texts and item logs.
			if( _data.value == 0 )
				_data.value = 1;

            // Request replies (types 100–103) leave the local totals unchanged; every other type
            // copies clover, coin and fp from the reply.
            if (_data.type >= 100
                && _data.type <= 103)
            {
            }
            else
            {
			    Global._clover	= pData.clover;
			    Global._cherry	= pData.coin;
                // Jewels are copied for every type except 0 and 1, and wings only for type 2001.
                if (_data.type != 0 &&
                    _data.type != 1)
                {
                    Global._jewel	= pData.jewel;
                }
                if (_data.type == 2001)
                {
                    MonoSingleton<ManagerData>.Instance._protoUser.wing	= pData.wing;
                }
			    Global._fp		= pData.fp;
                // Reply fields f1–f6 go to item slots 0–5 in order.
                Global.SetItemReady(0, pData.f1);
                Global.SetItemReady(1, pData.f2);
                Global.SetItemReady(2, pData.f3);
                Global.SetItemReady(3, pData.f4);
                Global.SetItemReady(4, pData.f5);
                Global.SetItemReady(5, pData.f6);
            }
			
			// The free-clover reward (type 2000) also stores the new free-clover time from the
			// reply.
			if( _data.type == 2000 )
			{
				Global._cloverFreeTime = pData.cts;	
			}
			
			// Send-back path: no result window; an optional message goes to the sender, then a new
			// cooldown is saved.
			if( sendClover )
			{
				// The message is sent only if the user's checkbox was on and the sender's _msgOn
				// is above zero.
				if( sendCloverLineMessage && _from._msgOn > 0 )
				{
					List<string> sendMids = new List<string>();
					sendMids.Add(_from._mid);
					
					Dictionary<string,object> param = new Dictionary<string,object>();
					
					param.Add("name",MonoSingleton<ManagerData>.Instance._myProfile._displayName);
					
					MonoSingleton<ManagerData>.Instance.SendLIneMessage("cloverget_lgpkpk",sendMids,param);
				}
				
				// Cooldown end is the current time plus _cloverWaitTimer, kept on the profile and
				// in PlayerPrefs under the same key BtnRecv reads.
				_from._tempCloverTimer = Global.GetTime() + Global._cloverWaitTimer;
				PlayerPrefs.SetInt("sc" + Global.GetHashfromText(_from._mid),_from._tempCloverTimer);
			}
			else
			{
                // Result text by type: replies to requests 100 and 103 name the sender, received
                // items show the value via "[1]", and types without a case use the generic item
                // text.
                if (_data.type == 100)
                {
                    if( _from == null )
                    {
                        message = Global._instanse.GetString(EString.eMessageBox_ReplyClover).Replace("[0]","unknown");
                    }
                    else
                    {
                        message = Global._instanse.GetString(EString.eMessageBox_ReplyClover).Replace("[0]",_from._displayName);
                    }
                }
                else if (_data.type == 103)
                {
                    if (_from == null)
                    {
                        message = Global._instanse.GetString(EString.eMessageBox_ReplyFP).Replace("[0]", "unknown");
                    }
                    else
                    {
                        message = Global._instanse.GetString(EString.eMessageBox_ReplyFP).Replace("[0]", _from._displayName);
                    }
                    
                    // When the reply's reChap is 1 and the sender is known, a message is also sent
                    // to that sender.
                    if( pData.reChap == 1 && _from != null )
                    {
                        List<string> sendMids = new List<string>();
                        sendMids.Add(_from._mid);
                        
                        Dictionary<string,object> param = new Dictionary<string,object>();
                        
                        param.Add("name",MonoSingleton<ManagerData>.Instance._myProfile._displayName);
                        
                        MonoSingleton<ManagerData>.Instance.SendLIneMessage("fpget_lgpkpk", sendMids, param);
                    }
                }
                else if (_data.type == 0 ||
                         _data.type == 1 ||
                         _data.type == 1000)
                {
					message = Global._instanse.GetString(EString.eMessageBox_GetClover).Replace("[1]",_data.value.ToString());
				}
                else if (_data.type == 2 ||
                         _data.type == 1001 )
                {
					message = Global._instanse.GetString(EString.eMessageBox_GetCherry).Replace("[1]",_data.value.ToString());
				}
                else if (_data.type == 3 ||
                         _data.type == 1002)
                {
					message = Global._instanse.GetString(EString.eMessageBox_GetDiamond).Replace("[1]",_data.value.ToString());
				}
                else if (_data.type == 4 ||
                         _data.type == 1003 )
                {
					message = Global._instanse.GetString(EString.eMessageBox_GetFP).Replace("[1]",_data.value.ToString());
				}
				else if ( _data.type == 2001 )
				{
					// Uses the wing total just copied from the reply: if it has reached wingm the
					// dedicated wing text is shown.
					if(MonoSingleton<ManagerData>.Instance._protoUser.wing==MonoSingleton<ManagerData>.Instance._protoUser.wingm)
					{
						message = Global._instanse.GetString(EString.eMessageBox_GetWing);
					}
					else
					{
						message = Global._instanse.GetString(EString.eMessageBox_GetItem);
					}
				}
				else
				{
					message = Global._instanse.GetString(EString.eMessageBox_GetItem);
				}
			
				// Picture for the result window, chosen by type; "OK" stays for types without a
				// case.
				WindowMessage _windowMes = ManagerMenu.instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
			
				_windowMes._textureName = "OK";
				
				if( _data.type == 2 ||
                    _data.type == 1001 )
				{
					_windowMes._textureName = "Cherrygift";
				}
				else if( _data.type == 1 ||
                         _data.type == 1000)
				{
					_windowMes._textureName = "Clovergift";
				}
				else if( _data.type == 3 || 
                         _data.type == 1002)
				{
					_windowMes._textureName = "Gemgift";
				}
				else if( _data.type == 4 ||
                         _data.type == 1003 )
				{
					_windowMes._textureName = "FPgift";
				}
				else if( _data.type == 100 || 
				         _data.type == 0 )
				{
					_windowMes._textureName = "Clover";
				}
				else if( _data.type == 103 )
				{
					_windowMes._textureName = "FP";
				}
				else if ( _data.type == 2001 )
				{
					_windowMes._textureName = "winggift";
				}
				else if ( _data.type == 2000 )
				{
					_windowMes._textureName = "timeclovergift";	
				}
				
				_windowMes._message = message;
			}
			
            // Each currency that changed, according to the reply, gets a money log and a user-info
            // log; several can fire for one reply.
            if (pData.IsDifferenceFP())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
                    BuyMoneyType.FriendPoint,
                    0, pData.GetFpDifference(),
                    0, pData.afp,
                    "G022", string.Empty, string.Empty, null);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData( pData, true );
            }
            if (pData.IsDifferenceClover())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
                    BuyMoneyType.Clover,
                    pData.GetCloverDifference(), 0,
                    pData.aClover, 0,
                    "G022", string.Empty, string.Empty, null);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(pData, true);
            }
            if (pData.IsDifferenceCoin())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
                    BuyMoneyType.Cherry,
                    pData.GetPCoinDifference(), pData.GetFrCoinDifference(),
                    pData.pcoin, pData.frcoin,
                    "G022", string.Empty, string.Empty, null);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(pData, true);
            }
            if (pData.IsDifferenceJewel())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
                    BuyMoneyType.Diamond,
                    pData.GetPJewelDifference(), pData.GetFrJewelDifference(),
                    pData.pjewel, pData.frjewel,
                    "G022", string.Empty, string.Empty, null);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(pData, true);
            }
            if (pData.IsDifferenceWing())
            {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(
                    BuyMoneyType.Wing,
                    pData.GetWingDifference(), 0,
                    pData.aWing, 0,
                    "G022", string.Empty, string.Empty, null);
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(pData, true);
            }
            
            // Social logs for a known sender, with a code per type: 100, 103, 0 and 4.
            if (_from != null)
            {
                if (_data.type == 100)
                {
                    MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("13", _from._mid);
                }
                else if (_data.type == 103)
                {
                    MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("16", _from._mid);
                }
                //cloverを受け取るとき
                else if (_data.type == 0)
                {
                    MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("14", _from._mid);
                }
                else if (_data.type == 4)
                {
                    MonoSingleton<ManagerData>.Instance.SendSocialLogGrowthyData("17", _from._mid);
                }
            }
            // Item logs: clover and wing amounts come from the reply differences, the free-play
            // reward logs -1, and bomb types 1011–1013 log the item value.
            if (pData.IsDifferenceClover())
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "Clover",
                    pData.GetCloverDifference(), 1,
                    0, 0);
            }
            if (pData.IsDifferenceWing())
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "AdventureEnergy",
                    pData.GetWingDifference(), 1,
                    0, 0);
            }
            if (_data.type == 2000)
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "30min free play",
                    -1, 1,
                    0, 0);
            }
            if (_data.type == 1011)
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "LineBomb",
                    _data.value, 1,
                    0, 0);
            }
            if (_data.type == 1012)
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "DoubleBomb",
                    _data.value, 1,
                    0, 0);
            }
            if (_data.type == 1013)
            {
                MonoSingleton<ManagerData>.Instance.SendGameItemLogGrowthyData(
                    false, "RainbowBomb",
                    _data.value, 1,
                    0, 0);
            }
			
			// Runs after every successful reply, including the send-back path.
			WindowMessageBox.instance.RemoveItem(this);
		}
	}
	
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Rows above y = 0.8 or below y = -0.81 are deactivated once they have stayed out for more
	/// than 0.5 seconds; the object is deactivated only when adding it to the shared hidden set
	/// returns true.
	/// </summary>
	void Update()
	{
		if(_transform.position.y  > 0.8f)
		{
			hideTimer += Time.deltaTime;
			if (hideTimer > 0.5f && WindowMessageBox.instance._itemHideSet.Add(gameObject))
			{
				gameObject.SetActiveRecursively(false);
			}
		} else if (_transform.position.y < -0.81f)
        {
            hideTimer += Time.deltaTime;
            if (hideTimer > 0.5f && WindowMessageBox.instance._itemHideSet.Add(gameObject))
            {
                gameObject.SetActiveRecursively(false);
            }
        } else {
            // Back inside the band, the timer restarts, so leaving briefly while scrolling does
            // not hide the row.
            hideTimer = 0;
        }
	}
    
    /// <summary>
    /// Types 9998 and 9999 are theme notices; every other type is an item row.
    /// </summary>
    private bool IsThemeEventType()
    {
        if( _data.type == 9998 ||
			_data.type == 9999 )
        {
            //テーマイベントの時。
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Builds the theme message from msg split on newlines: type 9998 uses the first line, type
    /// 9999 the first two, which it expects to be present.
    /// </summary>
    private string GetThemeEventMsg()
    {
        // Example: "A\nB\nC" gives "A" for 9998 and "A\nB" for 9999.
        string[] msgs = _data.msg.Split('\n');
        string ret = string.Empty;

        if (_data.type == 9998)
        {
            //テーマイベント
            ret = msgs[0];
        }
        else if (_data.type == 9999)
        {
            //テーマイベント
            ret = msgs[0];
            ret += "\n" + msgs[1];
        }
        return ret;
    }
    
    /// <summary>
    /// The limit-time text is the last line of msg with a colour tag in front; for "A\nB\nC" this
    /// is "[000000]C".
    /// </summary>
    private string GetThemeLimitTimeMsg()
    {
        string[] msgs = _data.msg.Split('\n');
        string ret = "[000000]" + msgs[msgs.Length - 1];
        return ret;
    }
}
