/*
 * Drives one cell of a bingo board. It maps its BingoStageState to block and star sprites, plays
 * the reveal, next-stage, hide and clear animations, and reacts to taps. A tap first stores
 * ChapterIndex and StageIndex in ManagerWorld. It then either sends a clear command for lucky and
 * start cells, or makes sure the stage XML is on disk (local copy first, CDN as fallback) before
 * opening WindowReady and closing WindowBingo. Server replies update ManagerBingo's selected
 * stage, match lines and reward lists, then ask WindowBingo to refresh and run Direction. Every
 * animation reads curves or effects from WindowBingo.instance, so that window must exist while
 * they run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using JsonFx.Json;

public class ItemBingoStage : MonoBehaviour 
{
	/// <summary>
	/// Set by whoever builds the board. RefreshUI and OnSelectBingoStage both switch on it, so
	/// assign it before calling RefreshUI; Start calls RefreshUI once on its own.
	/// </summary>
	public BingoStageState state { get; set;}

	public int ChapterIndex { get; set;}
	public int StageIndex { get; set;}

	public bool IsMatchStage { get; set;}

	/// <summary>
	/// Set false when a clear command is queued and back to true when its result callback runs,
	/// whether or not the server reported success.
	/// </summary>
	private bool getData;
	private const string NORMAL_BINGO_BLOCK_IMAGE_NAME = "bingoblock";
	private const string SELECT_BINGO_BLOCK_IMAGE_NAME = "bingoblock_select";
	private const string CLEAR_BINGO_BLOCK_IMAGE_NAME = "bingoblockclear";
	private const string START_BINGO_BLOCK_IMAGE_NAME = "bingoblock_start";

	/// <summary>
	/// Both command constants hold the same script name, so start-cell and lucky-cell taps post to
	/// one endpoint and differ only in their arguments and result callback.
	/// </summary>
	private const string COMMAND_LUCKY_STAGE_CLEAR = "bingoGameClear.php";

	private const string COMMAND_BINGO_START = "bingoGameClear.php";

	[SerializeField] private UISprite img;
	[SerializeField] private UISprite imgStar;
	[SerializeField] private UISprite imgEffect;
	[SerializeField] private TweenScale tweenStar;

	private const string START_STAR_IMAGE_NAME = "bingoblock_start_star";
	private const string SELECT_STAR_IMAGE_NAME = "bingoblock_select_star";
	private const string CLEAR_STAR_IMAGE_NAME = "bingoblockclear_star";

	private const string NORMAL_BINGO_STAGE_NAME = "bingo";
	private const string EVENT_BINGO_STAGE_NAME = "bingoEvent";
	/// <summary>
	/// Matched bingo lines captured before a lucky clear is sent. OnResultLuckyClearData hands it
	/// to ManagerBingo together with the lines read after the update, then replaces it with an
	/// empty list.
	/// </summary>
	private List<int> beforeMatchLine = new List<int>();

	// Use this for initialization
	void Awake () 
	{
		getData = true;
	}

	// Use this for initialization
	void Start () 
	{
		RefreshUI ();
	}

	public void LoadStage()
	{
		StartCoroutine(SelectStageRoutine());
	}

	void OnSelectBingoStage()
	{
		// Taps refused by Global.CanClickButton are dropped; InitClickTime then restarts that gate
		// for the next tap.
		if(!Global.CanClickButton()) return;
		Global.InitClickTime();

		// While WindowBingo has an event running, taps do nothing, not even store the selected
		// indices.
		if(WindowBingo.instance.isEventOn)
		{
			return;
		}

		ManagerWorld._selectBingoChapter = ChapterIndex;
		ManagerWorld._selectBingoStage = StageIndex;

		// Only lucky, select and start cells act on a tap. Clear and none-clear cells have their
		// PokoButton turned off by RefreshUI.
		switch(state)
		{
		case BingoStageState.LUCKY_STAGE:
			OnLuckyStateButton ();
			break;
		case BingoStageState.SELECT_STAGE:
			Selectstage ();
			break;
		case BingoStageState.START_STAGE:
			OnStartStateButton ();
			break;
		}
	}

	public void RefreshUI()
	{
		switch(state)
		{
		case BingoStageState.CLEAR_STAGE:
			// Appending 1 gives the first of two clear frames; the animations alternate between
			// frame 1 and frame 2.
			SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + 1);
			SetStarImage(CLEAR_STAR_IMAGE_NAME);
			// The star offset depends on state: clear cells use (0, -24), select cells use (2,
			// -33), and start cells keep whatever position the star already had.
			imgStar.transform.localPosition = new Vector3(0, -24f, 0);
			SetTweenStar(false);
			SetEnable(false);
			break;
		case BingoStageState.NONE_CLEAR_STAGE:
			SetImage(NORMAL_BINGO_BLOCK_IMAGE_NAME);
			SetStarImage(false);
			SetEnable(false);
			break;
		case BingoStageState.SELECT_STAGE:
			SetImage(SELECT_BINGO_BLOCK_IMAGE_NAME);
			SetStarImage(SELECT_STAR_IMAGE_NAME);
			imgStar.transform.localPosition = new Vector3(2f, -33f, 0);
			SetTweenStar(true);
			SetEnable(true);
			break;
		case BingoStageState.START_STAGE:
			SetImage(START_BINGO_BLOCK_IMAGE_NAME);
			SetStarImage(START_STAR_IMAGE_NAME);
			SetTweenStar(true);
			SetEnable(true);
			// A start cell turns off UIDragScrollView so dragging on it does not scroll the board.
			// No other state turns dragging back on here.
			EnableDrag(false);
			break;

		// Any state not listed, including LUCKY_STAGE, shows the plain block with input off and
		// leaves the star as it was.
		default :
			SetImage(NORMAL_BINGO_BLOCK_IMAGE_NAME);
			SetEnable(false);
			break;
		}
	}
	/// <summary>
	/// Needs a UIDragScrollView on the same GameObject, or the property access fails on null.
	/// </summary>
	public void EnableDrag(bool enable)
	{
		gameObject.GetComponent<UIDragScrollView>().enabled = enable;
	}

	/// <summary>
	/// Gives the select look with the button off. The star keeps whatever sprite it last had.
	/// </summary>
	public void ShowBeforeSelectStage()
	{
		SetImage(SELECT_BINGO_BLOCK_IMAGE_NAME);
		SetEnable(false);
		SetStarImage(true);
		SetTweenStar(true);
	}

	public void HideAfterSelectStage()
	{
		SetImage(NORMAL_BINGO_BLOCK_IMAGE_NAME);
		SetEnable(false);
		SetTweenStar(false);
		SetStarImage(false);
	}

	void SetTweenStar(bool enable)
	{
		if(enable)
		{
			tweenStar.enabled = true;
			tweenStar.PlayForward();
			tweenStar.ResetToBeginning();
		}
		else
		{
			tweenStar.enabled = false;
		}
	}

	public void ShowBingoStage()
	{
		StartCoroutine (ShowBingoStageAni ());
	}
	/// <summary>
	/// The timer advances at three times the frame delta, so the full 1.5 span lasts about half a
	/// second. Up to 0.35 the block lifts, grows, wobbles and fades imgEffect in from the curve.
	/// Then the burst effect and sound play once. Up to 1.0 the wobble follows the timer, and up to
	/// 1.5 it runs at half amplitude.
	/// </summary>
	IEnumerator ShowBingoStageAni()
	{
		float timer = 0;
		imgEffect.enabled = true;
		yield return null;
		while(timer < 0.35f)
		{
			timer += Global._deltaTime * 3f;
			float ratio = WindowBingo.instance.showStageAnimationCurve.Evaluate (timer);
			img.transform.localPosition = new Vector3(0, ratio * 12, 0);
			img.transform.localScale = Vector3.one * (1f + ratio * 0.6f);

			float rotateRatio = Mathf.Sin(Global.PI90 * 4f * ratio);
			img.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10f * rotateRatio));
			SetImageAlpha(imgEffect, ratio);
			// Frame choice from the timer: at 0.3, (int)(1.2) is 1, 1 % 2 is 1, so frame 2; at
			// 0.6, (int)(2.4) is 2, so frame 1.
			int count = (int)(1 + (int)(timer*4) % 2);
			SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + count);

			yield return null;
		}
		WindowBingo.instance.BingoItemEffect(transform.position);

		Global.AudioPlay(Global._instanse._audioStar[1], AudioPriority.eSystem);
		while(timer < 1f)
		{
			timer += Global._deltaTime * 3f;
			float ratio = WindowBingo.instance.showStageAnimationCurve.Evaluate (timer);
			img.transform.localPosition = new Vector3(0, ratio * 12, 0);
			img.transform.localScale = Vector3.one * (1f + ratio * 0.6f);

			float rotateRatio = Mathf.Sin(Global.PI90 * 4f * timer);
			img.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10f * rotateRatio));
			SetImageAlpha(imgEffect, ratio);
			int count = (int)(1 + (int)(timer*4) % 2);
			SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + count);

			yield return null;
		}

		while(timer < 1.5f)
		{
			timer += Global._deltaTime * 3f;

			float rotateRatio = Mathf.Sin(Global.PI90 * 4f * timer);
			img.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10f * rotateRatio * 0.5f));
			int count = (int)(1 + (int)(timer*4) % 2);
			SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + count);

			yield return null;
		}
		// Snaps the transform back so the block ends at rest whatever the last frame's overshoot
		// was.
		imgEffect.enabled = false;

		img.transform.localPosition = Vector3.zero;
		img.transform.localScale = Vector3.one;
		img.transform.localRotation = Quaternion.Euler (Vector3.zero);

		yield return null;
	}

	void SetImageAlpha(UISprite uiSprite, float alpha)
	{
		uiSprite.color = new Color(1, 1, 1, alpha);
	}

	void SetStarImageAlpha(float alpha)
	{
		imgStar.color = new Color(1, 1, 1, alpha);
	}

	public void ShowNextStage()
	{
		StartCoroutine (ShowNextStageAni ());
	}
	/// <summary>
	/// The timer runs at 2.5 times the delta over a span of 1.25. (1 - cos) * 0.5 always stays
	/// between 0 and 1, so the block rises at most 6 units. At the halfway mark the cell takes the
	/// select look, turns its button on and plays the effect.
	/// </summary>
	IEnumerator ShowNextStageAni()
	{
		float timer = 0;
		while(timer < 0.5f)
		{
			timer += Global._deltaTime * 2.5f;

			float ratio = (1f - Mathf.Cos(Global.PI90 * 4f * timer)) * 0.5f;
			img.transform.localPosition = new Vector3(0, ratio * 6f, 0);
			yield return null;
		}
		SetImage (SELECT_BINGO_BLOCK_IMAGE_NAME);
		SetStarImage (SELECT_STAR_IMAGE_NAME);
		SetEnable (true);
		SetStarImage (true);
		SetTweenStar (true);
		imgStar.transform.localPosition = new Vector3(2f, -33f, 0);

		WindowBingo.instance.BingoItemEffect(transform.position);
		Global.AudioPlay(Global._instanse._audioChangeBonyStone);
		yield return null;

		while(timer < 1f)
		{
			timer += Global._deltaTime * 2.5f;

			float ratio = (1f - Mathf.Cos(Global.PI90 * 4f * timer)) * 0.5f;

			img.transform.localPosition = new Vector3(0, ratio * 6f, 0);
			// The star fades in over the second half: at timer 0.75 its alpha is (0.75 - 0.5) * 2
			// = 0.5.
			SetStarImageAlpha((timer - 0.5f) * 2);

			// The star's scale phase is shifted by 0.5 and sped up by 1.3333. Because (1 - cos) *
			// 0.5 is at most 1, the star grows to at most 1.5 times its size.
			ratio = (1f - Mathf.Cos(Global.PI90 * 4f * (timer - 0.5f) * 1.3333f)) * 0.5f;
			imgStar.transform.localScale = Vector3.one * (1 + ratio * 0.5f);

			yield return null;
		}
		// The block's bounce ends at 1.0, but the star keeps scaling until 1.25 before it is reset
		// to one.
		img.transform.localPosition = Vector3.zero;

		while(timer < 1.25f)
		{
			timer += Global._deltaTime * 2.5f;

			float ratio = (1f - Mathf.Cos(Global.PI90 * 4f * (timer - 0.5f) * 1.3333f)) * 0.5f;
			imgStar.transform.localScale = Vector3.one * (1 + ratio * 0.5f);

			yield return null;
		}
		imgStar.transform.localScale = Vector3.one;

		yield return null;
	}

	public void selectToNoneClearStage()
	{
		StartCoroutine (noneClearStageAni ());
	}
	/// <summary>
	/// Scales the block along nonclearStageHideAnimationCurve. At 0.4 it switches to the plain
	/// block, hides the star and plays a sound, then finishes the curve and restores unit scale.
	/// </summary>
	IEnumerator noneClearStageAni()
	{
		float timer = 0;
		float animationSpeed = 3f;
		while(timer < 0.4f)
		{
			timer += Global._deltaTime * animationSpeed;
			float ratio = WindowBingo.instance.nonclearStageHideAnimationCurve.Evaluate (timer);
			img.transform.localScale = Vector3.one * ratio;
			yield return null;
		}

		SetTweenStar (false);
		SetStarImage (false);
		SetImage (NORMAL_BINGO_BLOCK_IMAGE_NAME);

		Global.AudioPlay(Global._instanse._audioShowTargetWindow);
		while(timer < 1f)
		{
			timer += Global._deltaTime * animationSpeed;
			float ratio = WindowBingo.instance.nonclearStageHideAnimationCurve.Evaluate (timer);
			img.transform.localScale = Vector3.one * ratio;
			yield return null;
		}
		img.transform.localScale = Vector3.one;

		yield return null;
	}

	public void clearStage()
	{
		StartCoroutine (clearStageAni ());
	}
	/// <summary>
	/// The first half of the clear curve scales the old look. At 0.5 the cell switches to the clear
	/// look with input off, then alternates the two clear frames until 1.0.
	/// </summary>
	IEnumerator clearStageAni()
	{
		float timer = 0;
		float animationSpeed = 3f;
		while(timer < 0.5f)
		{
			timer += Global._deltaTime * animationSpeed;
			float ratio = WindowBingo.instance.stageClearAnimationCurve.Evaluate (timer);
			img.transform.localScale = Vector3.one * ratio;
			yield return null;
		}

		imgStar.enabled = false;
		SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + 1);
		// The string overload of SetStarImage re-enables the star right after the line above
		// turned it off.
		SetStarImage(CLEAR_STAR_IMAGE_NAME);
		imgStar.transform.localPosition = new Vector3(0, -24f, 0);
		SetTweenStar(false);
		SetEnable(false);

		Global.AudioPlay(Global._instanse.bingoStageClear);

		yield return null;
		while(timer < 1f)
		{
			timer += Global._deltaTime * animationSpeed;
			float ratio = WindowBingo.instance.stageClearAnimationCurve.Evaluate (timer);
			img.transform.localScale = Vector3.one * ratio;

			int count = (int)(1 + (int)(timer*4) % 2);
			SetImage(CLEAR_BINGO_BLOCK_IMAGE_NAME + count);
			yield return null;
		}
		img.transform.localScale = Vector3.one;
		// Reapplied after scaling so MakePixelPerfect sizes the star for the final clear sprite.
		SetStarImage (CLEAR_STAR_IMAGE_NAME);

		yield return null;
	}

	/// <summary>
	/// Toggles both the UISprite component and its GameObject, so hiding the star also hides
	/// anything parented under it.
	/// </summary>
	void SetStarImage(bool enable)
	{
		imgStar.enabled = enable;
		imgStar.gameObject.SetActive(enable);
	}

	/// <summary>
	/// MakePixelPerfect resizes the sprite to the new sprite's native size, so block size follows
	/// the atlas entry.
	/// </summary>
	void SetImage(string spriteName)
	{
		img.spriteName = spriteName;
		img.MakePixelPerfect();
	}

	/// <summary>
	/// Always shows the star as a side effect.
	/// </summary>
	void SetStarImage(string starImageName)
	{
		SetStarImage(true);
		imgStar.spriteName = starImageName;
		imgStar.MakePixelPerfect();
	}

	/// <summary>
	/// Needs a PokoButton on the same GameObject.
	/// </summary>
	void SetEnable(bool enable)
	{
		gameObject.GetComponent<PokoButton>().enabled = enable;
	}

	/// <summary>
	/// D3 pads the stage to three digits: chapter 2, stage 7 gives "bingo2007". Stage numbers of
	/// 1000 or more print in full.
	/// </summary>
	string GetStageName()
	{
		return NORMAL_BINGO_STAGE_NAME + ChapterIndex + 
			( string.Format("{0:D3}", StageIndex));
	}

	string GetEncryptionStageName()
	{
		return Global.GetHashfromText(GetStageName() + ".xml");
	}

	void SetSelectChapterIndexAndStageIndex()
	{
		ManagerWorld._selectBingoChapter = ChapterIndex;
		ManagerWorld._selectBingoStage = StageIndex;
	}

	/// <summary>
	/// ManagerBingo can mark a select cell as lucky. Such a cell takes the lucky clear path instead
	/// of loading a stage.
	/// </summary>
	void Selectstage()
	{
		if(MonoSingleton<ManagerBingo>.Instance.IsLuckyStage(ChapterIndex, StageIndex))
		{
			OnLuckyStateButton();
		}
		else
		{
			StartCoroutine (SelectStageRoutine ());
		}
	}

	/// <summary>
	/// AddNetworkBony brackets the loading. Every path out of this routine, including the CDN error
	/// break, calls RemoveNetworkBony.
	/// </summary>
	IEnumerator SelectStageRoutine()
	{
		NetworkBony.AddNetworkBony ();
		string stageName = MonoSingleton<ManagerBingo>.Instance.GetBingoStageName(ChapterIndex, StageIndex);
		bool loadFromWWW = false;
		string localPath =  Global.localPath + "asset/" + stageName + ".xml";

		WWW www = new WWW (localPath);
		yield return www;
		if(www.error == null) {
			try
			{
				// A local file of 1024 bytes or less is accepted without parsing. A larger one
				// that does not deserialize as XMLStageSave is deleted and fetched again.
				int mapSize = www.bytes.Length;
				if(mapSize > 1024)
				{
					StringReader reader = new StringReader(www.text); 
					XmlSerializer serializer = new XmlSerializer(typeof(XMLStageSave)); 
					XMLStageSave stageData = serializer.Deserialize(reader) as XMLStageSave;                        
				}


			}
			catch
			{
				string stagePath = Application.persistentDataPath + "/asset/" + stageName + ".xml";
				File.Delete(stagePath);
				loadFromWWW = true;
			}

		}
		else 
		{
			loadFromWWW = true;
		}


		if(loadFromWWW)
		{
			// Only CDN replies longer than 1024 bytes are written to disk. FileMode.Create
			// truncates any older copy, and UTF8Encoding.GetBytes writes no byte-order mark.
			string loadFilePath = Global.cdnAddress + "bingoStage/" + stageName + ".xml";
			www = new WWW (loadFilePath);
			yield return www;
			if(www.error == null) {

				if(www.text.Length > 0)
				{
					try
					{
						int mapSize = www.bytes.Length;
						if(mapSize > 1024)
						{
							byte[] arrInput = new UTF8Encoding(true).GetBytes(www.text);

							FileStream fs = new FileStream(Application.persistentDataPath + "/asset/" + stageName + ".xml", FileMode.Create);
							fs.Seek(0, SeekOrigin.Begin);
							fs.Write(arrInput, 0, arrInput.Length);
							fs.Close();
							www.Dispose();
						}
					}
					catch
					{
						// If the write fails, the partial file is removed and
						// ManagerCommand.ReBoot is called; the routine still goes on to open
						// WindowReady.
						string stagePath = Application.persistentDataPath + "/asset/" + stageName + ".xml";
						File.Delete(stagePath);
						ManagerCommand.ReBoot();
					}

				}
			}
			else
			{
				// If the CDN request fails, the routine ends without opening any window.
				NetworkBony.RemoveNetworkBony();
				yield break;
			}
		}

		NetworkBony.RemoveNetworkBony();
		// Opens WindowReady only when none exists, at panel depth 1 and z 50, and records the
		// chapter. The bingo window is closed either way.
		if(WindowReady.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowReady", false);
			WindowReady.instance.GetComponent<UIPanel>().depth = 1;
			WindowReady.instance.transform.localPosition = new Vector3(0, 0, 50f);
			SetSelectChapter ();
		}

		if(WindowBingo.instance != null)
		{
			ManagerMenu.instance.DestroyWindow(WindowBingo.instance, false);
		}
		yield return null;
	}
	/// <summary>
	/// Marks the cell CLEAR locally before the server answers. The argument string is
	/// comma-prefixed: chapter 1, stage 4 gives ",1,4".
	/// </summary>
	void OnStartStateButton()
	{
		getData = false;
		MonoSingleton<ManagerBingo>.Instance.SetBingoChapterStageState(ChapterIndex, StageIndex, BingoStageState.CLEAR_STAGE);

		string command = string.Empty;
		command += "," + ChapterIndex;
		command += "," + StageIndex;
		ManagerCommand.instanse.AddCommend(COMMAND_BINGO_START, command, OnResultBingoStartData, 0.5f);

		
	}

	/// <summary>
	/// Only a result of 1 is treated as success. Any other result leaves the locally set CLEAR
	/// state in place and only resets getData.
	/// </summary>
	void OnResultBingoStartData(int inResult, string inData, int inCaching)
	{
		if(inResult == 1)
		{
			ProtocolBingoClear item = JsonReader.Deserialize<ProtocolBingoClear>(inData);
			
			// ManagerBingo backs up the current selection before the server's CurrentStage
			// overwrites it. The stage data is refreshed before the chapter state.
			MonoSingleton<ManagerBingo>.Instance.BackupSelectStage(ChapterIndex);
			MonoSingleton<ManagerBingo>.Instance.SetSelectStage(ChapterIndex, item.CurrentStage);
			WindowBingo.instance.RefreshStageData(ChapterIndex);
			WindowBingo.instance.RefreshChapterState(ChapterIndex);            
			MonoSingleton<ManagerBingo>.Instance.IsClearBingo = true;
			WindowBingo.instance.Direction();
			SetSelectChapter ();


		}
		getData = true;

	}

	/// <summary>
	/// ManagerWorld._selectBingoChapter equals ChapterIndex here because OnSelectBingoStage stored
	/// it first. The line snapshot is taken before the cell is marked CLEAR, and the match count
	/// sent to the server is read after.
	/// </summary>
	void OnLuckyStateButton()
	{
		beforeMatchLine = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ManagerWorld._selectBingoChapter).GetMatchBingoLine();
		MonoSingleton<ManagerBingo>.Instance.SetBingoChapterStageState(ChapterIndex, StageIndex, BingoStageState.CLEAR_STAGE);
		getData = false;
		string command = string.Empty;
		command += "," + ChapterIndex;
		command += "," + StageIndex;
		command += "," + MonoSingleton<ManagerBingo>.Instance.GetMatchBingoLineCount(ChapterIndex);
		ManagerCommand.instanse.AddCommend(COMMAND_LUCKY_STAGE_CLEAR, command, OnResultLuckyClearData, 0.5f);
		
	}

	/// <summary>
	/// On success the jewel, coin and flower totals are overwritten with the server's values before
	/// the board state is updated.
	/// </summary>
	void OnResultLuckyClearData(int inResult, string inData, int inCaching)
	{
		if(inResult == 1)
		{
			ProtocolBingoClear item = JsonReader.Deserialize<ProtocolBingoClear>(inData);

			Global._jewel = item.jewel;
			Global._cherry = item.coin;
			MonoSingleton<ManagerData>.Instance._myProfile._flower = item.flow;
			WindowBingo.instance.RefreshChapterState(ChapterIndex);
			ManagerWorld.instanse.RefreshClassUI ();

			MonoSingleton<ManagerBingo>.Instance.BackupSelectStage(ChapterIndex);
			MonoSingleton<ManagerBingo>.Instance.SetSelectStage(ChapterIndex, item.CurrentStage);
			WindowBingo.instance.RefreshStageData(ChapterIndex);
			List<int> currentMatchLine = MonoSingleton<ManagerBingo>.Instance.GetBingoChapterData(ManagerWorld._selectBingoChapter).GetMatchBingoLine();
			// ManagerBingo receives the lines from before and after this clear. The snapshot is
			// then emptied so the next lucky clear starts fresh.
			MonoSingleton<ManagerBingo>.Instance.SetMatchLineStage(ManagerWorld._selectBingoChapter, beforeMatchLine, currentMatchLine);
			beforeMatchLine = new List<int>();

			MonoSingleton<ManagerBingo>.Instance.IsLuckyClearBingo = true;
			MonoSingleton<ManagerBingo>.Instance.IsClearBingo = true;
			SetSelectChapter ();

			// ClearReward entries are added to ClearRewardData before Direction runs. After it,
			// LuckyReward goes to LuckyRewardData and ClearReward also goes to MatchRewardData.
			if(item.ClearReward != null)
			{
				for(int i = 0; i < item.ClearReward.Count; i++)
				{
					MonoSingleton<ManagerBingo>.Instance.ClearRewardData.Add(item.ClearReward[i]);
				}
			}
			WindowBingo.instance.Direction();
			if(item.LuckyReward != null && item.LuckyReward.Count > 0)
			{
				for(int i = 0; i < item.LuckyReward.Count; i++)
				{
					MonoSingleton<ManagerBingo>.Instance.LuckyRewardData.Add(item.LuckyReward[i]);
				}
			}
			if(item.ClearReward != null && item.ClearReward.Count > 0)
			{
				for(int i = 0; i < item.ClearReward.Count; i++)
				{
					MonoSingleton<ManagerBingo>.Instance.MatchRewardData.Add(item.ClearReward[i]);
				}
			}

			#region GROWTHY
			// Each currency whose values differ in the reply sends its own money log; the clover
			// log always passes zero for the second part. A difference in any currency also sends
			// one user-info log.
			if(item.IsDifferenceJewel())
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Diamond, item.GetPJewelDifference(), item.GetFrJewelDifference(), item.pjewel, item.frjewel, "G027", "Bingo");
			if(item.IsDifferenceClover())
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Clover, item.GetCloverDifference(), 0, item.aClover, 0, "G027", "Bingo");
			if(item.IsDifferenceCoin())
				MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, item.GetPCoinDifference(), item.GetFrCoinDifference(), item.pcoin, item.frcoin, "G027", "Bingo");
			if(item.IsDifferenceJewel() || item.IsDifferenceClover() || item.IsDifferenceCoin())
				MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(item, true);
			#endregion
		}

		// Reset on every reply, whatever its result.
		getData = true;
	}

	void SetSelectChapter()
	{
		MonoSingleton<ManagerBingo>.Instance.SelectChapterIndex = ChapterIndex;
	}
}
