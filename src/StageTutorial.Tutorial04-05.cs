/*
 * Two scripted stage tutorials, each run as a coroutine on this component. Each one saves the
 * collect count and hides the game UI. It turns off matching and block switching, lowers four
 * front frame sprites' depths, fades in a dim overlay and moves the guide character in. It then
 * raises chosen blocks' sprite depths above the overlay and marks them draggable in set directions
 * while a looping finger shows the move. Progress waits by polling block state,
 * ManagerBlock.CheckState and the btnClick flag. At the end it refreshes the board and UI, writes
 * the saved count back, records the stage as shown in PlayerPrefs, restores UI, matching and
 * switching, and destroys the guide and this object.
 */
using UnityEngine;
using System.Collections;

public partial class StageTutorial : MonoBehaviour
{
#region	
	/// <summary>
	/// Runs one swap lesson: a click-through message that circles the target text, then one guided
	/// swap, then a support message before the game is handed back.
	/// </summary>
	IEnumerator Tutorial04()
	{
		// Kept so it can be written back after the board and UI are refreshed at the end, leaving
		// the count as it was before the tutorial.
		int collectCount = Global._leftCollectCount.Value;


		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);

		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		
		
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		
		// The four frame depths go down by 14, 11, 15 and 13 here and up by the same amounts at
		// the end; change both sets together or the frames drift one layer per run.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;

		_endTutorial = false;
		
		Block targetBlock01 = null;
		Block targetBlock02 = null;
		
		
		_clipping.gameObject.SetActive(true);
		// The overlay starts almost transparent; FadeOut is started as its own coroutine, so the
		// code below does not wait for it.
		_clipping.color = new Color(_clipping.color.r, _clipping.color.g, _clipping.color.b, 0.01f);
		
		StartCoroutine(FadeOut(1.0f));
		
		CreateBony();
		
		Vector3 targetPos = new Vector3(-216, -43, 0);
		Vector3 startPos = _bony.transform.localPosition;
		// timer rises by 1.3 × delta each frame, so it reaches 1 after about 0.77 s. It is clamped
		// to 1 so the last Lerp lands exactly on targetPos, and _curveMove shapes the easing
		// between the two points.
		float timer = 0f;		
		// Track 0 plays a one-shot clip, then loops tutorial_01 queued right after it with no
		// delay.
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.3f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds (1f);
		

		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0.0f);
	
		
		_rightMsg.transform.localPosition = new Vector3(-120, 51, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial04_01);
		_rightMsg.ShowMessage(true);

		// The overlay sits at depth 20, so blocks raised later to 59–60 draw above it and the rest
		// of the board stays dimmed.
		_clipping.depth = 20;
		
		_circle.gameObject.SetActive(true);
		// The circle is placed 0.08 units below the target text and then parented to it on the
		// WORLD layer. MarkParentAsChanged lets NGUI notice the new parent.
		_circle.transform.position = ManagerGameUI.instanse._tTargetText.transform.position + Vector3.down*0.08f;
		_circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
		NGUITools.SetLayer(_circle.gameObject, LayerMask.NameToLayer("WORLD"));
		NGUITools.MarkParentAsChanged(_circle.gameObject);
		_circle.StartCircleAnimation();
		
		// btnClick is a field set outside this coroutine. It is reset after each wait so the next
		// wait needs a fresh click.
		while(btnClick == false)
		{
			yield return null;
		}
		btnClick = false;
		_circle.gameObject.SetActive (false);
		_rightMsg.gameObject.SetActive(false);
		_bony.state.SetAnimation(0, "tutorial_01", true);
		

		
		
		targetPos = new Vector3(259, -401, 0);
		startPos = _bony.transform.localPosition;
		timer = 0f;
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.3f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		_bony.state.SetAnimation(0, "tutorial_02_1", false);
		_bony.state.AddAnimation(0, "tutorial_02_2", true, 0.0f);

		// Cells (4,7), (5,7), (6,7) and (5,6) are lifted: block bodies to 60, cracks to 59, so
		// each crack stays just under its block but above the overlay.
		Block block = ManagerBlock.GetBlockBack(4,7)._objBlock;
		block._spriteBody.depth = 60;
		
		ManagerBlock.GetBlockBack(4,7)._crack._sprite.depth = 59;
		
		block = ManagerBlock.GetBlockBack(5,7)._objBlock;
		block._spriteBody.depth = 60;
		targetBlock01 = block;
		ManagerBlock.GetBlockBack(5,7)._crack._sprite.depth = 59;
		
		block = ManagerBlock.GetBlockBack(6,7)._objBlock;
		block._spriteBody.depth = 60;
		
		ManagerBlock.GetBlockBack(6,7)._crack._sprite.depth = 59;
		
		block = ManagerBlock.GetBlockBack(5,6)._objBlock;
		block._spriteBody.depth = 60;
		targetBlock02 = block;
		
		Crack tempCrack = ManagerBlock.GetBlockBack(5,6)._crack;
		tempCrack._sprite.depth = 59;
		
		// The (5,7) block may move up and the (5,6) block down; both get Vector3.zero once the
		// swap is over.
		targetBlock01._drag = true;
		targetBlock01._allowedDir = Vector3.up;
		
		targetBlock02._drag = true;
		targetBlock02._allowedDir = Vector3.down;

		// The finger moves from the (5,5) block offset by (+50, −40) to the (5,6) block offset by
		// (+50, −80), and LoopFinger repeats that path.
		Vector3 fingerStartPos = ManagerBlock.GetBlockBack(5,5)._objBlock.transform.localPosition;
		fingerStartPos.x +=50f;
		fingerStartPos.y -=40f;

		Vector3 fingerEndPos = ManagerBlock.GetBlockBack(5,6)._objBlock.transform.localPosition;
		fingerEndPos.x +=50f;
		fingerEndPos.y -=80f;
		_finger.gameObject.SetActive(true);
		_finger.transform.localPosition = fingerStartPos;
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		
		_finger._move = true;
		_finger.LoopFinger();
		
		_leftMsg.transform.localPosition = new Vector3(111, -341, 0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial04_02);
		_leftMsg.ShowMessage(false);
		
		// block holds the (5,6) block at this point, so the lesson moves on once that block
		// reports SWITCH.
		while(block.State != BlockState.SWITCH)
			yield return null;

		StartCoroutine(FadeIn(1.0f));
		
		_leftMsg.gameObject.SetActive(false);
		_finger.gameObject.SetActive(false);
		// These four cracks drop back to depth 2 under the overlay; each is null-checked because a
		// cell may have no crack.
		if(ManagerBlock.GetBlockBack(4,6)._crack != null)
			ManagerBlock.GetBlockBack(4,6)._crack._sprite.depth = 2;
		if(ManagerBlock.GetBlockBack(5,6)._crack != null)
			ManagerBlock.GetBlockBack(5,6)._crack._sprite.depth = 2;
		if(ManagerBlock.GetBlockBack(6,6)._crack != null)
			ManagerBlock.GetBlockBack(6,6)._crack._sprite.depth = 2;
		if(ManagerBlock.GetBlockBack(5,5)._crack != null)
			ManagerBlock.GetBlockBack(5,5)._crack._sprite.depth = 2;		
		


		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);

		
		_leftMsg.gameObject.SetActive(false);
		
		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		// Switching is disabled both before and after waiting for CheckState to return true, and a
		// further 1 s passes before the blocks are reset.
		while(ManagerBlock.instanse.CheckState()==false)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();
		yield return new WaitForSeconds(1f);
		// The two swapped blocks go back to body depth 3 and lose their allowed direction.
		if(targetBlock01 != null)
		{
			targetBlock01._spriteBody.depth = 3;
			targetBlock01._allowedDir = Vector3.zero;
		}
		if(targetBlock02 != null)
		{
			targetBlock02._spriteBody.depth = 3;
			targetBlock02._allowedDir = Vector3.zero;
		}
		
		StartCoroutine(FadeOutDark());
		
		
		yield return new WaitForSeconds(0.5f);


		_leftMsg.transform.localPosition = new Vector3(111, -341, 0);
		_leftMsg.gameObject.SetActive(true);
		_leftMsg._text.text = Global._instanse.GetString(EString.Tutorial_Spport);
		_leftMsg.ShowMessage(true);
		
		btnClick = false;
		while(btnClick == false)
		{
			yield return null;
		}
		
		
		_leftMsg.gameObject.SetActive(false);
		
		// Reflesh and the restored count come before RefleshUI, so the UI is rebuilt from the
		// restored value.
		ManagerBlock.instanse.Reflesh();		
		Global._leftCollectCount.Value = collectCount;
		
		ManagerGameUI.instanse.RefleshUI(true);

		btnClick = false;
		_leftMsg.gameObject.SetActive(false);
		_finger.gameObject.SetActive(false);
		StartCoroutine(FadeIn(1.0f));
		
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);
		
		// The exit path is relative: from wherever the guide stands, +500 in x and −300 in y.
		targetPos = _bony.transform.localPosition;
		
		targetPos.x += 500;
		targetPos.y -= 300;
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.3f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}
		if(targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
		}
		if(targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
		}


		// チュートリアルは終わり
		_endTutorial = true;
		// The key is "TutorialShow" plus the selected stage number, set to 1.
		PlayerPrefs.SetInt("TutorialShow"+ManagerWorld._selectStage, 1);		

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		

		// Undoes the depth offsets applied at the start, amount for amount.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		
		// The guide and this tutorial object are both destroyed once control is handed back.
		Destroy(_bony.gameObject);
		Destroy (this.gameObject);

		yield return null;
	}
#endregion
	
	/// <summary>
	/// Runs two guided swaps in a row, the second shown after a pause and a re-darkened overlay,
	/// then the support message and the hand-back.
	/// </summary>
	private IEnumerator Tutorial05()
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

		Block targetBlock01 = null;
		Block targetBlock02 = null;
		
		_endTutorial = false;
		_clipping.gameObject.SetActive(true);
		_clipping.color = new Color(_clipping.color.r, _clipping.color.g, _clipping.color.b, 0.01f);
		
		StartCoroutine(FadeOut(1.0f));


		CreateBony();

		// Guide target for this lesson; the message box below is placed near it.
		Vector3 targetPos = new Vector3(-231, -393, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0f;		
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);

		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.3f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds (1f);
		

		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0.0f);

		
		_rightMsg.transform.localPosition = new Vector3(-100, -324, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial05_01);
		_rightMsg.ShowMessage(false);

		Vector3 fingerStartPos = Vector3.zero;
		Vector3 fingerEndPos = Vector3.zero;

		Block TempBlock = null;
		Crack tempCrack = null;
		
		// Each cell is null-checked at three levels (cell, crack, block) before its depth is
		// raised.
		BlockBackData back = ManagerBlock.GetBlockBack(6,4);
		if(back != null)
		{
			if(back._crack != null)
				back._crack._sprite.depth = 59;
			if(back._objBlock != null)
				back._objBlock._spriteBody.depth = 60;
		}

		back = ManagerBlock.GetBlockBack(6,5);
		if(back != null)
		{
			if(back._crack != null)
				back._crack._sprite.depth = 59;			
			if(back._objBlock != null)
				back._objBlock._spriteBody.depth = 60;
		}
																
		// The (7,6) cell supplies the first dragged block, its crack for later reset, and the
		// finger start at its position offset by (+40, −40).
		back = ManagerBlock.GetBlockBack(7,6);
		if(back != null)
		{
			if(back._crack != null)
			{
				back._crack._sprite.depth = 59;
				tempCrack = back._crack;
			}
			if(back._objBlock != null)
			{
				back._objBlock._drag = true;
				back._objBlock._spriteBody.depth = 60;				
				fingerStartPos = back._objBlock.transform.localPosition;
				fingerStartPos.x += 40;
				fingerStartPos.y -= 40;
				targetBlock01 = back._objBlock;
			}
		}
		
		back = ManagerBlock.GetBlockBack(6,7);
		if(back != null)
		{
			if(back._crack != null)
				back._crack._sprite.depth = 59;			
			if(back._objBlock != null)
				back._objBlock._spriteBody.depth = 60;
		}

		// The (6,6) cell supplies the second block, kept in TempBlock for the depth reset, and the
		// finger end offset by (+20, −40).
		back = ManagerBlock.GetBlockBack(6,6);
		if(back != null)
		{
			if(back._crack != null)
				back._crack._sprite.depth = 59;
			if(back._objBlock != null)
			{
				TempBlock = back._objBlock;
				back._objBlock._spriteBody.depth = 60;
				fingerEndPos = back._objBlock.transform.localPosition;
				fingerEndPos.x += 20;
				fingerEndPos.y -= 40;
				targetBlock02 = back._objBlock;
			}
		}
		targetBlock01._drag = true;
		// First step: the (7,6) block is allowed left and the (6,6) block right.
		targetBlock01._allowedDir = Vector3.left;
		
		targetBlock02._drag = true;
		targetBlock02._allowedDir = Vector3.right;
		
		_finger.gameObject.SetActive(true);
		_finger.fingerStartPos = fingerStartPos;
		_finger.fingerEndPos = fingerEndPos;
		
		_finger._move = true;
		_finger.LoopFinger();
		
		// Advances once the (7,6) block reports SWITCH; switching is then disabled for the whole
		// board at once.
		while(ManagerBlock.GetBlockBack(7,6)._objBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();
		
		if(targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
		}
		if(targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
		}
		// The lifted pair drops back under the overlay: block to depth 4, crack to 3.
		if(TempBlock != null)
			TempBlock._spriteBody.depth = 4;
		if(tempCrack != null)
			tempCrack._sprite.depth = 3;


		_finger.gameObject.SetActive(false);
		_rightMsg.gameObject.SetActive(false);
		
		// The overlay alpha is reset to 0.01 here and again before the explicit fade-in below.
		_clipping.color = new Color(_clipping.color.r, _clipping.color.g, _clipping.color.b, 0.01f);
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
		
		startPos = _bony.transform.localPosition;
		targetPos = new Vector3(-231, -468, 0);
		timer = 0f;
		// Guide moves to a point 75 units lower than its first target while the board settles.
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.3f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}
		
		yield return new WaitForSeconds(1f);
		
		while(ManagerBlock.instanse.CheckState()==false)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();	

		// アニメーションが安定しないので確実に変更する2016/02/24
		_clipping.color = new Color(_clipping.color.r, _clipping.color.g, _clipping.color.b, 0.01f);
		// Alpha rises by 7 × delta per frame from 0.01 to at least 0.8, about 0.11 s of frames.
		while(_clipping.color.a <0.8f)
		{
			_clipping.color = new Color(_clipping.color.r, _clipping.color.g, _clipping.color.b, _clipping.color.a+7.0f*Global._deltaTime);
			yield return null;
		}
	
		// Second step lifts cells (5,7), (6,7), (7,7) and (7,8); (7,7) gives the finger end and
		// (7,8) the finger start.
		back = ManagerBlock.GetBlockBack(5,7);
		if(back != null)
		{
			if(back._objBlock != null)
				back._objBlock._spriteBody.depth = 60;
			if(back._crack != null)
				back._crack._sprite.depth = 59;
		}
		
		back = ManagerBlock.GetBlockBack(6,7);
		if(back != null)
		{
			if(back._objBlock != null)
				back._objBlock._spriteBody.depth = 60;
			if(back._crack != null)
				back._crack._sprite.depth = 59;
		}

		back = ManagerBlock.GetBlockBack(7,7);
		if(back != null)
		{
			if(back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				targetBlock01 = back._objBlock;
				fingerEndPos = back._objBlock.transform.localPosition;
			}
			if(back._crack != null)
				back._crack._sprite.depth = 59;
		}
		back = ManagerBlock.GetBlockBack(7,8);
		if(back != null)
		{
			if(back._objBlock != null)
			{
				back._objBlock._spriteBody.depth = 60;
				back._objBlock._drag = true;
				targetBlock02 = back._objBlock;
				fingerStartPos = back._objBlock.transform.localPosition;
			}
			if(back._crack != null)
				back._crack._sprite.depth = 59;
		}

		// Second step: the (7,7) block may move down and the (7,8) block up.
		targetBlock01._drag = true;
		targetBlock01._allowedDir = Vector3.down;
		
		targetBlock02._drag = true;
		targetBlock02._allowedDir = Vector3.up;		

		_finger.gameObject.SetActive(true);
		// Offsets are applied here rather than at capture: start (+40, −40), end (+40, −20).
		fingerStartPos.x += 40;
		fingerStartPos.y -= 40;
		_finger.fingerStartPos = fingerStartPos;

		fingerEndPos.x += 40;
		fingerEndPos.y -= 20;
		_finger.fingerEndPos = fingerEndPos;
		
		_finger._move = true;
		_finger.LoopFinger();


		_bony.state.SetAnimation(0, "tutorial_05_1", false);
		_bony.state.AddAnimation(0, "tutorial_05_2", true, 0.0f);

		_rightMsg.transform.localPosition = new Vector3(-120, -390, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial05_02);
		_rightMsg.ShowMessage(false);
		
		// Waits for the (7,8) block, the one the finger starts from, to report SWITCH.
		while(ManagerBlock.GetBlockBack(7,8)._objBlock.State != BlockState.SWITCH)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();

		// Only the (7,7) block gets a new body depth (5); the (7,8) block only loses its allowed
		// direction.
		if(targetBlock01 != null)
		{
			targetBlock01._allowedDir = Vector3.zero;
			targetBlock01._spriteBody.depth = 5;
		}
		if(targetBlock02 != null)
		{
			targetBlock02._allowedDir = Vector3.zero;
		}
		_rightMsg.gameObject.SetActive(false);
		_finger.gameObject.SetActive(false);
		
		StartCoroutine(FadeIn(1.0f));
		
		_bony.state.SetAnimation(0, "tutorial_08", false);
		_bony.state.AddAnimation(0, "tutorial_01", true, 0.0f);
		
		Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

		while(ManagerBlock.instanse.CheckState()==false)
		{
			yield return null;
		}
		ManagerBlock.instanse.AllBlockDisableSwitch();

		yield return new WaitForSeconds(0.3f);
		// Support message is shown 1 s after the dark fade starts, at the same spot as the
		// second-step message.
		StartCoroutine(FadeOutDark());
		
		// PASSしてもらうので表示位置を変える 2015/04/16
		yield return new WaitForSeconds(1.0f);
		_rightMsg.transform.localPosition = new Vector3(-120, -390, 0);
		_rightMsg.gameObject.SetActive(true);
		_rightMsg._text.text = Global._instanse.GetString(EString.Tutorial_Spport);
		_rightMsg.ShowMessage(true);
		
		btnClick = false;
		while(btnClick == false)
		{
			yield return null;
		}
		_rightMsg.gameObject.SetActive(false);

		// The count is written before the refresh and again after the 0.5 s wait, so the value
		// holds through both.
		Global._leftCollectCount.Value = collectCount;
		//もう一回更新をかける
		ManagerBlock.instanse.Reflesh();
		ManagerGameUI.instanse.RefleshUI(true);

		yield return new WaitForSeconds(0.5f);
		Global._leftCollectCount.Value = collectCount;
		StartCoroutine(FadeInDark());

		startPos = _bony.transform.localPosition;
		targetPos = _bony.transform.localPosition;
		
		// Exit path is +1000 in x and −300 in y. timer advances at 1.0 × delta, so the move takes
		// about 1 s.
		targetPos.x += 1000;
		targetPos.y -= 300;
		timer = 0f;
		while(timer < 1f)
		{			
			timer += Global._deltaTime*1.0f;
			if(timer > 1f)
				timer = 1f;
			
			_bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
			yield return null;
		}

		yield return new WaitForSeconds(1f);


		// チュートリアルは終わり
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
		
		_endTutorial = true;
		// Same per-stage PlayerPrefs flag as the first tutorial.
		PlayerPrefs.SetInt("TutorialShow"+ManagerWorld._selectStage, 1);	

		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		Destroy(_bony.gameObject);
		Destroy (this.gameObject);


		// Destroy takes effect at the end of the frame, so these depth restores still run before
		// the coroutine ends.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		yield return null;
	}
}
