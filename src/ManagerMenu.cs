/*
 * Keeps one persistent top bar across scene loads that shows the jewel, cherry, clover and wing
 * counts and manages popup windows above it. Awake keeps only the first instance and sets whether
 * the bar starts visible. Start and CoResetEvent wait for ManagerData._dataSuccess before they
 * read CDN flags for the sale badges. Update eases each count label toward its newest value and
 * refreshes the clover timer while the bar is active. OpenWindow and DestroyWindow both read the
 * static WindowBase._windowList to set the bar's z position, panel depth and visibility. The Btn
 * handlers close conflicting windows before opening a shop, and ShowWing slides the wing and
 * clover groups and swaps the music.
 */
using UnityEngine;
using System.Collections;

public class ManagerMenu : MonoBehaviour
{
	public UIAnchor _anchorCenter;
	public UIAnchor _anchorUp;
	public UIAnchor _anchorDown;
	public UIPanel _panelTopUI;
	public PokoButton _btnCloverShop;
	public PokoButton _btnCherryShop;
	public PokoButton _btnJewelShop;
    public UILabel _textCloverTimer;
    public UILabel _textCloverCount;
    public UILabel _textCherry;
    public UILabel _textJewel;
	public PokoButton _btnWing;
	public UILabel _textWing;
	public UILabel _textWingMax;
	public UISprite _iconClover;
	public UISprite _iconWing;
    public GameObject _objFlyClover;
	public GameObject _objParticle;
	public GameObject _objParticleSummon;
    public GameObject _objAnimalState;
	public GameObject _objFlyVegetable;
	public UISprite _network;
	public Transform _networkT;
	public UISprite _spriteSignCherrySale;
	public UISprite _spriteSignCloverSale;
	public UISprite _spritesignDiamondSale;
    public UISprite _spriteCloverFreeTime;
    public UISprite _spriteSignWingSale;
	public GameObject _sideBar;
	public GameObject _objRankIconGround;
	public GameObject _objVegetInfo;
	public GameObject _objHelpBox; // 日本語チュートリアルなし(20150318)
	public GameObject _objCookieBox;
	
	#region private parameters.
	private HelpBox _helpBox;
	/// <summary>
	/// Start value of the jewel counting animation; the field with the extra underscore below holds
	/// the last target seen.
	/// </summary>
	private int _jewelCount_;
	/// <summary>
	/// Starts at -1, so the first Update sees a change for any count other than -1 and starts an
	/// animation counting up from -1.
	/// </summary>
	private int _jewelCount__ = -1;
	private int _cherryCount_;
	private int _cherryCount__ = -1;
    private int _wingCount_;
    private int _wingCount__ = -1;
    private int _wingMaxCount_;
    private int _wingMaxCount__ = -1;
    private int _cloverCount_ = -1;
	// 残り時間が変化したら再読み込みするために現在のクロバー残り時間を保存しておく変数
	private int cloverChargeLeftTime = -1;
	/// <summary>
	/// Scene-level visibility set by ResetScreen; DestroyWindow hides the top bar only when this is
	/// false.
	/// </summary>
	private bool _topUIBaseState;
	private float _jewelCount_timer;
	private float _cherryCount_timer;
	private float _wingCount_timer;
	private float _wingMaxCount_timer;
	private float btnTime;
	/// <summary>
	/// Slide progress from 0 to 1, shared by both branches of CoShowWing, so a reversed slide
	/// resumes from the current point instead of jumping.
	/// </summary>
	private float ratioWingUI;
	/// <summary>
	/// ShowWing compares the requested state with this to decide whether the music must change.
	/// </summary>
	public static bool showWingUI = false;
	private bool showHelpBox = false;
	/// <summary>
	/// Cleared when the purchase info request is queued and set only when a successful reply
	/// arrives.
	/// </summary>
	private bool getPurchaseInfoData;
	public Transform _rootWing, _rootClover;
	#endregion
	
	public static ManagerMenu instance = null;
	void Awake()
	{
		// A later copy destroys itself at once, so only the first instance, kept alive by
		// DontDestroyOnLoad, is reachable through instance.
		if (instance != null) {
			DestroyImmediate (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		// first reset screen.
		if (Application.loadedLevelName == "Menu") {
			ResetScreen (true);
		} else {
			ResetScreen (false);
		}
		
		// The offline icon stays hidden until RefleshNetIcon runs at the end of Start.
		_network.enabled = false;
		_btnWing.effectColor = false;
	}
	
	IEnumerator Start()
	{
		if (_sideBar != null) {
			// The ratio is height over width. For example, 1920 by 1080 in portrait gives 1.78 and
			// destroys the side bar, while 1024 by 768 gives 1.33 and keeps it.
			if ((float)Screen.height / (float)Screen.width >= 1.49f) {
				Destroy (_sideBar);
				_sideBar = null;
			}
		}		
		while(!ManagerData._dataSuccess) yield return null;
		// A value of 0 hides the badge and 1 shows it; any other value leaves the sprite as it was
		// set in the scene.
		if (ManagerCdn.instanse._cdnData.cE == 0)
			_spriteSignCherrySale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.cE == 1)
			_spriteSignCherrySale.enabled = true;
		
		if (ManagerCdn.instanse._cdnData.clE == 0)
			_spriteSignCloverSale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.clE == 1)
			_spriteSignCloverSale.enabled = true;
		
		if (ManagerCdn.instanse._cdnData.dE == 0)
			_spritesignDiamondSale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.dE == 1)
			_spritesignDiamondSale.enabled = true;

		// The wing sale badge is shown when either CDN wing price is below the matching Global
		// price; nothing here ever hides it again.
		if (ManagerCdn.instanse._cdnData.bwc < Global._instanse.wingCherryPrice
		    || ManagerCdn.instanse._cdnData.bwj < Global._instanse.wingJewelPrice)
			_spriteSignWingSale.enabled = true;
		
		// rollback Line icon show/hide state.
		RefleshNetIcon ();
		
		yield return null;
	}

	/// <summary>
	/// The network icon is shown only while Global._online is false.
	/// </summary>
	public void RefleshNetIcon()
	{
		if( Global._online ==  false ) { // onlineにならなかったらオフライン起動。
			_network.enabled = true;
		} else {
			_network.enabled = false;
		}
	}
	
	void OnLevelWasLoaded(int level){
		// Only a load of the Menu scene resets the screen; other scenes keep the current top bar
		// state and window list.
		if (Application.loadedLevelName == "Menu") {
			ResetScreen (true);
		}
    }
	
	/// <summary>
	/// Sets the base visibility of the top bar and empties the static window list, so
	/// GetShowTopUIIndex and GetShowTopUICount stop counting windows from the previous scene.
	/// </summary>
	public void ResetScreen(bool in_showTopUIState)
	{
		// delete all windows.
		// Menu.csのストーリー実装でWindowListが2件残っているので初期化
		_topUIBaseState = in_showTopUIState;
		
		if (_topUIBaseState) {
			_panelTopUI.gameObject.SetActiveRecursively (true);
		} else {
			_panelTopUI.gameObject.SetActiveRecursively (false);
		}
		
		WindowBase._windowList.Clear( );
	}
	
	void Update()
	{
		// The offline icon runs before the data check, so it is repositioned every frame even
		// while data is still loading. Its height depends on whether the top bar is active.
		if( Global._online == false ) {
			if(_panelTopUI.cachedGameObject.activeSelf) {
				_networkT.localPosition = new Vector3(-328,-103,0);
			} else {
				_networkT.localPosition = new Vector3(-328,-25,0);
			}
		}
		
		// show top ui.
		if( ManagerData._dataSuccess == false ) {
			return;
		}
		
	
		// jewel.
		if( _jewelCount__ != Global._jewel ) {
			_jewelCount_timer = 0;
			_jewelCount_ = _jewelCount__;
			_jewelCount__ = Global._jewel;
		}
		
		_jewelCount_timer += Global._deltaTime * 5;
		if( _jewelCount_timer >= 1 ) {
			_textJewel.text = Global._jewel.ToString( );
		} else {
			_textJewel.text = ((int)Mathf.Lerp(_jewelCount_, Global._jewel, _jewelCount_timer)).ToString( );
		}
		
		// clover
		if( _panelTopUI.cachedGameObject.activeSelf ) {
			// RefleshClover is requested only when online, with data loaded, no FlyClover effect
			// running, fewer than 5 clovers and no free time left. It is requested again only when
			// the LeftTime value differs from the one stored, so frames with an unchanged value
			// make no call.
			if (ManagerData._dataSuccess == true && Global._online == true && FlyClover.instanse == null) { // flyCloverのエフェクト中は実行を中断する
				// ネットワーク接続中や初期化処理中は取得しない様にする
				
				if (Global._clover < 5 && Global.LeftTime(Global._cloverFreeTime) <= 0 ) { // 無料状態の時は表示しない
					int cloverTime = Global.LeftTime(Global._cloverTimer);
					
					if (cloverChargeLeftTime != cloverTime) {
						MonoSingleton<ManagerData>.Instance.RefleshClover ();
						cloverChargeLeftTime = cloverTime;
					}
				}
			}

			// 無料中のメニュー処理
			if( Global.LeftTime(Global._cloverFreeTime) > 0
				&& Global._online == true
			) {
				_textCloverCount.text = "FREE";
				_textCloverTimer.text = "[FFD800]" + ManagerData.GetCloverFreeTimeText();
				_spriteCloverFreeTime.enabled = true;
			} else { // 無料状態ではない時の処理
				// クローバーが変わったら最新情報取得
				if( _cloverCount_ != Global._clover ) {
					_cloverCount_ = Global._clover;
				}
				_textCloverCount.text = Global._clover.ToString( );
				_textCloverTimer.text = ManagerData.GetCloverTimeText( );
				_spriteCloverFreeTime.enabled = false;
				_textCloverTimer.color = Color.white;
			}
		}
		
		// cherry.
		int count = Global._cherry;
		if( _cherryCount__ != count ) {
			_cherryCount_timer = 0;
			_cherryCount_ = _cherryCount__;
			_cherryCount__ = count;
		}
		
		_cherryCount_timer += Global._deltaTime * 5;
		if( _cherryCount_timer >= 1 ) {
			_textCherry.text = count.ToString( );
		} else {
			_textCherry.text = ((int)Mathf.Lerp(_cherryCount_, count, _cherryCount_timer)).ToString( );
		}
		
		
		// wing
		if( Global._online == true ) {
			int wcount = MonoSingleton<ManagerData>.Instance._protoUser.wing;
			if( _wingCount__ != wcount ) {
				_wingCount_timer = 0;
				_wingCount_ = _wingCount__;
				_wingCount__ = wcount;
			}
			
			_wingCount_timer += Global._deltaTime * 5;
			if( _wingCount_timer >= 1 ) {
				_textWing.text = wcount.ToString( );
			} else {
				_textWing.text = ((int)Mathf.Lerp(_wingCount_, wcount, _wingCount_timer)).ToString( );
			}
			
			// The maximum wing count uses the same easing, and its label is prefixed with "/".
			int wmcount = MonoSingleton<ManagerData>.Instance._protoUser.wingm;
			if( _wingMaxCount__ != wmcount ) {
				_wingMaxCount_timer = 0;
				_wingMaxCount_ = _wingMaxCount__;
				_wingMaxCount__ = wmcount;
			}
			
			_wingMaxCount_timer += Global._deltaTime * 5;
			if( _wingMaxCount_timer >= 1 ) {
				_textWingMax.text = "/" + wmcount;
			} else {
				_textWingMax.text = "/" + ((int)Mathf.Lerp(_wingMaxCount_, wmcount, _wingMaxCount_timer)).ToString( );
			}
		}
	}
	
	/// <summary>
	/// windowCount becomes true when either the closed window or the window now on top of the list
	/// has _showTopUI false, and only then is the top bar depth changed. onDestroy runs
	/// synchronously at the end.
	/// </summary>
	public void DestroyWindow ( WindowBase in_window, bool in_skipEffect = false, System.Action onDestroy = null )
	{
		bool windowCount = false;
		
		if( in_window._showTopUI == false ) {
			windowCount = true;
		}
		
		// The list is read only after this call, so any change it makes to _windowList is already
		// visible to the checks below.
		in_window.PopupBaseDestroy( in_skipEffect );
		if( WindowBase._windowList.Count > 0 ) {
			if( WindowBase._windowList[WindowBase._windowList.Count-1]._showTopUI == false ) {
				windowCount = true;
			}
		}
		
		
		// change position z.
		int index = GetShowTopUIIndex( );
		if( index == -1 ) {
			// With no window that wants the top bar, the bar returns to z 10.
			_panelTopUI.cachedTransform.localPosition = new Vector3(0, 0, 10);
			
			// set top ui index.
			if( windowCount == true ) {
				_panelTopUI.depth = 1;
			}
		} else {
			// Vector3.back times 40 lowers z by 40, so a window at z 0 puts the top bar at z -40,
			// in front of it.
			_panelTopUI.cachedTransform.localPosition = WindowBase._windowList[index]._transform.localPosition + Vector3.back * 40;
			// set top ui index.
			if( windowCount == true ) {
				_panelTopUI.depth = WindowBase._windowList[index]._panel.depth + 1;
			}
		}
		
		// The bar is hidden only when no listed window wants it and the scene base state is
		// hidden.
		if( GetShowTopUICount( ) <= 0 ) {
			if( _topUIBaseState == false ) {
				if( _panelTopUI.cachedGameObject.activeSelf ) {
					// hide top ui.
					_panelTopUI.gameObject.SetActiveRecursively(false);
				}
			}
		}
		
		// Destroyed callback
		if(onDestroy != null) {
			onDestroy();
		}
	}
	
	// OpenWindow( windowname, is it locatted over TopUI?, show the effect?, callbak function
	public GameObject OpenWindow(string in_name, bool in_showTopUi = true, bool in_skipEffect = false, System.Action onClosed = null)
	{
		GameObject obj = Resources.Load("Prefab/" + in_name) as GameObject;
		WindowBase window = NGUITools.AddChild(_anchorCenter.gameObject, obj).GetComponent<WindowBase>();
		window._showTopUI = in_showTopUi;
		window.PopupBaseStart( in_skipEffect );
		
		// change position z.
		int index = GetShowTopUIIndex( );
		if( in_showTopUi == true ) {
			// A window that shows the top bar gets the bar 40 units in front of it and one panel
			// depth above it.
			_panelTopUI.cachedTransform.localPosition = window._transform.localPosition + Vector3.back * 40;
			// set top ui index.
			_panelTopUI.depth = window._panel.depth + 1;
		} else {
			// set top ui index.
			if( index == -1 ) {
				// Otherwise the bar goes one depth above the topmost listed window that wants it,
				// or to depth 1 if there is none.
				_panelTopUI.depth = 1;
			} else {
				_panelTopUI.depth = WindowBase._windowList[index]._panel.depth + 1;
			}
		}
		
		if( GetShowTopUICount( ) > 0 ) {
			if( _panelTopUI.cachedGameObject.activeSelf == false ) {
				// show top ui.
				_panelTopUI.gameObject.SetActiveRecursively(true);
			}
		}
		
		// Closed callback
		if(onClosed != null) {
			onClosed();
		}
		return window.gameObject;
	}
	
	// reset event.
	// For open UI Going again to coroutine scripts
	public void ResetEvent( )
	{
		StartCoroutine( CoResetEvent( ) );
	}
	
	IEnumerator CoResetEvent()
	{
		while(!ManagerData._dataSuccess) yield return null;
		
		if (ManagerCdn.instanse._cdnData.cE == 0)
			_spriteSignCherrySale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.cE == 1)
			_spriteSignCherrySale.enabled = true;
		
		if (ManagerCdn.instanse._cdnData.clE == 0)
			_spriteSignCloverSale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.clE == 1)
			_spriteSignCloverSale.enabled = true;
		
		if (ManagerCdn.instanse._cdnData.dE == 0)
			_spritesignDiamondSale.enabled = false;
		else if (ManagerCdn.instanse._cdnData.dE == 1)
			_spritesignDiamondSale.enabled = true;
		
		// rollback Line icon show/hide state.
		RefleshNetIcon ();
		yield return null;
	}
	
	/// <summary>
	/// Scans from the end of the list and returns the index of the last window with _showTopUI set,
	/// or -1. For example, [A true, B false] gives 0.
	/// </summary>
	int GetShowTopUIIndex( )
	{
		if( WindowBase._windowList.Count > 0 ) {
			for( int i = WindowBase._windowList.Count-1; i >= 0; i-- ) {
				if( WindowBase._windowList[i]._showTopUI ) {
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Counts every listed window with _showTopUI set, giving 0 for an empty list.
	/// </summary>
	int GetShowTopUICount( )
	{
		int count = 0;
		if( WindowBase._windowList.Count > 0 ) {
			for( int i = WindowBase._windowList.Count-1; i >= 0; i-- ) {
				if( WindowBase._windowList[i]._showTopUI ) {
					count++;
				}
			}
		}
		return count;
	}
	
	
	// original function.
	public static void MessageGuestLogin( )	{
		if( WindowMessage.instance == null ) {
			WindowMessage message = instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
			message.receiveObj = instance.gameObject;
			message._message = Global._instanse.GetString(EString.eMessageBox_TryGuestLogin);
			message.functionYes = "BtnExitGuestLogin";
		}
	}
	
	/// <summary>
	/// Shown at most once per device: the PlayerPrefs key is set before the window opens. It is
	/// skipped during guest login and while a MenuTutorial exists.
	/// </summary>
	public static void MessageLineNickname( )
	{
		if (Global._guestLogin==false
		    && PlayerPrefs.HasKey("eMessageBox_LineNickname")==false
		    && MenuTutorial.instanse == null) 
		{
			PlayerPrefs.SetInt("eMessageBox_LineNickname",1);
			WindowMessage message = instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
			message._message = Global._instanse.GetString(EString.eMessageBox_LineNickname);
		}
	}
	
	// ゲスト登録選択モードから抜ける?
	// outside of from guest mode?
	void BtnExitGuestLogin( )
	{
		// The flag is set before ReBoot, so it is already in place when the reboot runs.
		Global._lineLoginFromGuest = true;
		ManagerCommand.ReBoot();
	}
	
	void CloseWindowByTopShop( )
	{
		// close friendinvite.
		if( WindowFriendInvite.instance != null ) {
			WindowFriendInvite.instance.Close();
		}
	}
	
	/// <summary>
	/// Returns true whenever offline, even when a message window is already open and no new one is
	/// created, so callers stop. Returns false when online.
	/// </summary>
	public static  bool CheckOffineMessage( )
	{
		if( Global._online == false ) {
			if( WindowMessage.instance == null ) {
				WindowMessage message = instance.OpenWindow("WindowMessage",false,false,null).GetComponent<WindowMessage>();
				message._showNoBtn = true;
				message.receiveObj = instance.gameObject;
				message._textureName = "nowifibig";
				message._message = Global._instanse.GetString(EString.eMessageBox_OfflineModeInfo);
				message.functionYes = "BtnTryOnline";
			}
			return true;
		}
		
		return false;
	}
	
	void BtnTryOnline( )
	{
		ManagerCommand.ReBoot();
	}
	
	void BtnOffline( )
	{
		if( CheckOffineMessage( ) ) {
			return;
		}
		
	}
	
	
	/// <summary>
	/// Shares the click throttle through CanClickButton and InitClickTime. Only the first open
	/// window among battle stage, race ready and animal info is closed, because of the else-if
	/// chain, and its WindowBase live flag is set. Unlike the other shop buttons, it does not check
	/// data or offline state.
	/// </summary>
	void BtnWing( )
	{
		if( Global.CanClickButton() == false ) {
			// 連打押さえ
			return;
		}
		
		Global.InitClickTime( );
		
		// destroy battlestage.
		if( WindowBattleStage._instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowBattleStage._instance);
			WindowBase._liveWindowBattleStage = true;
		} else if( WindowReadyRace.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowReadyRace.instance);
			WindowBase._liveWindowReadyRace = true;
		} else if( WindowAnimalInfo.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowAnimalInfo.instance);
			WindowBase._liveWindowAnimalInfo = true;
		}
		
		// destroy cloversho&cherryshop.
		if( WindowCloverShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if( WindowCherryShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if( WindowGemShop.instance != null ) {
			DestroyWindow(WindowGemShop.instance);
		}
		
		if( WindowWingShop._instance == null ) {
			ManagerMenu.instance.OpenWindow("WindowWingShop");
		}
	}
	
	// show cherryshop.
	void BtnCherry( )
	{
		if( ManagerData._dataSuccess == false ) { return; }
		if( ManagerWorld._endStart == false ) { return; }
		if( Global._firstLogin == true ) {
			if( ManagerWorld._firstRunWorld == true ) {
				return;
			}
		}
		if( CheckOffineMessage( ) ) {
			return;
		}
		if( Global.CanClickButton() == false ) {
			// 連打押さえ
			return;
		}
		
		Global.InitClickTime( );
		
		// reset BingoIsLive
		if( WindowBase._liveWindowBingo == true ) {
			WindowBase._liveWindowBingo = false;
		}
		
		// destroy cloversho.
		if( WindowCloverShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		if( WindowGemShop.instance != null ) {
			DestroyWindow(WindowGemShop.instance);
		}
		if( WindowMessage.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowMessage.instance);
		}
		if( WindowFriendInvite.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowFriendInvite.instance);
		}
		
		// destroy ready.
		if( WindowReady.instance != null ) {
			// Ready windows close through their own Close, and a WindowBase live flag records that
			// each one was open.
			WindowReady.instance.Close();
			WindowBase._liveWindowReady = true;
		}
		// destroy ready.
		if( WindowReadyRace.instance != null ) {
			WindowReadyRace.instance.Close();
			WindowBase._liveWindowReadyRace = true;
		}
		
		
		// destroy battlestage.
		if( WindowBattleStage._instance != null ) {
			WindowBattleStage._instance.Close();
			WindowBase._liveWindowBattleStage = true;
		}
		// destroy animalinfo.
		if( WindowAnimalInfo.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowAnimalInfo.instance);
			WindowBase._liveWindowAnimalInfo = true;
		}
		
		if( WindowWingShop._instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowWingShop._instance);
		}
		
		if( WindowCherryShop.instance == null ) {
			instance.OpenWindow("WindowCherryShop");		
		} 
		// In the Game scene, with no continue window, the cherry shop is marked as opened from the
		// pause window.
		if(Application.loadedLevelName == "Game" &&
		  	(WindowContinue.instance == null)) {
			WindowCherryShop.instance._fromPauseWindow = true;
		}
	}
	
	/// <summary>
	/// InitClickTime runs before the battle stage and race ready checks, so a click that returns
	/// there still starts the throttle. With either window open, the clover shop does not open.
	/// </summary>
	void BtnClover( )
	{
		if( ManagerData._dataSuccess == false ) { return; }
		if( ManagerWorld._endStart == false ) { return; }
		if( Global.CanClickButton() == false ) {
			// 連打押さえ
			return;
		}
		
		Global.InitClickTime( );
		
		// skip battlestage.
		if( WindowBattleStage._instance != null ) {
			return;
		}
		// skip ready.
		if( WindowReadyRace.instance != null ) {
			return;
		}
		
		
		if( Global._firstLogin == true ) {
			if( ManagerWorld._firstRunWorld == true ) {
				return;
			}
		}
		if( CheckOffineMessage( ) ) {
			return;
		}
		
		// reset BingoIsLive
		if( WindowBase._liveWindowBingo == true ) {
			WindowBase._liveWindowBingo = false;
		}
		
		// destroy cherryshop.
		if( WindowCherryShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if( WindowGemShop.instance != null ) {
			DestroyWindow(WindowGemShop.instance);
		}
		
		if( WindowMessage.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowMessage.instance);
		}
		
		// destroy ready.
		if( WindowReady.instance != null ) {
			WindowReady.instance.Close();
			WindowBase._liveWindowReady = true;
		}
		// destroy ready.
		if( WindowReadyRace.instance != null ) {
			WindowReadyRace.instance.Close();
			WindowBase._liveWindowReadyRace = true;
		}
		
		// destroy battlestage.
		if( WindowBattleStage._instance != null ) {
			WindowBattleStage._instance.Close();
			WindowBase._liveWindowBattleStage = true;
		}
		
		if( WindowCloverShop.instance == null ) {
			instance.OpenWindow("WindowCloverShop");
		}
		if(Application.loadedLevelName == "Game" &&
		  	(WindowContinue.instance == null)) {
			WindowCloverShop.instance._fromPauseWindow = true;
		}
	}
	
	/// <summary>
	/// The music changes only when the state actually flips. The coroutine is stopped and started
	/// by its string name, which Unity requires for StopCoroutine to find it, so a new call cuts
	/// off a slide already in progress.
	/// </summary>
	public void ShowWing( bool in_show )
	{
		bool battleBgmSe = false;
		
		// change bgm
		if( showWingUI != in_show ) {
			battleBgmSe = true;
		}
		
		showWingUI = in_show;
		StopCoroutine( "CoShowWing" );
		StartCoroutine( "CoShowWing" );	
			
		if(showWingUI)
		{
			// battle bgm.
			if( battleBgmSe ) {
				ManagerWorld.instanse.PlayBattleBGM( );
			}
		}
		else
		{
			// normal bgm.
			if( battleBgmSe ) {
				ManagerWorld.instanse.PlayBGM( );
			}
		}
	}

	// WINGガチャUIを移動させる処理が行われるタイミングで、
	// 初めて使ったユーザーに対してヘルプを映す処理を呼んで、
	// UIを動かしたりヘルプの表示/非表示の制御を行う処理へと移しました
	public void CreateHelpBox()
	{
		if(!showHelpBox && MonoSingleton<ManagerData>.Instance._protoUser.wing <= 0 &&
		   MonoSingleton<ManagerData>.Instance._battleStageData.Count < 13)
		{
			HelpBox helpbox = Instantiate(ManagerMenu.instance._objHelpBox).GetComponent<HelpBox>();
			helpbox.transform.parent = _rootWing.transform;
			helpbox._startPos = new Vector3(-78.0f, -30.6f, 0.0f);
			helpbox._message = Global._instanse.GetString(EString.HelpBox_RecoveryWing);
			helpbox._dir = 1;
			_helpBox = helpbox;
			showHelpBox = true;
		}
	}
	
	/// <summary>
	/// Clearing the flag lets CreateHelpBox create a box again later.
	/// </summary>
	public void CloseHelpBox()
	{
		if(showHelpBox)
		{
			if(_helpBox != null)
				Destroy(_helpBox.gameObject);
			showHelpBox = false;
		}
	}
	
	/// <summary>
	/// posA is at y -45 and posB at y 80. Showing moves the wing group toward posA and the clover
	/// group toward posB, and hiding reverses this. The ratio changes by three times the delta each
	/// frame and is shaped by Mathf.Sin times Global.PI90.
	/// </summary>
	IEnumerator CoShowWing( )
	{
		Vector3 posA = new Vector3(-235,-45,0);
		Vector3 posB = new Vector3(-235,80,0);
		if(showWingUI)
		{
			while(true)
			{
				ratioWingUI += Global._deltaTime * 3;
				if(ratioWingUI >= 1)
					ratioWingUI = 1;
				float ratio = Mathf.Sin(ratioWingUI * Global.PI90);
				this._rootWing.localPosition = Vector3.Lerp(posB, posA, ratio);
				this._rootClover.localPosition = Vector3.Lerp(posA, posB, ratio);
				
				// The clamp above sets the ratio to exactly 1, so this exact comparison ends the
				// loop.
				if(ratioWingUI == 1)
					break;
				
				yield return null;
			}
		}
		else
		{
			while(true)
			{
				ratioWingUI -= Global._deltaTime * 3;
				if(ratioWingUI < 0.0f)
					ratioWingUI = 0.0f;
				float ratio = Mathf.Sin((1-ratioWingUI) * Global.PI90);
				this._rootWing.localPosition = Vector3.Lerp(posA, posB, ratio);
				this._rootClover.localPosition = Vector3.Lerp(posB, posA, ratio);
				
				// The clamp sets the ratio to exactly 0, so this exit is reached.
				if(ratioWingUI == 0)
					break;
				
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Uses the same guards and window closing as BtnCherry and opens the gem shop, but never sets
	/// a pause-window flag.
	/// </summary>
	void BtnJewel( )	
	{
		if( ManagerData._dataSuccess == false ) { return; }
		if( ManagerWorld._endStart == false ) { return; }
		if( Global._firstLogin == true ) {
			if( ManagerWorld._firstRunWorld == true ) {
				return;
			}
		}
		if( CheckOffineMessage( ) ) {
			return;
		}
		if( Global.CanClickButton() == false ) {
			// 連打押さえ
			return;
		}
		
		Global.InitClickTime( );
		
		// reset BingoIsLive
		if( WindowBase._liveWindowBingo == true ) {
			WindowBase._liveWindowBingo = false;
		}
		
		// destroy cherryshop.
		if( WindowCherryShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCherryShop.instance);
		}
		if( WindowCloverShop.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowCloverShop.instance);
		}
		
		if( WindowMessage.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowMessage.instance);
		}
		if( WindowFriendInvite.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowFriendInvite.instance);
		}
		
		// destroy ready.
		if( WindowReady.instance != null ) {
			WindowReady.instance.Close();
			WindowBase._liveWindowReady = true;
		}
		// destroy ready.
		if( WindowReadyRace.instance != null ) {
			WindowReadyRace.instance.Close();
			WindowBase._liveWindowReadyRace = true;
		}
		
		// destroy battlestage.
		if( WindowBattleStage._instance != null ) {
			WindowBattleStage._instance.Close();
			WindowBase._liveWindowBattleStage = true;
		}
		// destroy animalinfo.
		if( WindowAnimalInfo.instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowAnimalInfo.instance);
			WindowBase._liveWindowAnimalInfo = true;
		}
		
		if( WindowWingShop._instance != null ) {
			ManagerMenu.instance.DestroyWindow(WindowWingShop._instance);
		}
			
		if( WindowGemShop.instance == null ) {
			OpenWindow("WindowGemShop");		
		}
	}
	
	/// <summary>
	/// Opens the gem shop if it is not already open, then yields once.
	/// </summary>
	IEnumerator CoBtnJewel( )
	{
		if( WindowGemShop.instance == null ) {
			OpenWindow("WindowGemShop");		
		}
		yield return null;
	}
	
	/// <summary>
	/// Only online. The payload is a comma followed by the profile _mid, queued as getJewelInfo.php
	/// with CommandDelegate_PurchaseInfo as the reply handler.
	/// </summary>
	public void GetPurchaseInfoData( )
	{
		if( Global._online == true ) {
			getPurchaseInfoData = false;
			string data = string.Empty;
			data += "," + MonoSingleton<ManagerData>.Instance._myProfile._mid;
			ManagerCommand.instanse.AddCommend( "getJewelInfo.php", data, CommandDelegate_PurchaseInfo, 0.5f );
		}
	}
	
	void CommandDelegate_PurchaseInfo(int in_result,string in_data,int in_caching)
	{
		// Only a result of 1 is handled; any other result leaves getPurchaseInfoData false and the
		// stored values unchanged.
		if( in_result == 1 ) {
			// 購入ログデータを取得
			Protocol_Purchase data = JsonFx.Json.JsonReader.Deserialize<Protocol_Purchase>(in_data);
			
			// プレイヤーの宝石情報を保存
			Global._pJewel = data.pjewel;
			// 更新回数の残りの保存
			Global._fJewel = data.frjewel;
			
			// 月間、週間の課金ログの保存
			MonoSingleton<ManagerData>.Instance.moneyLogData = data;
			
			getPurchaseInfoData = true;
			
			// Called only after the reply has been parsed and stored.
			NetworkBony.RemoveNetworkBony();
		}
	}
}
