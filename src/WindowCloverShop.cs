using UnityEngine;

/// <summary>
/// The clover shop window (ManagerMenu.BtnClover). ManagerMenu closes the ready, race or battle
/// window before opening it; closing the shop reopens that window.
/// </summary>
public class WindowCloverShop : WindowBase
{
	public static WindowCloverShop instance = null;

	public UILabel _textTitle;

	/// <summary>
	/// Set when the shop is opened during a stage (Game scene, no continue window).
	/// </summary>
	[System.NonSerialized] public bool _fromPauseWindow;

	private float clickTimer = 0f;

	private void Awake()
	{
		base.Awake();
		instance = this;
	}

	private void Start()
	{
		base.Start();
		_textTitle.text = Global._instanse.GetString(EString.eCloverShop_Title);
	}

	private void OnLevelWasLoaded(int level)
	{
		ManagerMenu.instance.DestroyWindow(this, true);
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void BtnClose()
	{
		// A double tap must not reopen the caller twice.
		if (Time.time - clickTimer < 0.5f)
			return;
		clickTimer = Time.time;

		ManagerMenu.instance.DestroyWindow(this);

		// Only the first set flag is honoured and then cleared, in the order ManagerMenu sets them.
		if (_liveWindowReady)
		{
			if (WindowReady.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowReady");
			}
			_liveWindowReady = false;
		}
		else if (_liveWindowReadyRace)
		{
			if (WindowReadyRace.instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowReadyRace");
			}
			_liveWindowReadyRace = false;
		}
		else if (_liveWindowBattleStage)
		{
			if (WindowBattleStage._instance == null)
			{
				ManagerMenu.instance.OpenWindow("WindowBattleStage");
			}
			_liveWindowBattleStage = false;
		}
	}
}
