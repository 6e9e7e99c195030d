/*
 * Three coroutines of the StageTutorial partial class each run one scripted stage tutorial, and
 * all follow one pattern. Each hides the top and bottom UI roots, turns off match checking and
 * block switching, and lowers four front widgets by fixed depths that are added back at the end.
 * Each then spawns _bony with CreateBony and moves it along _curveMove, and shows messages through
 * _leftMsg and _rightMsg. Tutorial07 and Tutorial08 pin a finger hint between chosen blocks, lift
 * those blocks above the rest, and wait until the player's swap puts the dragged block in
 * BlockState.SWITCH and ManagerBlock.CheckState reports true. Tutorial27 only shows a guide
 * texture and waits for btnClick. Every run ends by marking the stage in PlayerPrefs, restoring
 * the UI and destroying _bony and its own gameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class StageTutorial : MonoBehaviour
{
	/// <summary>
	/// Walks the player through two guided swaps. The first pair is at (5,4) and (5,5), the second
	/// at (5,7) and (5,8), and nearby blocks are lifted so they show. Afterwards it restores the
	/// collect counter, refreshes the board and plays a support message that needs a button press.
	/// </summary>
	private IEnumerator Tutorial07()
	{
		// The remaining collect count is saved before any guided swap, so the matches made during
		// the tutorial do not change it once it is written back near the end.
		int collectCount = Global._leftCollectCount.Value;

		// These four offsets (14, 11, 15, 13) are added back by the same amounts when the tutorial
		// finishes. If the coroutine stops before that, the widgets keep the lowered depths.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		// Match checking stays off until the closing step turns it on again, together with
		// switching.
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		// Stays false for the whole tutorial and is set true only just before the PlayerPrefs flag
		// is written.
		_endTutorial = false;

		Block targetBlock01 = null;
		Block targetBlock02 = null;

		_clipping.gameObject.SetActive(true);
		// Color is a struct, so the alpha is changed on a local copy and assigned back. The same
		// copy is reused later to set 0.01 again.
		Color alpha = _clipping.color;
		alpha.a = 0.01f;
		_clipping.color = alpha;

		StartCoroutine(FadeOut());

		CreateBony();

		Vector3 targetPos = new Vector3(253, -400, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		// Advances 1.3 times Global._deltaTime per frame, so with a step of 0.1 timer goes 0.13,
		// 0.26 … 1.04 on the eighth frame and is clamped to 1. Clamping makes the curve evaluate
		// exactly at its end and lets the loop exit.
		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		// Holds a second after the arrival move, before the first message and finger hint appear.
		yield return new WaitForSeconds(1);

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);
		_leftMsg.transform.localPosition = new Vector3(119, -303, 0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial07_01);
		_leftMsg.ShowMessage(false);

		// The finger loops from 40 right and 20 up of block (5,4) to 40 right and 20 down of block
		// (5,5). For a block at (100,200) the start is (140,220).
		Vector3 fingerStartPos = ManagerBlock.GetBlockBack(5, 4)._objBlock.transform.localPosition;
		fingerStartPos.x += 40;
		fingerStartPos.y += 20;

		Vector3 fingerEndPos = ManagerBlock.GetBlockBack(5, 5)._objBlock.transform.localPosition;
		fingerEndPos.x += 40;
		fingerEndPos.y -= 20;

		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		// Depth 60 lifts the two swap targets above the rest of the board, and their cracks go to
		// 59 so they stay just beneath their blocks. Each target gets the opposite allowed
		// direction of its partner, and both get _drag.
		BlockBackData back = ManagerBlock.GetBlockBack(5, 4);
		Block tempBlock = null;
		Crack tempCrack = null;
		// Each cell is null-checked, and a cell with no block or no crack is skipped.
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				back._objBlock._drag = true;
				
				tempBlock = back._objBlock;
				targetBlock01 = back._objBlock;
				targetBlock01._allowedDir = Vector3.down;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
				tempCrack = back._crack;
			}
		}

		// The second target is the drag partner, with the up direction.
		back = ManagerBlock.GetBlockBack(5, 5);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				
				targetBlock02 = back._objBlock;
				targetBlock02._drag = true;
				targetBlock02._allowedDir = Vector3.up;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		// Cells (5,6), (5,7), (4,5) and (6,5) are only raised for display, without _drag or a
		// direction.
		back = ManagerBlock.GetBlockBack(5, 6);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 7);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		back = ManagerBlock.GetBlockBack(4, 5);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		back = ManagerBlock.GetBlockBack(6, 5);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		// Polls every frame until the dragged block from (5,4) enters BlockState.SWITCH, meaning
		// the player has begun the shown swap.
		while (tempBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}

		// Switching is turned off again right after the swap starts, so no other block can be
		// moved while the result plays out.
		ManagerBlock.instanse.AllBlockDisableSwitch();

		// Only the crack under the first target goes back to depth 3 here.
		if (tempCrack != null)
		{
			tempCrack._sprite.depth = 3;
		}

		_finger.gameObject.SetActive(false);

		alpha.a = 0.01f;
		_clipping.color = alpha;
		_leftMsg.gameObject.SetActive(false);

		// Moves _bony to (-216, 45) with the same timed curve as the arrival move.
		targetPos = new Vector3(-216, 45, 0);
		startPos = _bony.transform.localPosition;
		timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		ManagerBlock.instanse.AllBlockDisableSwitch();

		// Waits until ManagerBlock.CheckState reports true, and switching is turned off again once
		// it does.
		while (!ManagerBlock.instanse.CheckState())
		{
			yield return null;
		}

		ManagerBlock.instanse.AllBlockDisableSwitch();

		StartCoroutine(FadeOut());

		// Both first-round targets lose their allowed direction and go back to depth 3 before the
		// second round reuses the same variables.
		if (targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
			targetBlock01._spriteBody.depth = 3;
		}

		if (targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
			targetBlock02._spriteBody.depth = 3;
		}

		// The right-hand message is used for the second swap.
		_rightMsg.transform.localPosition = new Vector3(-120, 133, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial07_02);
		_rightMsg.ShowMessage(false);

		_bony.state.SetAnimation(0, "tutorial_07_1", false);
		_bony.state.AddAnimation(0, "tutorial_07_2", true, 0);

		// The second swap pair is (5,7) dragged down and (5,8) dragged up. Here the finger
		// positions come from the blocks' own transforms and not from _objBlock.transform as in
		// the first round.
		back = ManagerBlock.GetBlockBack(5, 7);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;

				fingerStartPos = back._objBlock.transform.localPosition;

				tempBlock = back._objBlock;
				back._objBlock._drag = true;
				
				targetBlock01 = back._objBlock;
				targetBlock01._allowedDir = Vector3.down;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}


		back = ManagerBlock.GetBlockBack(5, 8);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				fingerEndPos = back._objBlock.transform.localPosition;

				targetBlock02 = back._objBlock;
				targetBlock02._allowedDir = Vector3.up;

				targetBlock02._drag = true;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		// The side neighbours (4,8) and (6,8) are raised for display only.
		back = ManagerBlock.GetBlockBack(4, 8);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		back = ManagerBlock.GetBlockBack(6, 8);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}

			if (back._crack != null)
			{
				back._crack._sprite.depth = 59;
			}
		}

		// The finger offset is 50 to the right this time, still 20 up at the start and 20 down at
		// the end.
		fingerStartPos.x += 50;
		fingerStartPos.y += 20;

		fingerEndPos.x += 50;
		fingerEndPos.y -= 20;

		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		// Same wait as the first round, but on the block from (5,7).
		while (tempBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		_rightMsg.gameObject.SetActive(false);
		_finger.gameObject.SetActive(false);

		// FadeIn is started, and then the board must settle through CheckState before the
		// two-second pause.
		StartCoroutine(FadeIn());

		while (!ManagerBlock.instanse.CheckState())
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		yield return new WaitForSeconds(2);

		ManagerBlock.instanse.AllBlockDisableSwitch();
		// FadeOutDark starts, followed by a one-second wait before the support message.
		StartCoroutine(FadeOutDark());

		yield return new WaitForSeconds(1);

		_rightMsg.transform.localPosition = new Vector3(-120, 133, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.Tutorial_Spport);
		// ShowMessage gets true here and in each place where a button press is awaited next, and
		// false elsewhere.
		_rightMsg.ShowMessage(true);

		// btnClick is cleared and then polled each frame. These coroutines only clear it, so the
		// loop ends when something else sets it.
		btnClick = false;

		while (!btnClick)
		{
			yield return null;
		}

		_rightMsg.gameObject.SetActive(false);

		// Restores the count saved at the start, then refreshes the board and the game UI.
		Global._leftCollectCount.Value = collectCount;
		ManagerBlock.instanse.Reflesh();
		ManagerGameUI.instanse.RefleshUI(true);
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(FadeInDark());

		// The exit target is the current position shifted by (+1000, +300). From (-216, 45) that
		// is (784, 345).
		targetPos = _bony.transform.localPosition;
		targetPos.x += 1000;
		targetPos.y += 300;
		startPos = _bony.transform.localPosition;
		timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		// The second-round targets keep depth 60 and lose only their allowed direction.
		if (targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
		}

		if (targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
		}

		_endTutorial = true;

		// Marks the stage as shown, with key "TutorialShow" plus the stage value, so stage 7 gives
		// "TutorialShow7" = 1.
		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		
		// Undoes the depth offsets from the start, then turns the UI roots, match checking and
		// block switching back on.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		ManagerBlock.instanse.AllBlockEanbleSwitch();

		// Destroy takes effect after the current frame, so the final yield still returns before
		// this object and its coroutine are removed.
		Destroy(_bony.gameObject);
		Destroy(this.gameObject);

		yield return null;
	}

	/// <summary>
	/// Same structure as Tutorial07 with a sideways first swap: (4,6) moves right and (5,6) moves
	/// left. The second swap is vertical, (5,8) down and (5,9) up. Cracks are not touched here.
	/// </summary>
	private IEnumerator Tutorial08()
	{
		int collectCount = Global._leftCollectCount.Value;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;

		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		_endTutorial = false;

		Block targetBlock01 = null;
		Block targetBlock02 = null;

		_clipping.gameObject.SetActive(true);
		Color alpha = _clipping.color;
		alpha.a = 0.01f;
		_clipping.color = alpha;

		StartCoroutine(FadeOut());

		CreateBony();

		Vector3 targetPos = new Vector3(253, -400, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);
		_leftMsg.transform.localPosition = new Vector3(119, -303, 0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial08_01);
		_leftMsg.ShowMessage(false);

		// The finger runs from 20 right and 10 down of block (4,6) to 50 right and 10 down of
		// block (5,6).
		Vector3 fingerStartPos = ManagerBlock.GetBlockBack(4, 6)._objBlock.transform.localPosition;
		fingerStartPos.x += 20;
		fingerStartPos.y -= 10;

		Vector3 fingerEndPos = ManagerBlock.GetBlockBack(5, 6)._objBlock.transform.localPosition;
		fingerEndPos.x += 50;
		fingerEndPos.y -= 10;

		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		BlockBackData back = ManagerBlock.GetBlockBack(4, 6);
		Block tempBlock = null;
		Crack tempCrack = null;
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				back._objBlock._drag = true;

				targetBlock01 = back._objBlock;
				targetBlock01._allowedDir = Vector3.right;
			}
		}

		// Cells (5,4), (5,5), (5,7) and (5,8) are raised for display only.
		back = ManagerBlock.GetBlockBack(5, 4);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 5);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 6);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;

				// tempBlock is the block at (5,6), the left-moving partner, and not the block the
				// finger starts on.
				tempBlock = back._objBlock;
				tempBlock._drag = true;
				targetBlock02 = tempBlock;
				targetBlock02._allowedDir = Vector3.left;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 7);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 8);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
			}
		}

		// The wait reads cell (5,6) again on each frame instead of using tempBlock.
		while (ManagerBlock.GetBlockBack(5, 6)._objBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}

		ManagerBlock.instanse.AllBlockDisableSwitch();

		if (tempBlock != null)
		{
			// The watched block drops to depth 4, while (4,6) keeps depth 60.
			tempBlock._spriteBody.depth = 4;
		}

		_finger.gameObject.SetActive(false);

		alpha.a = 0.01f;
		_clipping.color = alpha;
		_leftMsg.gameObject.SetActive(false);

		targetPos = new Vector3(-216, 45, 0);
		startPos = _bony.transform.localPosition;
		timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		ManagerBlock.instanse.AllBlockDisableSwitch();

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		// Here the first-round directions are cleared before the board settles, and both blocks
		// keep their raised depths.
		if (targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
		}

		if (targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
		}

		ManagerBlock.instanse.AllBlockDisableSwitch();

		while (!ManagerBlock.instanse.CheckState())
		{
			yield return null;
		}

		ManagerBlock.instanse.AllBlockDisableSwitch();

		StartCoroutine(FadeOut());

		// This message sits at x -100, while the later support message uses -120.
		_rightMsg.transform.localPosition = new Vector3(-100, 133, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial08_02);
		_rightMsg.ShowMessage(false);

		_bony.state.SetAnimation(0, "tutorial_07_1", false);
		_bony.state.AddAnimation(0, "tutorial_07_2", true, 0);

		// Only (5,8) gets _drag in this round, and (5,9) receives just the up direction and depth
		// 60.
		back = ManagerBlock.GetBlockBack(5, 8);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				tempBlock = back._objBlock;
				tempBlock._drag = true;

				fingerStartPos = back._objBlock.transform.localPosition;

				targetBlock01 = back._objBlock;
				targetBlock01._allowedDir = Vector3.down;
			}
		}

		back = ManagerBlock.GetBlockBack(5, 9);
		if (back != null)
		{
			if (back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;

				fingerEndPos = back._objBlock.transform.localPosition;

				targetBlock02 = back._objBlock;
				targetBlock02._allowedDir = Vector3.up;
			
			}
		}

		fingerStartPos.x += 40;
		fingerStartPos.y += 20;

		fingerEndPos.x += 40;
		fingerEndPos.y -= 20;

		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		_finger._move = true;
		_finger.LoopFinger();

		while (tempBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		_rightMsg.gameObject.SetActive(false);
		_finger.gameObject.SetActive(false);
		// _circle is hidden along with the finger and message.
		_circle.gameObject.SetActive(false);

		StartCoroutine(FadeIn());
		// FadeIn is followed by 1.5 seconds of waiting in two steps before the board is checked.
		yield return new WaitForSeconds(1);
		
		yield return new WaitForSeconds(0.5f);

		while (!ManagerBlock.instanse.CheckState())
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();
		StartCoroutine(FadeOutDark());

		// CheckState is awaited a second time after FadeOutDark starts, before the support
		// message.
		while (!ManagerBlock.instanse.CheckState())
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_rightMsg.transform.localPosition = new Vector3(-120, 133, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.Tutorial_Spport);
		_rightMsg.ShowMessage(true);
		
		btnClick = false;

		while (!btnClick)
		{
			yield return null;
		}

		// btnClick is cleared again after the click, so it is left false for the next reader.
		btnClick = false;

		_rightMsg.gameObject.SetActive(false);

		// Unlike Tutorial07, there is no half-second wait between the refresh and FadeInDark.
		Global._leftCollectCount.Value = collectCount;
		ManagerBlock.instanse.Reflesh();
		ManagerGameUI.instanse.RefleshUI(true);
		StartCoroutine(FadeInDark());

		targetPos = _bony.transform.localPosition;
		targetPos.x += 1000;
		targetPos.y += 300;
		startPos = _bony.transform.localPosition;
		timer = 0;

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);
		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1);

		_endTutorial = true;
		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		ManagerBlock.instanse.AllBlockEanbleSwitch();

		Destroy(_bony.gameObject);
		Destroy(this.gameObject);

		yield return null;
	}

	/// <summary>
	/// Shows a guide texture with a message, waits for btnClick, and returns _bony to where it
	/// spawned. The collect counter is not saved or restored, and no blocks are lifted.
	/// </summary>
	private IEnumerator Tutorial27()
	{
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;

		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		_endTutorial = false;
		// Cleared before the guide appears so that an earlier click does not skip it.
		btnClick = false;

		_clipping.gameObject.SetActive(true);

		StartCoroutine(FadeOut());

		CreateBony();

		// Unlike the other two tutorials, no _bony animation is set before this move.
		Vector3 targetPos = new Vector3(256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;

		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		_info.gameObject.SetActive(true);
		_info.gameObject.transform.localPosition = new Vector3(0, 148, 0);
		// The texture is loaded through Resources, made pixel-perfect, then scaled by 1.4 and
		// placed at depth 60.
		_info.mainTexture = Resources.Load<Texture>("Chapter/Guide_tut01");
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial10_01);
		_leftMsg.ShowMessage(true);

		while (!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive(false);
		_leftMsg.gameObject.SetActive(false);

		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0);

		StartCoroutine(FadeIn());

		// startPos still holds the spawn position recorded before the first move, so _bony travels
		// back to where CreateBony placed it.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;

		Global.AudioPlay(Global._instanse._audioTutorial[0]);

		while (timer < 1f)
		{
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f)
			{
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		_endTutorial = true;

		PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
		
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		// Here switching is enabled before the bottom UI root is shown, and the start sound plays
		// last.
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		Destroy(_bony.gameObject);
		Destroy(this.gameObject);

		yield return null;
	}
}
