/*
 * Runs per-stage tutorial sequences as coroutines on the stage tutorial object. Each sequence
 * locks parts of the game UI and board, shows the _clipping overlay with a FadeOut, slides the
 * _bony character in along _curveMove, then shows a message with a pointing circle or a guide
 * image and waits for the player. Tutorial20 and Tutorial22 wait until FlyGameItem.instance
 * exists; the others wait for btnClick to turn true. Afterwards the character slides away during a
 * FadeIn, the UI and board flags are restored, the stage's "TutorialShow" PlayerPrefs flag is set,
 * and the tutorial objects are destroyed. All sequences share this class's fields and the
 * ManagerGameUI and ManagerBlock singletons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stage tutorial.
/// </summary>
public partial class StageTutorial : MonoBehaviour
{
	/// <summary>
	/// Tutorial 1.
	/// </summary>
	IEnumerator Tutorial20()
	{
		// Saves the seen flag under "TutorialShow" plus the stage value (stage 20 gives key
		// "TutorialShow20" = 1) before anything is shown, so the flag is already stored even if
		// the sequence never reaches its end.
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		// _endTutorial stays false until the exit move has finished, and btnClick is cleared so an
		// earlier click cannot count for this sequence.
		_endTutorial = false;
		btnClick = false;
		// Turns off the BoxCollider of item 0 so collider-based input cannot hit it while the
		// circle points at item 1; it is turned back on once an item is in flight.
		ManagerGameUI.instanse._listGameItem [0].GetComponent<BoxCollider> ().enabled = false;
		// The top UI root is hidden for the whole sequence and shown again at the end, together
		// with checkMatchBlock going back to true.
		ManagerGameUI.instanse._upUIroot.SetActive(false);

		ManagerBlock.instanse.checkMatchBlock = false;

		// The overlay is activated before the fade, and FadeOut runs as its own coroutine, so the
		// fade and the character's entrance play at the same time rather than one after the other.
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		// Plays "tutorial_08" once on track 0, then queues the looping "tutorial_01" to follow it,
		// so the character idles after its entrance.
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Entry target in the character's local space; startPos captures wherever CreateBony
		// placed it, so the move starts from that spot.
		Vector3 targetPos = new Vector3 (-236, -151, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		// Each frame the timer grows by Global._deltaTime × 1.3, so the move ends after about 1 /
		// 1.3 ≈ 0.77 of accumulated delta. _curveMove reshapes the linear timer into the easing,
		// and Vector3.Lerp clamps its factor to 0..1.
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				// Clamping makes the last frame evaluate the curve at exactly 1, landing on the
				// target, and the loop condition then ends the loop.
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// One-second pause in scaled time after arrival before the message appears.
		yield return new WaitForSeconds (1.0f);

		_bony.state.SetAnimation (0, "tutorial_07_1", false);
		_bony.state.AddAnimation (0, "tutorial_07_2", true, 0.0f);

		// The right-side message box is moved beside the character and filled from the localized
		// string table before ShowMessage runs.
		_rightMsg.gameObject.SetActive (true);
		_rightMsg.gameObject.transform.localPosition = new Vector3 (-130.0f, 8.0f, 0.0f);
		_rightMsg._text.text = Global._instanse.GetString (EString.eItemTutorial02_01);
		_rightMsg.ShowMessage (false);

		_circle.gameObject.SetActive (true);
		// The circle is placed at item 1's world position, nudged 0.01 left and 0.01 up.
		_circle.gameObject.transform.position = ManagerGameUI.instanse._listGameItem [1].transform.position+Vector3.left * 0.01f + Vector3.up*0.01f;
		// Setting transform.parent keeps the world position just set, so the circle stays over the
		// item while moving under _tTargetText's hierarchy.
		_circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
		// The layer is set on the circle and its children, and MarkParentAsChanged lets NGUI
		// widgets find their new panel after the reparenting.
		NGUITools.SetLayer(_circle.gameObject, LayerMask.NameToLayer("WORLD"));
		NGUITools.MarkParentAsChanged(_circle.gameObject);

		_circle.StartCircleAnimation ();

		// Polls once per frame until a FlyGameItem instance exists; there is no timeout, so the
		// sequence stays here until one appears.
		while (FlyGameItem.instance==null) 
		{
			yield return null;
		}
		// Item 0 can be clicked again; the message and circle are hidden because the guided step
		// is over.
		ManagerGameUI.instanse._listGameItem [0].GetComponent<BoxCollider> ().enabled = true;
		_rightMsg.gameObject.SetActive (false);
		_circle.gameObject.SetActive (false);

		// Same entrance animations are reused for the exit move.
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// FadeIn is started alongside the exit move, not awaited.
		StartCoroutine (FadeIn (1));

		// Exit target is 500 left and 30 down of the current spot; if _curveMove ends at 1, the
		// character sits at (-236, -151, 0) and leaves toward (-736, -181, 0).
		targetPos = _bony.transform.localPosition + Vector3.left * 500 + Vector3.down*30.0f;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// Set only after the exit move completes.
		_endTutorial = true;
		// Calls the block enable switch and re-enables match checking before the tutorial objects
		// are removed.
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		// Destroy is deferred to the end of the frame, so the coroutine still reaches its final
		// yield; coroutines started on this component, such as the fades, stop once this object is
		// destroyed.
		Destroy (_clipping.gameObject);
		Destroy (_bony.gameObject);
		Destroy (this.gameObject);

		yield return null;
	}

	/// <summary>
	/// Tutorial 2.
	/// </summary>
	IEnumerator Tutorial22()
	{
		// Follows the same path as Tutorial20, but the seen flag is again written first, and both
		// items 0 and 1 are locked while the circle points at item 2.
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		btnClick = false;
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		// Both colliders are disabled before the overlay appears and re-enabled together once an
		// item is flying.
		ManagerGameUI.instanse._listGameItem [0].GetComponent<BoxCollider> ().enabled = false;
		ManagerGameUI.instanse._listGameItem [1].GetComponent<BoxCollider> ().enabled = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Same entry target as Tutorial20, so the character and the right message box end in the
		// same layout.
		Vector3 targetPos = new Vector3 (-236, -151, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (1.0f);

		_bony.state.SetAnimation (0, "tutorial_07_1", false);
		_bony.state.AddAnimation (0, "tutorial_07_2", true, 0.0f);

		_rightMsg.gameObject.SetActive (true);
		_rightMsg.gameObject.transform.localPosition = new Vector3 (-130.0f, 8.0f, 0.0f);
		// Uses the eItemTutorial04_01 text instead of the eItemTutorial02_01 text.
		_rightMsg._text.text = Global._instanse.GetString (EString.eItemTutorial04_01);
		_rightMsg.ShowMessage (false);

		_circle.gameObject.SetActive (true);
		// Targets item 2 with the same small left and up offset used in Tutorial20.
		_circle.gameObject.transform.position = ManagerGameUI.instanse._listGameItem [2].transform.position+Vector3.left * 0.01f + Vector3.up*0.01f;
		_circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
		NGUITools.SetLayer(_circle.gameObject, LayerMask.NameToLayer("WORLD"));
		NGUITools.MarkParentAsChanged(_circle.gameObject);

		_circle.StartCircleAnimation ();

		// Same unbounded per-frame wait for a flying item as in Tutorial20.
		while (FlyGameItem.instance==null) 
		{
			yield return null;
		}
		ManagerGameUI.instanse._listGameItem [0].GetComponent<BoxCollider> ().enabled = true;
		ManagerGameUI.instanse._listGameItem [1].GetComponent<BoxCollider> ().enabled = true;
		_rightMsg.gameObject.SetActive (false);
		_circle.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// Exit target 500 left and 30 down, as in Tutorial20.
		targetPos = _bony.transform.localPosition + Vector3.left * 500 + Vector3.down*30.0f;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// Restores block switching, the top UI and match checking, then destroys the overlay,
		// character and this object.
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;

		Destroy (_clipping.gameObject);
		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}

	/// <summary>
	/// Tutorial 3.
	/// </summary>
	IEnumerator Tutorial86()
	{
		// Lowers four NGUI widget depths by fixed amounts (14, 11, 15, 13); the same amounts are
		// added back at the end. A widget at depth 20 drops to 6 for the tutorial and returns to
		// 20, so every change here needs its matching change there.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		// Both the bottom and top UI roots are hidden, and all blocks are switched off until the
		// end of the sequence.
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch ();
		// btnClick is cleared before waiting on it later, so only a click made during this
		// sequence advances it.
		btnClick = false;
		_endTutorial = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);


		// Entry target for this guide-image layout is on the other side of the screen from the
		// item tutorials.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// Half-second pause after arrival before the guide image opens.
		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0.0f, 148.0f, 0.0f);
		// The guide image is loaded by path from Resources; the "as" cast yields null if the asset
		// is not a Texture.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut81") as Texture;
		// MakePixelPerfect sizes the widget to the texture first, and the scale is applied after
		// it, so a 400-pixel-wide image shows at 560 at scale 1.4.
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		// Depth 60 draws the guide image above widgets of lower depth in the same panel.
		_info.depth = 60;

		// Plays "tutorial_02_1" once, then loops "tutorial_02_2" while the message is shown.
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0.0f);

		// The left message box is placed next to the character at (114, -207) and filled from the
		// localized string.
		_leftMsg.gameObject.SetActive (true);
		_leftMsg.gameObject.transform.localPosition = new Vector3 (114.0f, -207.0f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial81_01);
		_leftMsg.ShowMessage (true);

		// Waits one frame at a time for btnClick to turn true; with no timeout, the sequence stays
		// here until it does.
		while(!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// Reuses the entry start point as the exit target, so the character returns to where
		// CreateBony placed it.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// Here the seen flag is written only after the player has clicked through and the exit
		// move has run.
		_endTutorial = true;
		// 파일에 저장
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		// Adds back exactly what was subtracted at the start, restoring the four widget depths.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		// Plays the game start sound with system priority as the board becomes playable again.
		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		// No overlay destroy happens here; only the character and this object are removed.
		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}

	/// <summary>
	/// Tutorial 4.
	/// </summary>
	IEnumerator Tutorial116()
	{
		// Same sequence as Tutorial86 with its own guide image and string; the depth offsets must
		// stay paired with the additions at the end.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch ();
		_endTutorial = false;
		btnClick = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Same entry target and timing as Tutorial86.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0.0f, 148.0f, 0.0f);
		// Loads the guide image for this stage's tutorial from Resources.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut116") as Texture;
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;

		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0.0f);

		_leftMsg.gameObject.SetActive (true);
		_leftMsg.gameObject.transform.localPosition = new Vector3 (114.0f, -207.0f, 0.0f);
		// Shows the StageTutorial116_01 string in the left message box.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial116_01);
		_leftMsg.ShowMessage (true);

		// Advances only after btnClick becomes true.
		while(!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// The exit move goes back to the saved start position.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		_endTutorial = true;
		// 파일에 저장
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		// Restores the four depths lowered at the start.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		// Coroutines started on this component end when its object is destroyed.
		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}

	/// <summary>
	/// Tutorial 5.
	/// </summary>
	IEnumerator Tutorial146()
	{
		// Same sequence as Tutorial86 with the "Chapter/Guide_tut146" image and the
		// StageTutorial146_01 text.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch ();
		_endTutorial = false;
		btnClick = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Same entry point and easing as the other guide-image tutorials.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0.0f, 148.0f, 0.0f);
		// Guide image path for this sequence.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut146") as Texture;
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;

		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0.0f);

		_leftMsg.gameObject.SetActive (true);
		_leftMsg.gameObject.transform.localPosition = new Vector3 (114.0f, -207.0f, 0.0f);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial146_01);
		_leftMsg.ShowMessage (true);

		// Same unbounded wait for btnClick.
		while(!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// Returns the character to its spawn position.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		_endTutorial = true;
		// 파일에 저장
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		// Depth restore; it must match the subtraction at the top of this method.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}


	/// <summary>
	/// Guide-image tutorial with the same flow as Tutorial86, using "Chapter/Guide_tut191" and the
	/// StageTutorial_PlantPot text.
	/// </summary>
	IEnumerator Tutorial191()
	{
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch ();
		_endTutorial = false;
		btnClick = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Same entry target as the other guide-image tutorials.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0.0f, 148.0f, 0.0f);
		// Guide image path for this sequence.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut191") as Texture;
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;

		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0.0f);

		_leftMsg.gameObject.SetActive (true);
		_leftMsg.gameObject.transform.localPosition = new Vector3 (114.0f, -207.0f, 0.0f);
		// Message text for this sequence.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_PlantPot);
		_leftMsg.ShowMessage (true);

		// Same unbounded wait for btnClick.
		while(!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// Exit back to the spawn position.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		_endTutorial = true;
		// 파일에 저장
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		// Depth restore matching the start of this method.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}

	/// <summary>
	/// Tutorial 006.
	/// </summary>
	IEnumerator Tutorial206()
	{
		// Guide-image tutorial with the same flow as Tutorial86, using "Chapter/Guide_tut206" and
		// the StageTutorial_AnimalCrack text.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch ();
		btnClick = false;
		_endTutorial = false;
		_clipping.gameObject.SetActive (true);
		StartCoroutine (FadeOut (1));

		// 본이미지 생성
		CreateBony ();

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		// Same entry target and easing as the other guide-image tutorials.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		float timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0.0f, 148.0f, 0.0f);
		// Guide image path for this sequence.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut206") as Texture;
		_info.MakePixelPerfect();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;

		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0.0f);

		_leftMsg.gameObject.SetActive (true);
		_leftMsg.gameObject.transform.localPosition = new Vector3 (114.0f, -207.0f, 0.0f);
		// Message text for this sequence.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_AnimalCrack);
		_leftMsg.ShowMessage (true);

		// Same unbounded wait for btnClick.
		while(!btnClick)
		{
			yield return null;
		}

		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);

		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);

		StartCoroutine (FadeIn (1));

		// Exit back to the spawn position.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while(timer<1)
		{
			timer = timer + Global._deltaTime*1.3f;
			if (timer > 1) 
			{
				timer = 1;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		_endTutorial = true;
		// 파일에 저장
		PlayerPrefs.SetInt ("TutorialShow"+ManagerWorld._selectStage, 1);
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		ManagerBlock.instanse.AllBlockEanbleSwitch ();
		ManagerGameUI.instanse._downUIroot.SetActive(true);
		// Depth restore matching the start of this method.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;

		Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

		// The character and this tutorial object are removed; Destroy takes effect at the end of
		// the frame.
		Destroy (_bony.gameObject);
		Destroy (this.gameObject);
		yield return null;
	}
}
