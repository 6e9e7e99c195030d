/*
 * Coroutines here script battle tutorial steps on this StageTutorial. Each one lowers the depth of
 * four front UI widgets, stops block matching and disables the blocks, and darkens the _clipping
 * overlay. It then spawns the Spine character through CreateBony and moves it along _curveMove.
 * Next it shows a message and waits for a trigger: btnClick, which BtnOk sets, or a change in
 * thunderbolt power. Finally it reverses each change, sets _endTutorial and destroys this object.
 * The helpers below fade the overlay's alpha and bob two images, sharing btnClick, _bony and
 * _clipping with the step coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JsonFx.Json;
using System.Text;
using System;

public partial class StageTutorial : MonoBehaviour
{
	#region tutorial
	/// <summary>
	/// Battle003 has two phases: a message and circle that wait for the OK click, then a full
	/// thunderbolt gauge that waits to be used. After restoring the board it stays alive until a
	/// result window appears, and may add a follow-up tutorial prefab.
	/// </summary>
	private IEnumerator Battle003()
	{
		_clipping.gameObject.SetActive(false);
		// These offsets (14, 11, 15, 13) must match the += at the end exactly, or the four widgets
		// keep a shifted depth after the tutorial.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;

		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		// Matching is off and all blocks are disabled so the board ignores input while the
		// tutorial is on screen; both are switched back on after the last move.
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerGameUI.instanse._btnPause.gameObject.SetActive(false);

		ManagerBlock.instanse.AllBlockDisableSwitch();

		// Clearing btnClick here means a click left over from earlier cannot skip the first wait.
		btnClick = false;
		_endTutorial = false;
		// StartCoroutine runs the overlay fade alongside this coroutine, so the fade and the first
		// move happen at the same time.
		StartCoroutine(FadeOut(1.0f));

		CreateBony();
		// SetAnimation plays the one-shot tutorial_08, and AddAnimation with delay 0 queues the
		// looping tutorial_01 to follow it.
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		Vector3 targetPos = new Vector3(-235.0f, -203.4f, 0.0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        // Timer grows by 1.3 × deltaTime, so the move lasts about 1 / 1.3 ≈ 0.77 s. Clamping to 1
        // makes the last frame evaluate the curve at its end rather than past it.
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

		_bony.state.SetAnimation(0, "tutorial_07_1", false);
		_bony.state.AddAnimation(0, "tutorial_07_2", true, 0);

		_rightMsg.gameObject.SetActive(true);
		_rightMsg.transform.localPosition = new Vector3(-154.6f, -106.5f, 0.0f);
		_rightMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_1);
		_rightMsg.ShowMessage(true);

		List<Block> listBlock = new List<Block>();

		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition = new Vector3(73.2f, -286.2f, 0.0f);
        _circle.StartCircleAnimation();

		// Polls once per frame until BtnOk sets the flag.
		while (!btnClick)
			yield return null;
		// The flag is cleared for later use; the next wait in this step watches thunderbolt power
		// instead.
		btnClick = false;

		_rightMsg.gameObject.SetActive(false);
		_circle.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_01", true);

		yield return new WaitForSeconds(0.3f);

		targetPos = new Vector3(204.8f, 17, 0.0f);
        startPos = _bony.transform.localPosition;
        timer = 0.0f;

        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

		_bony.state.SetAnimation(0, "tutorial_03_1", false);
		_bony.state.AddAnimation(0, "tutorial_03_2", true, 0);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114.0f, 45.27f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_2);
        _leftMsg.ShowMessage(false);

		_circle.gameObject.SetActive(true);
		_circle.transform.localPosition = new Vector3(-291.34f, 185.6f, 0.0f);
        _circle.StartCircleAnimation();

		// The gauge is filled to its maximum and the UI refreshed. The loop below ends as soon as
		// the power differs from that maximum, so any use of it ends the step.
		ManagerBattle.instance._thunderboltPower = ManagerBattle.instance._thunderboltPowerMax;
		ManagerBattle.instance.RefleshUI_Thunderbolt();
		while (ManagerBattle.instance._thunderboltPower == ManagerBattle.instance._thunderboltPowerMax)
			yield return null;

		_leftMsg.gameObject.SetActive(false);
		_circle.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		StartCoroutine(FadeIn(1.0f));

		// The exit point is 500 units right and 500 units down from wherever the character is now.
		targetPos = _bony.transform.localPosition + Vector3.right*500.0f + Vector3.down*500.0f;
        startPos = _bony.transform.localPosition;
        timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();

		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;

		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		ManagerGameUI.instanse._btnPause.gameObject.SetActive(true);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		// One frame passes before _endTutorial is raised, after the board and UI were restored.
		yield return null;
		_endTutorial = true;
		// Keeps this object alive until either the clear or the fail window has an instance.
		while (WindowBattleClear._instance == null && 
		       WindowBattleFail._instance == null)
		{
			yield return null;
		}
		// Looks for an animal entry with ano 2 and _dataUpgrade above 0. If none exists, it waits
		// for the open result window's _endEvent and then adds the TutorialGameEnd prefab.
		bool getAni = false;
		for (int i = 0; i < ManagerCdn.instanse._animals.data.Count; i++)
		{
			if (ManagerCdn.instanse._animals.data[i].ano == 2 &&
			    ManagerCdn.instanse._animals.data[i]._dataUpgrade > 0)
			{
				getAni = true;
				break;
			}
		}
		if (getAni == false)
		{
			if (WindowBattleClear._instance != null)
			{
				while(!WindowBattleClear._instance._endEvent)
				{
					yield return null;
				}
			}
			else if (WindowBattleFail._instance != null)
			{
				while(!WindowBattleFail._instance._endEvent)
				{
					yield return null;
				}
			}
			// The prefab is loaded from a Resources path and added as a child of the menu's center
			// anchor.
			GameObject resource = Resources.Load("Prefab/TutorialGameEnd") as GameObject;
			StageTutorial tutorial = NGUITools.AddChild(ManagerMenu.instance._anchorCenter.gameObject, resource).GetComponent<StageTutorial>();

		}
		// _bony was parented to this object in CreateBony, so it is destroyed along with it.
		Destroy(gameObject);
	}

	/// <summary>
	/// Battle004 also hides the thunderbolt gauge. It shows the Guide_battle04 texture and circles
	/// the first game item, waits for OK, then returns the character to its spawn point.
	/// </summary>
	private IEnumerator Battle004() //battle04
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;

		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		ManagerBlock.instanse.checkMatchBlock = false;

		ManagerBlock.instanse.AllBlockDisableSwitch();

		ManagerGameUI.instanse._btnPause.gameObject.SetActive(false);
		ManagerGameUI.instanse._gaugeThunderbolt.gameObject.SetActive(false);

		_endTutorial = false;

		btnClick = false;
		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut(1.0f));

		CreateBony();
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		Vector3 targetPos = new Vector3(256.0f, -282f, 0.0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

		_info.gameObject.SetActive(true);
		_info.gameObject.transform.localPosition = new Vector3(0f, 109f, 0f);
		// The texture is loaded by path, sized to its pixels, then scaled by 1.6 and drawn at
		// depth 60 above the dimmed board.
		_info.mainTexture = Resources.Load("Chapter/Guide_battle04") as Texture;
		_info.MakePixelPerfect();
		_info.transform.localScale = Vector3.one*1.6f;
		_info.depth = 60;

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114.0f, -207f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_4_1);
		_leftMsg.ShowMessage(true);

		_circle.gameObject.SetActive(true);
		// World position is copied, not localPosition, so the circle lands on the item even though
		// the item sits under another parent.
		_circle.transform.position = ManagerGameUI.instanse._listGameItem[0].transform.position;
        _circle.StartCircleAnimation();

		while (!btnClick)
			yield return null;

		_circle.gameObject.SetActive(false);
		_info.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		StartCoroutine(FadeIn(1.0f));

		// startPos still holds the position captured before the first move, the (0, -1000) that
		// CreateBony sets, so the character slides back down off the board.
		targetPos = startPos;
        startPos = _bony.transform.localPosition;
        timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

		// Unlike Battle003, this step ends right away and does not wait for a result window.
		_endTutorial = true;

		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();

		ManagerGameUI.instanse._gaugeThunderbolt.gameObject.SetActive(true);

		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;

		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		ManagerGameUI.instanse._btnPause.gameObject.SetActive(true);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy(_bony.gameObject);
		Destroy(gameObject);
		yield return null;
		yield return null;
	}


	/// <summary>
	/// Battle006 follows Battle004 step for step, but uses the Guide_battle06 texture, the
	/// BATTLE_TUTORIAL_6_1 string and the second game item (index 1).
	/// </summary>
	private IEnumerator Battle006() //battle06
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;

		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		ManagerBlock.instanse.checkMatchBlock = false;

		ManagerBlock.instanse.AllBlockDisableSwitch();

		ManagerGameUI.instanse._btnPause.gameObject.SetActive(false);
		ManagerGameUI.instanse._gaugeThunderbolt.gameObject.SetActive(false);

		_endTutorial = false;

		btnClick = false;
		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut(1.0f));

		CreateBony();
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		Vector3 targetPos = new Vector3(256.0f, -282f, 0.0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

		_info.gameObject.SetActive(true);
		_info.gameObject.transform.localPosition = new Vector3(0f, 109f, 0f);
		_info.mainTexture = Resources.Load("Chapter/Guide_battle06") as Texture;
		_info.MakePixelPerfect();
		_info.transform.localScale = Vector3.one*1.6f;
		_info.depth = 60;

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114.0f, -207f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString(EString.BATTLE_TUTORIAL_6_1);
		_leftMsg.ShowMessage(true);

		_circle.gameObject.SetActive(true);
		_circle.transform.position = _circle.transform.position = 
			ManagerGameUI.instanse._listGameItem[1].transform.position;
        _circle.StartCircleAnimation();

		while (!btnClick)
			yield return null;

		_circle.gameObject.SetActive(false);
		_info.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		StartCoroutine(FadeIn(1.0f));

		targetPos = startPos;
        startPos = _bony.transform.localPosition;
        timer = 0.0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1.0f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1.0f) timer = 1.0f;

            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

		_endTutorial = true;

		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();

		ManagerGameUI.instanse._gaugeThunderbolt.gameObject.SetActive(true);

		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;

		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		ManagerGameUI.instanse._btnPause.gameObject.SetActive(true);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy(_bony.gameObject);
		Destroy(gameObject);
		yield return null;
	}

	/// <summary>
	/// Tutorial5010_1 hides the upper and lower UI roots rather than the pause button and gauge,
	/// and has no circle. It shows Guide_tut251 at scale 1.4 and records in PlayerPrefs that the
	/// stage's tutorial has been shown.
	/// </summary>
	private IEnumerator Tutorial5010_1()
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;

		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		ManagerGameUI.instanse._downUIroot.SetActive(false);

		ManagerGameUI.instanse._upUIroot.SetActive(false);

		ManagerBlock.instanse.checkMatchBlock = false;

		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		_endTutorial = false;
		
		btnClick = false;
		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut(1.0f));
		
		CreateBony();
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		
		Vector3 targetPos = new Vector3(256.0f, -282f, 0.0f);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1.0f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1.0f) timer = 1.0f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		_info.gameObject.SetActive(true);
		_info.gameObject.transform.localPosition = new Vector3(0f, 148, 0f);
		_info.mainTexture = Resources.Load("Chapter/Guide_tut251") as Texture;
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one*1.4f;
		_info.depth = 60;
		
		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114.0f, -207f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial_Slime);
		_leftMsg.ShowMessage(true);
		
		while (!btnClick)
			yield return null;
		
		_info.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		
		StartCoroutine(FadeIn(1.0f));
		
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0.0f;
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1.0f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1.0f) timer = 1.0f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}
		
		_endTutorial = true;
		// The key is the stage number appended to the prefix; stage 12, for example, writes
		// "TutorialShow12" = 1.
		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		// The UI roots hidden at the start are switched back on here, around re-enabling the
		// blocks.
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();

		ManagerGameUI.instanse._downUIroot.SetActive(true);
		
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy(_bony.gameObject);
		Destroy(gameObject);
		yield return null;
	}

	#endregion

	#region etc function

	/// <summary>
	/// Instantiates the character prefab and parents it to this object so it is destroyed along
	/// with it. It is put on the MENU layer, placed at local (0, -1000, 1) and scaled to 0.287;
	/// each tutorial moves it from there.
	/// </summary>
	private void CreateBony()
	{
		_bony = Instantiate(Global._instanse._spineBony).GetComponent<SkeletonAnimation>();
		_bony.transform.parent = gameObject.transform;
		_bony.state.SetAnimation(0, "tutorial_01", true);
		_bony.gameObject.layer = LayerMask.NameToLayer("MENU");
		_bony.transform.localPosition = new Vector3(0.0f, -1000f, 1.0f);
		_bony.transform.localScale = new Vector3(0.287f, 0.287f, 0.287f);
	}

	/// <summary>
	/// Starts the overlay at alpha 0.01 and raises it by 2 × deltaTime × speed per frame until it
	/// reaches 0.8. At speed 1 this takes about 0.4 s, and the last value can overshoot 0.8 by up
	/// to one frame's step.
	/// </summary>
	private IEnumerator FadeOut(float speed = 1.0f)
	{
		Color color = _clipping.color;
		color.a = 0.01f;
		_clipping.color = color;
		while(color.a < 0.8f)
		{
			color.a += 2.0f * Global._deltaTime * speed;
			_clipping.color = color;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Lowers the current alpha by deltaTime × speed per frame while it is still at or above zero,
	/// so from 0.8 at speed 1 it takes about 0.8 s. The last value written is just under zero.
	/// </summary>
	private IEnumerator FadeIn(float speed = 1.0f)
	{
		Color color = _clipping.color;
		while(color.a >= 0.0f)
		{
			color.a -= 1.0f * Global._deltaTime * speed;
			_clipping.color = color;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Mathf.Lerp clamps its factor to 0–1, so with time × 5 the alpha reaches 0.85 after 0.2 s and
	/// holds there until the loop ends after 2 s. The colour is rebuilt as white, which replaces
	/// any earlier RGB.
	/// </summary>
	private IEnumerator FadeOutDark()
	{
		Color color = _clipping.color;
		color.a = 0.01f;
		_clipping.color = color;
		float time = 0;
		while(true)
		{
			if (time > 2)
				break;
			time += Global._deltaTime;

			_clipping.color = new Color(1, 1, 1, Mathf.Lerp(0, 0.85f, time * 5f));
			yield return null;
		}
		// Sets exactly 0.85 after the loop.
		_clipping.color = new Color(1, 1, 1, 0.85f);
		yield return null;
	}

	/// <summary>
	/// Fades from the alpha captured at the start down to 0 within 0.2 s, using the same clamped
	/// Lerp, then holds at 0 until 2 s have passed.
	/// </summary>
	private IEnumerator FadeInDark()
	{
		Color color = _clipping.color;
		float time = 0;
		while(true)
		{
			if (time > 2)
				break;
			time += Global._deltaTime;
			_clipping.color = new Color(1, 1, 1, Mathf.Lerp(color.a, 0.0f, time * 5f));
			yield return null;
		}
		_clipping.color = new Color(1, 1, 1, 0.0f);
		yield return null;
	}
	#endregion
	#region uigame button funtion
	/// <summary>
	/// Sets the flag that each tutorial's wait loop polls.
	/// </summary>
	private void BtnOk() // ok button
	{
		btnClick = true;
	}
	#endregion
	#region private param

	/// <summary>
	/// Bounces _imgAni01 with y = 15 × |cos(2π × 0.8 × t)| − 30, which keeps it between −30 and −15
	/// while x stays 0. Since t advances at twice deltaTime, one bounce takes 1 / (2 × 0.8 × 2) ≈
	/// 0.31 s. The loop runs until loopAni01 is set false.
	/// </summary>
	private IEnumerator StartLoopAni01()
	{
		loopAni01 = true;
		float time = 0.0f;
		float freq = 0.8f;
		float amplitude = 15;
		while (loopAni01)
		{
			float posCos = Mathf.Abs (Mathf.Cos (freq * time * (float)Math.PI * 2));
			float y = amplitude * posCos - 30;
			_imgAni01.transform.localPosition = new Vector3(0, y, 0);
			time += Global._deltaTime * 2;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Same bounce as StartLoopAni01, applied to _imgAni02 and stopped by loopAni02.
	/// </summary>
	private IEnumerator StartLoopAni02()
	{
		loopAni02 = true;
		float time = 0.0f;
		float freq = 0.8f;
		float amplitude = 15;
		while (loopAni02)
		{
			float posCos = Mathf.Abs (Mathf.Cos (freq * time * (float)Math.PI * 2));
			float y = amplitude * posCos - 30;
			_imgAni02.transform.localPosition = new Vector3(0, y, 0);
			time += Global._deltaTime * 2;
			yield return null;
		}
		yield return null;
	}
	#endregion
}
