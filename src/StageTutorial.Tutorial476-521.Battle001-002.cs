/*
 * Four coroutines run guided tutorials on top of a live board. Each one first lowers the depth of
 * four front UI widgets and turns off block matching and switching. It then fades the screen and
 * moves the _bony character in along _curveMove, showing messages and polling btnClick. At the end
 * it undoes those changes and destroys the character and its own GameObject. Tutorial476,
 * Tutorial521 and Battle002 each show one guide texture and wait for one click, while Battle001
 * walks through two forced block swaps and may then spawn a follow-up tutorial prefab once the
 * battle-clear window appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class StageTutorial : MonoBehaviour
{
	/// <summary>
	/// Guide-screen tutorial: move the character in, show a guide texture and message until
	/// btnClick, move it back, then hand the board to the player. The depths are lowered here and
	/// raised by the same amounts at the end, so the four front widgets only get their values back
	/// if the coroutine runs to completion.
	/// </summary>
	private IEnumerator Tutorial476()
	{
		// Lowering these widgets lets the tutorial elements, such as _info at depth 60, draw above
		// the front frames.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		// Matching and switching stay off for the whole explanation, so the board cannot change
		// while the player reads.
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		// Both flags are reset before any wait; if btnClick were still true from earlier use, the
		// first click loop would pass at once.
		this._endTutorial = false;
		this.btnClick = false;
		this._clipping.gameObject.SetActive(true);
		// FadeOut runs as a separate coroutine, so the fade overlaps the character move below
		// instead of finishing first.
		base.StartCoroutine(this.FadeOut(1f));
		this.CreateBony();
		// Plays the entry animation once, then loops tutorial_01, which is queued to follow it.
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		Vector3 targetPos = new Vector3(256f, -282f, 0f);
		// The starting position is kept so the exit move can return the character to it.
		Vector3 startPos = this._bony.transform.localPosition;
		float timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		// Eased move: timer grows by 1.3 times Global._deltaTime each frame and is clamped to 1.
		// The move therefore lasts about 1/1.3, or 0.77 time units, and its last frame always
		// evaluates the curve at exactly 1.
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this._info.gameObject.SetActive(true);
		this._info.gameObject.transform.localPosition = new Vector3(0f, 148f, 0f);
		// The texture is loaded by path from Resources; the `as Texture` cast yields null if the
		// asset is missing or has another type.
		this._info.mainTexture = (Resources.Load("Chapter/Guide_tut476") as Texture);
		// MakePixelPerfect sizes the NGUI widget from its texture, and the 1.4 scale then enlarges
		// it by that factor.
		this._info.MakePixelPerfect();
		this._info.cachedTransform.localScale = Vector3.one * 1.4f;
		this._info.depth = 60;
		this._bony.state.SetAnimation(0, "tutorial_02_1", false);
		this._bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg.transform.localPosition = new Vector3(114f, -207f, 0f);
		this._leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial_476);
		this._leftMsg.ShowMessage(true);
		// Polls once per frame with no timeout; the tutorial stays here until btnClick becomes
		// true.
		while (!this.btnClick)
		{
			yield return null;
		}
		this._info.gameObject.SetActive(false);
		this._leftMsg.gameObject.SetActive(false);
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		base.StartCoroutine(this.FadeIn(1f));
		// Swapping the two positions sends the character from wherever it now stands back to where
		// it entered.
		targetPos = startPos;
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		this._endTutorial = true;
		// Records that this stage's tutorial was shown. For example, a _selectStage of 476 writes
		// key "TutorialShow476" with value 1.
		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		// Undoes the setup: the UI roots come back, matching and switching are re-enabled, and the
		// depths regain exactly what was subtracted.
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		UnityEngine.Object.Destroy(this._bony.gameObject);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
		yield break;
	}

	/// <summary>
	/// Same sequence as Tutorial476; only the guide texture path and the message key differ.
	/// </summary>
	private IEnumerator Tutorial521()
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		this._endTutorial = false;
		this.btnClick = false;
		this._clipping.gameObject.SetActive(true);
		base.StartCoroutine(this.FadeOut(1f));
		this.CreateBony();
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		Vector3 targetPos = new Vector3(256f, -282f, 0f);
		Vector3 startPos = this._bony.transform.localPosition;
		float timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this._info.gameObject.SetActive(true);
		this._info.gameObject.transform.localPosition = new Vector3(0f, 148f, 0f);
		this._info.mainTexture = (Resources.Load("Chapter/Guide_tut521") as Texture);
		this._info.MakePixelPerfect();
		this._info.cachedTransform.localScale = Vector3.one * 1.4f;
		this._info.depth = 60;
		this._bony.state.SetAnimation(0, "tutorial_02_1", false);
		this._bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg.transform.localPosition = new Vector3(114f, -207f, 0f);
		// Only this string key and the texture path above distinguish this tutorial from
		// Tutorial476.
		this._leftMsg._text.text = Global._instanse.GetString(EString.STAGE_TUTORIAL_MSG_521);
		this._leftMsg.ShowMessage(true);
		while (!this.btnClick)
		{
			yield return null;
		}
		this._info.gameObject.SetActive(false);
		this._leftMsg.gameObject.SetActive(false);
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		base.StartCoroutine(this.FadeIn(1f));
		targetPos = startPos;
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		this._endTutorial = true;
		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		UnityEngine.Object.Destroy(this._bony.gameObject);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
		yield break;
	}

	/// <summary>
	/// Two-step battle tutorial with five character moves and two forced swaps. Unlike the
	/// guide-screen tutorials, it leaves the up and down UI roots active, hides the pause button,
	/// and offsets _clipping, which it only returns to zero after the clear window appears.
	/// </summary>
	private IEnumerator Battle001()
	{
		this._endTutorial = false;
		List<Block> listBlock = new List<Block>();
		this._clipping.transform.localPosition = new Vector3(0f, -420f, 0f);
		ManagerGameUI.instanse._btnPause.gameObject.SetActive(false);
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		this.btnClick = false;
		this._clipping.gameObject.SetActive(true);
		base.StartCoroutine(this.FadeOut(1f));
		this.CreateBony();
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		// The first stop is on the left, so the message below is the right-side bubble.
		Vector3 targetPos = new Vector3(-218f, -115f, 0f);
		Vector3 startPos = this._bony.transform.localPosition;
		float timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		this._circle02.gameObject.SetActive(true);
		this._circle02.transform.localPosition = new Vector3(169.8f, 310.8f, 0f);
		// The highlight ring is shrunk to 0.6 for this target and set back to one after the click,
		// because _circle02 is shown again later.
		this._circle02.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
		this._circle02.StartCircleAnimation();
		this._rightMsg.gameObject.SetActive(true);
		this._rightMsg.transform.localPosition = new Vector3(-117f, -30f, 0f);
		this._rightMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_1);
		this._rightMsg.ShowMessage(true);
		this._bony.state.SetAnimation(0, "tutorial_05_1", false);
		this._bony.state.AddAnimation(0, "tutorial_05_2", true, 0f);
		while (!this.btnClick)
		{
			yield return null;
		}
		this._bony.state.SetAnimation(0, "tutorial_01", true);
		// btnClick is cleared after every wait so the next click loop needs a fresh click.
		this.btnClick = false;
		this._circle02.gameObject.SetActive(false);
		this._circle02.transform.localScale = Vector3.one;
		this._rightMsg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		// The character crosses to the right side, and the following message therefore uses the
		// left bubble.
		targetPos = new Vector3(248.84f, -115f, 0f);
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		this._objAni01.gameObject.SetActive(true);
		this._objAni01.transform.localPosition = new Vector3(-69.5f, 331.7f, 0f);
		base.StartCoroutine(this.StartLoopAni01());
		this._circle.gameObject.SetActive(true);
		this._circle.transform.localPosition = new Vector3(-98.3f, 312f, 0f);
		this._circle.StartCircleAnimation();
		this._bony.state.SetAnimation(0, "tutorial_02_1", false);
		this._bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg.transform.localPosition = new Vector3(119.3f, -35.5f, 0f);
		this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_2);
		this._leftMsg.ShowMessage(true);
		while (!this.btnClick)
		{
			yield return null;
		}
		this.btnClick = false;
		this._leftMsg.gameObject.SetActive(false);
		this._bony.state.SetAnimation(0, "tutorial_01", true);
		yield return new WaitForSeconds(0.3f);
		targetPos = new Vector3(-257f, -419.6f, 0f);
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		this._rightMsg.gameObject.SetActive(true);
		this._rightMsg.transform.localPosition = new Vector3(-132f, -329.6f, 0f);
		this._rightMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_3);
		this._rightMsg.ShowMessage(false);
		// Four board blocks are fetched by grid index for the first swap. Element 3 is kept in
		// tempBlock so its depth can be restored after listBlock is cleared and refilled.
		listBlock.Add(ManagerBlock.GetBlockBack(6, 5, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(5, 4, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(5, 6, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(5, 5, 0, 0)._objBlock);
		Block tempBlock = listBlock[3];
		for (int i = 0; i < listBlock.Count; i++)
		{
			// Depth 60 lifts these blocks above the fade so they stay visible; afterwards only
			// tempBlock is set back to 6.
			listBlock[i]._spriteBody.depth = 60;
		}
		// Only elements 0 and 3 receive _drag, marking the pair the player is to swap.
		listBlock[0]._drag = true;
		listBlock[3]._drag = true;
		// The finger hint starts 20 units right of and 50 below cell (6,6) and ends 50 below cell
		// (5,6); LoopFinger moves it between the two points.
		Vector3 fingerStartPos = ManagerBlock.GetPosByIndex(6, 6);
		fingerStartPos.x += 20f;
		fingerStartPos.y -= 50f;
		Vector3 fingerEndPos = ManagerBlock.GetPosByIndex(5, 6);
		fingerEndPos.y -= 50f;
		this._finger.gameObject.SetActive(true);
		this._finger.transform.localPosition = fingerStartPos;
		this._finger.fingerStartPos = fingerStartPos;
		this._finger.fingerEndPos = fingerEndPos;
		this._finger._move = true;
		this._finger.LoopFinger();
		// Holds until the first block's State becomes SWITCH, which happens once the player
		// performs the swap.
		while (listBlock[0].State != BlockState.SWITCH && listBlock[0].State != BlockState.SWITCH)
		{
			yield return null;
		}
		tempBlock._spriteBody.depth = 6;
		this._objAni01.gameObject.SetActive(false);
		// Switching is turned off again right after the swap, so no further move can be made while
		// the character leaves.
		ManagerBlock.instanse.AllBlockDisableSwitch();
		this._finger.gameObject.SetActive(false);
		this._rightMsg.gameObject.SetActive(false);
		this._circle.gameObject.SetActive(false);
		base.StartCoroutine(this.FadeIn(1f));
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		// This target lies far to the left, taking the character out of the way while the swap
		// resolves.
		targetPos = new Vector3(-610f, -85f, 0f);
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		// Waits for the board to reach SubState.eInput, so the first swap and its results are
		// finished before the second step starts.
		while (ManagerBlock.instanse.subState != SubState.eInput)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();
		// The fade comes back for the second lesson while the character returns to the right.
		base.StartCoroutine(this.FadeOut(1f));
		this._bony.state.SetAnimation(0, "tutorial_01", true);
		targetPos = new Vector3(248f, -27f, 0f);
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_4);
		this._leftMsg.transform.localPosition = new Vector3(120f, 42.82f, 0f);
		this._leftMsg.ShowMessage(true);
		// _circle02 is reused at its normal scale, since it was set back to Vector3.one after the
		// first click.
		this._circle02.gameObject.SetActive(true);
		this._circle02.transform.localPosition = new Vector3(-177.5f, 355.7f, 0f);
		this._circle02.StartCircleAnimation();
		this._objAni02.transform.localPosition = new Vector3(-202.2f, 400.2f, 0f);
		this._objAni02.gameObject.SetActive(true);
		base.StartCoroutine(this.StartLoopAni02());
		while (!this.btnClick)
		{
			yield return null;
		}
		this.btnClick = true;
		this._leftMsg.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		// After the click, the same left bubble is refilled with the next message without a fresh
		// click wait.
		this._bony.state.SetAnimation(0, "tutorial_04_1", false);
		this._bony.state.AddAnimation(0, "tutorial_04_2", true, 0f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_5);
		this._leftMsg.transform.localPosition = new Vector3(120f, 42.82f, 0f);
		this._leftMsg.ShowMessage(false);
		// listBlock is cleared first so that elements 0 to 3 again refer to the four blocks of the
		// second swap.
		listBlock.Clear();
		listBlock.Add(ManagerBlock.GetBlockBack(2, 8, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(3, 7, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(3, 9, 0, 0)._objBlock);
		listBlock.Add(ManagerBlock.GetBlockBack(3, 8, 0, 0)._objBlock);
		tempBlock = listBlock[3];
		for (int j = 0; j < listBlock.Count; j++)
		{
			listBlock[j]._spriteBody.depth = 60;
		}
		listBlock[0]._drag = true;
		listBlock[3]._drag = true;
		// The finger offsets match the first lesson: 20 right and 50 down at the start, 50 down at
		// the end.
		fingerStartPos = ManagerBlock.GetPosByIndex(2, 9);
		fingerStartPos.x += 20f;
		fingerStartPos.y -= 50f;
		fingerEndPos = ManagerBlock.GetPosByIndex(3, 9);
		fingerEndPos.y -= 50f;
		this._finger.gameObject.SetActive(true);
		this._finger.transform.localPosition = fingerStartPos;
		this._finger.fingerStartPos = fingerStartPos;
		this._finger.fingerEndPos = fingerEndPos;
		this._finger._move = true;
		this._finger.LoopFinger();
		// Continues as soon as the first block is either switching or in the PANG state.
		while (listBlock[0].State != BlockState.SWITCH && listBlock[0].State != BlockState.PANG)
		{
			yield return null;
		}
		this._circle02.gameObject.SetActive(false);
		tempBlock._spriteBody.depth = 6;
		this._finger.gameObject.SetActive(false);
		this._leftMsg.gameObject.SetActive(false);
		this._objAni02.gameObject.SetActive(false);
		base.StartCoroutine(this.FadeIn(1f));
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		// The character exits 1000 units straight down from where it stands. The rate of 1.1
		// instead of 1.3 makes this move last about 0.91 time units.
		targetPos = this._bony.transform.localPosition + Vector3.down * 1000f;
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.1f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		// The board and front depths are handed back here. This object stays alive afterwards, so
		// _endTutorial becomes true well before the destroy.
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		ManagerGameUI.instanse._btnPause.gameObject.SetActive(true);
		this._endTutorial = true;
		// Polls each frame until a WindowBattleClear instance exists, meaning the battle has
		// ended.
		while (WindowBattleClear._instance == null)
		{
			yield return null;
		}
		this._clipping.transform.localPosition = Vector3.zero;
		// Once the clear window is up, every block in ManagerBattle's list is hidden.
		for (int k = 0; k < ManagerBattle.instance._blockList.Count; k++)
		{
			ManagerBattle.instance._blockList[k].gameObject.SetActive(false);
		}
		// The follow-up tutorial is shown only when slot 0 equals 1, the first animal's
		// _dataUpgrade is at most 1, and the sum of all _dataUpgrade values is at most 2.
		bool showEndTutorial = true;
		if (Global.GetSlot(0) != 1)
		{
			showEndTutorial = false;
		}
		else if (ManagerCdn.instanse._animals.data[0]._dataUpgrade > 1)
		{
			showEndTutorial = false;
		}
		else
		{
			// Worked sum: upgrades 1, 1 and 0 total 2, so the tutorial is shown; upgrades 1, 1 and
			// 1 total 3, so it is not.
			int count = 0;
			for (int l = 0; l < ManagerCdn.instanse._animals.data.Count; l++)
			{
				count += ManagerCdn.instanse._animals.data[l]._dataUpgrade;
			}
			if (count > 2)
			{
				showEndTutorial = false;
			}
		}
		if (showEndTutorial)
		{
			// Waits for the clear window's _endEvent so the next tutorial does not appear over the
			// clear sequence.
			while (!WindowBattleClear._instance._endEvent)
			{
				yield return null;
			}
			if (showEndTutorial)
			{
				// The prefab is loaded from Resources and added under the menu's centre anchor
				// with NGUITools.AddChild, and its StageTutorial component is fetched.
				GameObject resource = Resources.Load("Prefab/TutorialGameEnd") as GameObject;
				StageTutorial tutorialGameEnd = NGUITools.AddChild(ManagerMenu.instance._anchorCenter.gameObject, resource).GetComponent<StageTutorial>();
			}
		}
		// Cleanup happens whether or not the follow-up tutorial was created.
		UnityEngine.Object.Destroy(this._bony.gameObject);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
		yield break;
	}

	/// <summary>
	/// Guide-screen tutorial like Tutorial476 with these differences: it keeps the up and down UI
	/// roots active, hides the pause button instead, places the guide at y 109 with scale 1.6, and
	/// writes no PlayerPrefs flag.
	/// </summary>
	private IEnumerator Battle002()
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();
		ManagerGameUI.instanse._btnPause.gameObject.SetActive(false);
		this._endTutorial = false;
		this.btnClick = false;
		this._clipping.gameObject.SetActive(true);
		base.StartCoroutine(this.FadeOut(1f));
		this.CreateBony();
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		Vector3 targetPos = new Vector3(256f, -282f, 0f);
		Vector3 startPos = this._bony.transform.localPosition;
		float timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this._info.gameObject.SetActive(true);
		this._info.gameObject.transform.localPosition = new Vector3(0f, 109f, 0f);
		// This guide texture is loaded the same way, so a missing asset again yields a null
		// texture.
		this._info.mainTexture = (Resources.Load("Chapter/Guide_battle01") as Texture);
		this._info.MakePixelPerfect();
		this._info.transform.localScale = Vector3.one * 1.6f;
		this._info.depth = 60;
		this._bony.state.SetAnimation(0, "tutorial_02_1", false);
		this._bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
		this._leftMsg.gameObject.SetActive(true);
		this._leftMsg.transform.localPosition = new Vector3(114f, -207f, 0f);
		this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_2_1);
		this._leftMsg.ShowMessage(true);
		while (!this.btnClick)
		{
			yield return null;
		}
		this._info.gameObject.SetActive(false);
		this._leftMsg.gameObject.SetActive(false);
		this._bony.state.SetAnimation(0, "tutorial_08", false);
		this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
		base.StartCoroutine(this.FadeIn(1f));
		targetPos = startPos;
		startPos = this._bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
			yield return null;
		}
		// The pause button is restored together with the depths, reversing the setup at the top.
		this._endTutorial = true;
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		ManagerGameUI.instanse._btnPause.gameObject.SetActive(true);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		// The character is destroyed before this object, the same order as in the other tutorials.
		UnityEngine.Object.Destroy(this._bony.gameObject);
		UnityEngine.Object.Destroy(base.gameObject);
		yield return null;
		yield return null;
		yield break;
	}
}
