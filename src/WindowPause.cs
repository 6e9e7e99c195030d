/*
 * Drives the in-game pause window with continue, return-to-menu and restart buttons. Each button
 * ignores clicks made within 0.5 seconds of the window opening or of the previous accepted click.
 * Each button also sets the shared WindowBase._liveWindowPause flag. The restart button is greyed
 * out and its collider disabled in cherry bonus, battle and vegetable bonus modes.
 */
using UnityEngine;
using JsonFx.Json;
using System.Text;

public class WindowPause : WindowBase
{
	public static WindowPause instance = null;

	public UILabel _textTitle;
	public UILabel _textContinue;
	public UILabel _textMenu;
	public UILabel _textRestart;
	
	public UISprite _bgRestart;

	private float _clickTime;

	void Awake()
	{
		base.Awake();
		instance = this;

		// Starting the click clock when the window opens also blocks clicks during its first 0.5
		// seconds.
		_clickTime = Time.time;
	}

	void Start()
	{
		_textTitle.text = Global._instanse.GetString(EString.ePause_Title);
		_textContinue.text = Global._instanse.GetString(EString.ePause_Continue);
		_textMenu.text = Global._instanse.GetString(EString.ePause_Menu);
		_textRestart.text = Global._instanse.GetString(EString.ePause_Restart);
		
		// 배틀과 보너스는 리스타트 불가
		if (ManagerBlock.IsSetClearType(GameClearType.CHERRY_BONUS_MODE) || ManagerBlock.IsSetClearType(GameClearType.BATTLE_MODE) || ManagerBlock.IsSetClearType(GameClearType.VEGETABLE_BONUS_MODE))
		{
			_bgRestart.spriteName = "BT_middle4_gray";
			// The tappable collider sits two levels above the background sprite, so disabling it
			// makes restart ignore taps.
			_bgRestart.transform.parent.parent.GetComponent<Collider>().enabled = false;
		}
	}

	void Update()
	{
	}

	void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this,true);
	}

	void BtnContinue()
	{
		if (Time.time - _clickTime < 0.5f)
			return;
		_clickTime = Time.time;
		
		ManagerMenu.instance.DestroyWindow(this);
		
		WindowBase._liveWindowPause = false;
	}

	void BtnMenu()
	{
		if (Time.time - _clickTime < 0.5f)
			return;
		_clickTime = Time.time;

		// Before leaving, sets User flags when in battle mode or when a bingo chapter is selected.
		if (ManagerBlock._clearType == GameClearType.BATTLE_MODE)
			User._autoOpenBattleStageWindow = true;
		if (ManagerWorld._selectBingoChapter > 0)
			User.openBingo = true;
		
		
		// A loading screen toward Menu is created only when CheckState passes, but the give-up log
		// is sent either way.
		if(ManagerBlock.instanse.CheckState())
		{
			Loading._loadScreenName = "Menu";
			GameObject.Instantiate(Global._instanse._spineLoading);
		}
		MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eGiveUp, 0);
		
		WindowBase._liveWindowPause = false;
	}

	void BtnRestart()
	{
		 
		if (Time.time - _clickTime < 0.5f)
			return;
		_clickTime = Time.time;

		ManagerMenu.instance.DestroyWindow(this);
		// Battle mode reopens the race ready window; every other mode reopens the normal ready
		// window and marks it live.
		if (ManagerBlock._clearType == GameClearType.BATTLE_MODE) {
			if(WindowReadyRace.instance == null)
				ManagerMenu.instance.OpenWindow("WindowReadyRace", true);
		}
		else {
			if(WindowReady.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowReady", true);
				WindowReady._liveWindow = true;
			}
		}
		
		// Unlike the other two buttons, restart leaves the pause flag true while the ready window
		// opens.
		WindowBase._liveWindowPause = true;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
