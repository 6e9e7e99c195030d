/*
 * Builds the stage-failed popup. On Start it localizes the labels, loads a banner texture for the
 * current language and reads the stage definition that WindowReady left in its static _stageData.
 * From that data it shows the fail reason (moves or timer) and the stage's goals. The goals are
 * turned into a GameClearType flag set. The single template _doorTarget is then either restyled
 * for a score-only or key stage, or cloned once per animal, crack and pink-crack goal, laid out in
 * a grid and hidden. Update accumulates _time, which the three button handlers use as a 0.5 second
 * click guard.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowFail : WindowBase
{
    /// <summary>
    /// Static handle to the live window, set in Awake and cleared in OnDestroy, so it is null
    /// whenever no fail window exists.
    /// </summary>
    public static WindowFail instance = null;

    public UILabel _textTitle;

    public UILabel _textInfo;

    public UILabel _textBtnExit;

    public UILabel _textBtnRestart;

    public UISprite _spriteItem;

    public UITexture _doorMissionType;

    public GameObject _doorTarget;

    public UITexture _textureInfo;

    public UILabel _textLabel;

    /// <summary>
    /// Stage definition taken by reference from WindowReady._stageData at Start; every goal count
    /// and type below is read from it.
    /// </summary>
    private XMLStageSave _stageData;

    /// <summary>
    /// Seconds since the window opened or since the last accepted button click. It is advanced in
    /// Update and compared against 0.5 in the button handlers.
    /// </summary>
    private float _time;

	private void Awake()
	{
		base.Awake();
		WindowFail.instance = this;
	}

	private void Start()
	{
		base.Start();
		this._textBtnExit.text = Global._instanse.GetString(EString.Btn_Exit);
		this._textBtnRestart.text = Global._instanse.GetString(EString.Btn_Restart);
		// Japanese and Korean get their own banner; every other language falls back to the English
		// texture.
		if (Global.systemLanguage == CurrLang.eJapan)
		{
			Texture texture = Resources.Load("Text/Jp/text_failed") as Texture;
			this._textureInfo.mainTexture = texture;
			this._textureInfo.MakePixelPerfect();
		}
		else if (Global.systemLanguage == CurrLang.eKorean)
		{
			Texture texture = Resources.Load("Text/Kr/text_failed") as Texture;
			this._textureInfo.mainTexture = texture;
			this._textureInfo.MakePixelPerfect();
		}
		else
		{
			Texture texture = Resources.Load("Text/En/text_failed") as Texture;
			this._textureInfo.mainTexture = texture;
			this._textureInfo.MakePixelPerfect();
		}
		this._stageData = WindowReady._stageData;
		int clearType = this._stageData._clearType;
		GameClearType gameClearType = GameClearType.NONE;
		// A _newClearType of -1 means the stage only has the single-value _clearType, which maps
		// one number to one flag; for example, 2 gives KEY. Values outside 0 to 7 leave the set at
		// NONE.
		if (this._stageData._newClearType == -1)
		{
			if (clearType == 6)
			{
				gameClearType |= GameClearType.CHERRY_BONUS_MODE;
			}
			else if (clearType == 0)
			{
				gameClearType |= GameClearType.CRACK;
			}
			else if (clearType == 4)
			{
				gameClearType |= GameClearType.LAVA;
			}
			else if (clearType == 1)
			{
				gameClearType |= GameClearType.SCORE;
			}
			else if (clearType == 2)
			{
				gameClearType |= GameClearType.KEY;
			}
			else if (clearType == 7)
			{
				gameClearType |= GameClearType.RACE;
			}
			else if (clearType == 3)
			{
				gameClearType |= GameClearType.ANIMAL_BLOCK;
			}
			else if (clearType == 5)
			{
				gameClearType |= GameClearType.RAIL;
			}
		}
		else
		{
			// Otherwise _newClearType is read as a bit set and each known flag is copied one at a
			// time, so unknown bits are dropped. A stage with the KEY and LAVA bits yields exactly
			// those two flags.
			GameClearType newClearType = (GameClearType)this._stageData._newClearType;
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.ANIMAL_BLOCK))
			{
				gameClearType |= GameClearType.ANIMAL_BLOCK;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.CRACK))
			{
				gameClearType |= GameClearType.CRACK;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.KEY))
			{
				gameClearType |= GameClearType.KEY;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.LAVA))
			{
				gameClearType |= GameClearType.LAVA;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.RACE))
			{
				gameClearType |= GameClearType.RACE;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.RAIL))
			{
				gameClearType |= GameClearType.RAIL;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.CHERRY_BONUS_MODE))
			{
				gameClearType |= GameClearType.CHERRY_BONUS_MODE;
			}
			if (ManagerBlock.IsSetClearType(newClearType, GameClearType.SCORE))
			{
				gameClearType |= GameClearType.SCORE;
			}
		}
		// Any limitTime other than 999 marks the stage as timed, which swaps the apple icon for
		// the clock icon.
		GameFailType gameFailType = GameFailType.eMove;
		if (this._stageData.limitTime != 999)
		{
			gameFailType = GameFailType.eTimer;
		}
		if (gameFailType == GameFailType.eMove)
		{
			Texture texture = Resources.Load("UI/target_apple") as Texture;
			this._doorMissionType.mainTexture = texture;
			this._doorMissionType.MakePixelPerfect();
		}
		else
		{
			Texture texture = Resources.Load("UI/target_time") as Texture;
			this._doorMissionType.mainTexture = texture;
			this._doorMissionType.MakePixelPerfect();
		}
		// Grid spacing for the cloned goal icons: the left and right columns sit at -45 and 45,
		// the top row at 10 and the bottom row at -80.
		float offsetX = 45f;
		float offsetYTop = 10f;
		float offsetYBottom = -80f;
		// Score is shown as the goal only when no other goal flag is set, so a score stage that
		// also has cracks falls through to the icon grid.
		if (ManagerBlock.IsSetClearType(gameClearType, GameClearType.SCORE) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.ANIMAL_BLOCK) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.CRACK) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.KEY) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.LAVA) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.RAIL) && !ManagerBlock.IsSetClearType(gameClearType, GameClearType.RACE))
		{
			UISprite scoreTarget = this._doorTarget.GetComponent<UISprite>();
			scoreTarget.spriteName = "targetready_score";
			scoreTarget.transform.GetChild(0).GetComponent<UILabel>().text = this._stageData.collectScoreCount.ToString();
		}
		else if (ManagerBlock.IsSetClearType(gameClearType, GameClearType.KEY))
		{
			// KEY takes priority over animals and cracks: when it is set, only the key count is
			// shown on the template, whatever other flags are present.
			UISprite keyTarget = this._doorTarget.GetComponent<UISprite>();
			keyTarget.spriteName = "targetready_key";
			keyTarget.transform.GetChild(0).GetComponent<UILabel>().text = this._stageData.collectKeyCount.ToString();
		}
		else
		{
			// Animal icons are added first and crack icons after them, so animalTargetCount marks
			// where the crack entries begin in targets.
			List<UISprite> targets = new List<UISprite>();
			int animalTargetCount = 0;
			if (ManagerBlock.IsSetClearType(gameClearType, GameClearType.ANIMAL_BLOCK))
			{
				List<int> animalIndices = new List<int>();
				// Only slots with a positive collectCount get an icon; for example, collectCount
				// {0, 5, 3} gives animalIndices {1, 2} and two clones.
				for (int i = 0; i < this._stageData.collectCount.Length; i++)
				{
					int count = this._stageData.collectCount[i];
					if (count > 0)
					{
						animalIndices.Add(i);
					}
				}
				for (int j = 0; j < animalIndices.Count; j++)
				{
					// Each clone copies the template under the same parent, so it carries the
					// child label that receives the count.
					UISprite animalTarget = NGUITools.AddChild(this._doorTarget.transform.parent.gameObject, this._doorTarget).GetComponent<UISprite>();
					targets.Add(animalTarget);
				}
				animalTargetCount = targets.Count;
				for (int k = 0; k < targets.Count; k++)
				{
					// The collectType of the matching slot picks the sprite; a type not listed
					// here keeps the sprite copied from the template.
					if (this._stageData.collectType[animalIndices[k]] == 2)
					{
						targets[k].spriteName = "targetready_bear";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 3)
					{
						// Type 3 shows a different sprite only when all three hold: an event stage
						// is active, the event flag is on and the current event type matches.
						// Otherwise it shows the kangaroo.
						if (ManagerWorld.IsEventStage() && MonoSingleton<ManagerData>.Instance.IsFunasyyiEvent() && ManagerGame.instanse._eventType == EventStageType.eFunasyyi)
						{
							targets[k].spriteName = "targetready_funassyi";
						}
						else
						{
							targets[k].spriteName = "targetready_kangaroo";
						}
					}
					else if (this._stageData.collectType[animalIndices[k]] == 1)
					{
						targets[k].spriteName = "targetready_rabbit";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 4)
					{
						targets[k].spriteName = "targetready_tiger";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 6)
					{
						targets[k].spriteName = "targetready_wildpig";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 5)
					{
						targets[k].spriteName = "targetready_wolf";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 49)
					{
						targets[k].spriteName = "targetready_pot";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 50)
					{
						targets[k].spriteName = "targetready_plant1";
					}
					else if (this._stageData.collectType[animalIndices[k]] == 56)
					{
						targets[k].spriteName = "targetready_honey";
					}
					targets[k].transform.GetChild(0).GetComponent<UILabel>().text = this._stageData.collectCount[animalIndices[k]].ToString();
				}
			}
			// LAVA stages share the crack goals, so either flag builds crack icons from
			// crackIndex.
			if (ManagerBlock.IsSetClearType(gameClearType, GameClearType.CRACK) || ManagerBlock.IsSetClearType(gameClearType, GameClearType.LAVA))
			{
				List<int> crackCounts = new List<int>();
				// Positive crackIndex entries are collected in order, and their position in
				// crackCounts, not their original slot, picks the crack sprite.
				for (int l = 0; l < this._stageData.crackIndex.Length; l++)
				{
					if (this._stageData.crackIndex[l] > 0)
					{
						crackCounts.Add(this._stageData.crackIndex[l]);
					}
				}
				for (int m = 0; m < crackCounts.Count; m++)
				{
					UISprite crackTarget = NGUITools.AddChild(this._doorTarget.transform.parent.gameObject, this._doorTarget).GetComponent<UISprite>();
					targets.Add(crackTarget);
				}
				for (int n = 0; n < crackCounts.Count; n++)
				{
					// Only the first four crack entries get a named sprite. Later ones keep the
					// template's sprite but still get their count.
					if (n == 0)
					{
						targets[animalTargetCount + n].spriteName = "targetready_crack";
					}
					else if (n == 1)
					{
						targets[animalTargetCount + n].spriteName = "targetready_crack2";
					}
					else if (n == 2)
					{
						targets[animalTargetCount + n].spriteName = "targetready_crack3";
					}
					else if (n == 3)
					{
						targets[animalTargetCount + n].spriteName = "targetready_crack4";
					}
					targets[animalTargetCount + n].transform.GetChild(0).GetComponent<UILabel>().text = crackCounts[n].ToString();
				}
				// The pink crack icon is appended after the regular crack icons.
				if (this._stageData.animalCrackCount > 0)
				{
					UISprite pinkCrackTarget = NGUITools.AddChild(this._doorTarget.transform.parent.gameObject, this._doorTarget).GetComponent<UISprite>();
					pinkCrackTarget.spriteName = "targetready_pinkcrack";
					pinkCrackTarget.transform.GetChild(0).GetComponent<UILabel>().text = this._stageData.animalCrackCount.ToString();
					targets.Add(pinkCrackTarget);
					animalTargetCount = targets.Count;
				}
			}
			// Layout trace: one icon sits at (0, -30); two sit at (-45, 0) and (45, 0); three put
			// the first two on the top row and the third at (0, -80). Four fill a 2x2 grid, with
			// index parity picking the column and an index of 2 or more picking the bottom row.
			for (int index = 0; index < targets.Count; index++)
			{
				if (targets.Count == 1)
				{
					targets[index].transform.localPosition = new Vector3(0f, -30f, 0f);
				}
				else if (targets.Count == 3 && index == 2)
				{
					targets[index].transform.localPosition = new Vector3(0f, (float)((index >= 2) ? offsetYBottom : offsetYTop), 0f);
				}
				else if (targets.Count < 3)
				{
					targets[index].transform.localPosition = new Vector3((float)((index % 2 != 0) ? offsetX : (-offsetX)), 0f, 0f);
				}
				else
				{
					targets[index].transform.localPosition = new Vector3((float)((index % 2 != 0) ? offsetX : (-offsetX)), (float)((index >= 2) ? offsetYBottom : offsetYTop), 0f);
				}
			}
			// The template only served as the clone source on this path, so it is hidden to keep
			// it out of the grid.
			this._doorTarget.gameObject.SetActive(false);
		}
		// Event stages show the stage number minus 5000 with the event sub-stage; for example,
		// _selectStage 5003 with event stage 2 gives "3-2". Extra stages show "stage-ex" and other
		// stages show the number alone.
		if (ManagerWorld._selectStageEventStage > 0)
		{
			this._textTitle.text = Global._instanse.GetString(EString.StageFail_Title) + " " + (ManagerWorld._selectStage - 5000) + "-" + ManagerWorld._selectStageEventStage;
		}
		else if (ManagerWorld._selectStageEx >= 0)
		{
			this._textTitle.text = Global._instanse.GetString(EString.StageFail_Title) + " " + ManagerWorld._selectStage + "-" + ManagerWorld._selectStageEx;
		}
		else
		{
			this._textTitle.text = Global._instanse.GetString(EString.StageFail_Title) + " " + ManagerWorld._selectStage;
		}
		this._textInfo.text = Global._instanse.GetString(EString.StageFail_Message);
		// Reports the play end once per window opening, with tutorial plays tagged separately; the
		// second argument is 0 in both calls.
		if (ManagerGame.instanse.GetPlayTutorial())
		{
			MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eTutorialEnd, 0);
		}
		else
		{
			MonoSingleton<ManagerData>.Instance.SendPlayEndLogGrowthydata(GameEndType.eNormal, 0);
		}
	}

	private void Update()
	{
		this._time += Global._deltaTime;
	}

    /// <summary>
    /// A scene load tears this window down so it does not carry into the next scene.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        ManagerMenu.instance.DestroyWindow(this, true, null);
    }

	private void OnDestroy()
	{
		WindowFail.instance = null;
	}

	/// <summary>
	/// Clicks within 0.5 seconds of opening or of the last accepted click are ignored.
	/// </summary>
	private void BtnRetry()
	{
		if (this._time < 0.5f)
		{
			return;
		}
		this._time = 0f;
		// An existing ready window is reused rather than a second one being opened; in both cases
		// it is flagged live.
		if (WindowReady.instance == null)
		{
			ManagerMenu.instance.OpenWindow("WindowReady", true, false, null);
		}
		WindowReady._liveWindow = true;
	}

	private void BtnExit()
	{
		if (this._time < 0.5f)
		{
			return;
		}
		this._time = 0f;
		Loading._loadScreenName = "Menu";
		Object.Instantiate<GameObject>(Global._instanse._spineLoading);
	}

	/// <summary>
	/// Behaves exactly like BtnExit: the same 0.5 second guard, then a return to the Menu scene
	/// through the loading prefab.
	/// </summary>
	private void BtnClose()
	{
		if (this._time < 0.5f)
		{
			return;
		}
		this._time = 0f;
		Loading._loadScreenName = "Menu";
		Object.Instantiate<GameObject>(Global._instanse._spineLoading);
	}
}
