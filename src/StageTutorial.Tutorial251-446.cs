/*
 * Stage-specific tutorial coroutines that pause play, show a guide image and a speech bubble, and
 * then hand control back to the player. Each one follows the same script. It pushes four front UI
 * panels back in depth, hides the top and bottom UI, and stops block matching and block input. It
 * then starts a fade, spawns the Bony character and slides it on screen, and after half a second
 * shows the guide texture and a message. Each then polls btnClick every frame until it turns true
 * (Tutorial401 waits twice, for two messages), slides Bony back, flags the stage as shown in
 * PlayerPrefs, undoes every earlier change in reverse, and destroys Bony and this object. The
 * methods differ only in the guide texture path, the message string and the number of messages,
 * and they share the _bony, _info, _leftMsg, btnClick and _endTutorial state, which is why each
 * resets btnClick and _endTutorial as it starts.
 */
using UnityEngine;
using System.Collections;
using Spine;

public partial class StageTutorial : MonoBehaviour {

	/// <summary>
	/// Guide for the stage whose message is EString.StageTutorial_Slime, using the texture
	/// Chapter/Guide_tut251; the whole flow runs as one coroutine and ends by destroying its own
	/// GameObject.
	/// </summary>
	IEnumerator Tutorial251()
	{
		#region depth

		// Each offset here is undone by the matching += block near the end (14, 11, 15, 13). The
		// two sets must stay equal, or these panels drift further back every time a tutorial
		// plays. The restore also runs only if this coroutine reaches its end.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		// Both UI roots stay hidden for the whole tutorial; the top root is shown again before the
		// bottom one at the end.
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		// Matching checks and block input are both switched off so the board cannot change under
		// the guide; the closing steps switch them back on in the same pairing.
		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		// _endTutorial false marks the tutorial as running, and clearing btnClick keeps a click
		// left over from earlier from passing the wait below at once.
		_endTutorial = false;
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		// FadeOut is started, not awaited, so the fade runs at the same time as Bony's slide in.
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		// tutorial_08 plays once on track 0, and looping tutorial_01 is queued to follow it when
		// it finishes.
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
	

		// targetPos is Bony's on-screen resting point; startPos holds where CreateBony placed it,
		// so the exit slide can return it there.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;

		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			// With the 1.3 factor the slide takes about 1/1.3 ≈ 0.77 of the units
			// Global._deltaTime counts in. If that is seconds at 0.016 per frame, timer gains
			// 0.0208 per frame and passes 1 on frame 49.
			timer += Global._deltaTime * 1.3f;
			// The clamp makes the last frame evaluate the curve at exactly 1, so Bony finishes
			// where the curve ends at t = 1 instead of at an overshot point.
			if (timer > 1f) {
				timer = 1f;
			}
			// _curveMove shapes the easing. Vector3.Lerp clamps its t to 0..1, so any curve value
			// outside that range holds Bony at the start or the end point.
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		// A half-second pause after Bony arrives, before the guide and bubble appear.
		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// The `as` cast leaves mainTexture null if no Texture exists at this Resources path.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut251") as Texture;
		_info.MakePixelPerfect ();
		// The 1.4 scale is set after MakePixelPerfect, so the enlargement is applied on top of the
		// texture's native size.
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		// Depth 60 draws the guide image above the front panels whose depths were lowered at the
		// start.
		_info.depth = 60;
		// Bony switches to its talking pose: tutorial_02_1 once, then tutorial_02_2 looping.
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);

		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		// The bubble text comes from the string table; only this key and the texture path above
		// set this method apart from Tutorial281.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_Slime);
		_leftMsg.ShowMessage (true);


		// Polled once per frame. No code in this file sets btnClick true, so if nothing else does,
		// the tutorial waits forever with the board and both UI roots disabled.
		while (!btnClick) {
			yield return null;
		}
		// The guide and bubble are hidden before Bony leaves, and FadeIn below starts without
		// being awaited, as FadeOut was.
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		// The two positions are swapped, so the same loop now eases Bony from where it stands back
		// to its spawn point.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}


		// The tutorial is marked finished before the board and UI are restored.
		_endTutorial = true;
		// The key joins "TutorialShow" and the selected stage number; with _selectStage at 251 it
		// writes TutorialShow251 = 1.
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추

		// The steps from here mirror the setup in reverse: UI roots, matching, block input, then
		// panel depths.
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth

		// These additions must match the subtractions made at the start.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		// The game-start sound plays at eSystem priority as control returns to the player.
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		// Destroy takes effect at the end of the frame. Destroying this GameObject also stops this
		// coroutine, so the final yield is the last step it takes.
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Same flow as Tutorial251, with the texture Chapter/Guide_tut281 and the message
	/// EString.StageTutorial_Honey.
	/// </summary>
	IEnumerator Tutorial281()
	{
		#region depth
		// These offsets must match the += block at the end of this method.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		// Cleared so that only a click made during this tutorial ends the wait below.
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);


		// Same resting point as the other tutorials, so Bony stands in the same place beside the
		// bubble.
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;

		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// This path selects the guide image for this tutorial; a missing asset leaves the image
		// blank.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut281") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		// This string key is the only text difference from Tutorial251.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_Honey);
		_leftMsg.ShowMessage (true);
		
		
		// The exit sequence waits here until btnClick becomes true.
		while (!btnClick) {
			yield return null;
		}
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		// Swap the endpoints so the loop returns Bony to its spawn point.
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}


		_endTutorial = true;
		// Written before cleanup so the stage's tutorial is recorded as shown.
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추

		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		// These restore the depths lowered at the start of this method.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		// Bony is destroyed first, then this object, whose destruction ends the coroutine.
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Same flow with the texture Chapter/Guide_tut314 and the message EString.StageTutorial_314.
	/// </summary>
	IEnumerator Tutorial314()
	{
		#region depth
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		// Reset so that a leftover true value does not skip the wait for this tutorial's message.
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);


		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;

		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// The path and the message key below are the only parts unique to this method.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut314") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_314);
		_leftMsg.ShowMessage (true);
		
		
		// Waits with no timeout; input stays disabled until the flag flips.
		while (!btnClick) {
			yield return null;
		}
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		targetPos = startPos;
		// Bony starts the exit slide from its current position, which the entry loop left at the
		// curve's end point.
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}


		_endTutorial = true;
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추

		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Same flow with the texture Chapter/Guide_tut331 and the message EString.StageTutorial_331.
	/// </summary>
	IEnumerator Tutorial331()
	{
		#region depth
		// Offsets paired with the restore block at the end of this method.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);


		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;

		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// Guide texture for this tutorial; the remaining setup matches the other single-message
		// tutorials.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut331") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_331);
		_leftMsg.ShowMessage (true);
		
		
		// Wait point; the exit sequence below runs only after btnClick is true.
		while (!btnClick) {
			yield return null;
		}
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}


		_endTutorial = true;
		// Marks this stage's tutorial as shown, keyed by the selected stage.
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추

		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;

		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Same flow with the texture Chapter/Guide_tut371 and the message EString.StageTutorial_371.
	/// </summary>
	IEnumerator Tutorial371()
	{
		#region depth
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		// Reset so that a click from an earlier step does not pass the wait below.
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		
		
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		
		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// Guide texture for this tutorial; null if the asset is absent.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut371") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_371);
		_leftMsg.ShowMessage (true);
		
		
		// Single wait for the one message this tutorial shows.
		while (!btnClick) {
			yield return null;
		}
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		targetPos = startPos;
		// Reverse the slide: from Bony's current position back to the spawn point.
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		
		_endTutorial = true;
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추
		
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		// Undo the depth offsets applied at entry, in the same amounts.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Two-message variant with the texture Chapter/Guide_tut401. The guide image stays up across
	/// both bubbles, and btnClick is cleared after each wait so each message needs its own click.
	/// </summary>
	IEnumerator Tutorial401()
	{
		#region depth
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		
		
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		
		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut401") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		// First of two messages shown while the same guide image stays visible.
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_401_1);
		_leftMsg.ShowMessage (true);
		
		
		while (!btnClick) {
			yield return null;
		}
		// Clearing btnClick here is required; without it the second wait would pass at once and
		// the second message would flash and vanish.
		btnClick = false;
		// Only the bubble is hidden between messages; _info stays visible.
		_leftMsg.gameObject.SetActive (false);

		// Half-second gap before the second bubble so the two messages read as separate.
		yield return new WaitForSeconds (0.5f);


		// The bubble is reused at the same position with new text, and ShowMessage runs again for
		// it.
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_401_2);
		_leftMsg.ShowMessage (true);
		
		
		// The second wait needs a click made after the clear above.
		while (!btnClick) {
			yield return null;
		}
		// Cleared again so the flag is false when this object is destroyed.
		btnClick = false;
		
		
		
		
		// From here on the exit matches the single-message tutorials.
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		targetPos = startPos;
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		
		_endTutorial = true;
		// Recorded once, after both messages, so dismissing only the first does not mark the stage
		// as shown.
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추
		
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}
	/// <summary>
	/// Same flow with the texture Chapter/Guide_tut446 and the message EString.StageTutorial_446.
	/// </summary>
	IEnumerator Tutorial446()
	{
		#region depth
		// Paired with the += block at the end of this method.
		ManagerGameUI.instanse._fronL01.depth -= 14;
		ManagerGameUI.instanse._fronR01.depth -= 11;
		ManagerGameUI.instanse._fronL03.depth -= 15;
		ManagerGameUI.instanse._fronR03.depth -= 13;
		#endregion
		ManagerGameUI.instanse._downUIroot.SetActive(false);
		ManagerGameUI.instanse._upUIroot.SetActive(false);


		ManagerBlock.instanse.checkMatchBlock = false;
		ManagerBlock.instanse.AllBlockDisableSwitch();

		_endTutorial = false;
		btnClick = false;

		_clipping.gameObject.SetActive(true);
		StartCoroutine(FadeOut (1.0f));
		CreateBony ();
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		
		
		Vector3 targetPos = new Vector3 (256, -282, 0);
		Vector3 startPos = _bony.transform.localPosition;
		
		float timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		yield return new WaitForSeconds (0.5f);
		_info.gameObject.SetActive (true);
		_info.gameObject.transform.localPosition = new Vector3 (0, 148, 0);
		// Guide texture for this tutorial, loaded from Resources.
		_info.mainTexture = Resources.Load ("Chapter/Guide_tut446") as Texture;
		_info.MakePixelPerfect ();
		_info.cachedTransform.localScale = Vector3.one * 1.4f;
		_info.depth = 60;
		_bony.state.SetAnimation (0, "tutorial_02_1", false);
		_bony.state.AddAnimation (0, "tutorial_02_2", true, 0f);
		
		_leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3 (114, -207, 0);
		_leftMsg._text.text = Global._instanse.GetString (EString.StageTutorial_446);
		_leftMsg.ShowMessage (true);
		
		// Single wait; the exit begins once btnClick is true.
		while (!btnClick) {
			yield return null;
		}
		_info.gameObject.SetActive (false);
		_leftMsg.gameObject.SetActive (false);
		_bony.state.SetAnimation (0, "tutorial_08", false);
		_bony.state.AddAnimation (0, "tutorial_01", true, 0.0f);
		StartCoroutine(FadeIn (1f));
		targetPos = startPos;
		// Exit slide starts from Bony's current position and returns it to its spawn point.
		startPos = _bony.transform.localPosition;
		timer = 0f;
		Global.AudioPlay (Global._instanse._audioTutorial [0], AudioPriority.eOther);
		while (timer<1f) {
			timer += Global._deltaTime * 1.3f;
			if (timer > 1f) {
				timer = 1f;
			}
			_bony.transform.localPosition = Vector3.Lerp (startPos, targetPos, _curveMove.Evaluate (timer));
			yield return null;
		}
		
		
		_endTutorial = true;
		// Flags this stage's tutorial as shown.
		PlayerPrefs.SetInt ("TutorialShow" + ManagerWorld._selectStage, 1);	//2016.7.27 도움말 다시 보지 않도록 하는 옵션 추
		
		ManagerGameUI.instanse._upUIroot.SetActive(true);
		ManagerBlock.instanse.checkMatchBlock = true;
		
		ManagerBlock.instanse.AllBlockEanbleSwitch();
		ManagerGameUI.instanse._downUIroot.SetActive (true);

		#region depth
		// Restore the four panel depths to their values from before the tutorial.
		ManagerGameUI.instanse._fronL01.depth += 14;
		ManagerGameUI.instanse._fronR01.depth += 11;
		ManagerGameUI.instanse._fronL03.depth += 15;
		ManagerGameUI.instanse._fronR03.depth += 13;
		#endregion
		Global.AudioPlay (Global._instanse._audioGameStart, AudioPriority.eSystem);
		// Removing Bony and then this object ends the tutorial and this coroutine.
		Destroy (_bony.gameObject);
		Destroy (gameObject);
		yield return null;
	}

	
}
