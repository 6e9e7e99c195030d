/*
 * Runs five scripted tutorial sequences as coroutines on the partial StageTutorial MonoBehaviour;
 * none of them is called within this file. Most follow one pattern: lock the game by lowering four
 * front widget depths, hiding UI roots and turning off match checking and block switching; spawn
 * Bony with CreateBody-style setup via CreateBony and glide it in along _curveMove; show a message
 * and wait for btnClick or for a board or item action; glide Bony out; restore the UI; mark the
 * stage's tutorial as shown in PlayerPrefs; destroy Bony and this object. The fields btnClick,
 * _endTutorial, _bony, _finger and the message and circle widgets are shared with code outside
 * these methods. Every depth subtracted at entry must be added back by the same amount at exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class StageTutorial : MonoBehaviour
{
    /// <summary>
    /// Teaches one upward drag. The block at cell (2,10) is set up to move up toward (2,9), and a
    /// looping finger shows the motion. The sequence waits until that block reaches SWITCH and the
    /// board settles. It then shows a support message and waits for a click, then restores the
    /// collect count, UI and board and tears itself down.
    /// </summary>
    IEnumerator Tutorial10()
    {
        // Saved at entry and written back after the board settles, so any change to
        // Global._leftCollectCount during the scripted swap is undone before normal play resumes.
        int collectCount = Global._leftCollectCount.Value;
        // Each front widget is lowered by a fixed amount here and raised by the same amount at the
        // end. The four pairs (14, 11, 15, 13) must stay equal or the widgets drift in depth each
        // time a tutorial runs. If this coroutine is stopped early, they stay lowered.
        ManagerGameUI.instanse._fronL01.depth -= 14;
        ManagerGameUI.instanse._fronR01.depth -= 11;
        ManagerGameUI.instanse._fronL03.depth -= 15;
        ManagerGameUI.instanse._fronR03.depth -= 13;
        ManagerGameUI.instanse._downUIroot.SetActive(false);
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        // Match checking and block switching stay off for the whole sequence. The only blocks set
        // up to move are those later given _drag and an _allowedDir.
        ManagerBlock.instanse.checkMatchBlock = false;
        ManagerBlock.instanse.AllBlockDisableSwitch();
        // False while the sequence runs and set to true only after Bony's exit move; code outside
        // these methods can read it.
        _endTutorial = false;
        Block targetBlock01 = null;
        Block targetBlock02 = null;

        _clipping.gameObject.SetActive(true);
        StartCoroutine(FadeOut(1f));
        StartCoroutine(FadeOut(1f));
        // CreateBony assigns _bony, which the animation, movement and final Destroy calls all use,
        // so it must run before any _bony access.
        CreateBony();
        // SetAnimation plays a one-shot clip on track 0, and AddAnimation queues the looping idle
        // clip after it with no delay. This pair recurs whenever Bony starts moving.
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);

        Vector3 targetPos = new Vector3(256f, -155f, 0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        // Glide in: timer grows by 1.3 times Global._deltaTime per frame and is clamped at 1, so
        // the move ends once the summed delta reaches about 0.77 (1 / 1.3). For example, with a
        // delta of 0.02 each step adds 0.026, which takes 39 frames. The clamp makes the last
        // frame evaluate _curveMove exactly at 1 before the loop exits.
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        // Both cells are read through GetBlockBack(x, y)._objBlock. Depth 60 is the value used for
        // every highlighted block sprite in this file.
        Block block = ManagerBlock.GetBlockBack(2, 9)._objBlock;
        block._spriteBody.depth = 60;
        targetBlock01 = block;
        block = ManagerBlock.GetBlockBack(2, 10)._objBlock;
        block._spriteBody.depth = 60;
        // Only the lower block gets _drag, and its _allowedDir is Vector3.up, setting up the move
        // from (2,10) toward (2,9).
        block._drag = true;
        block._allowedDir = Vector3.up;
        targetBlock02 = block;
        // The finger path starts at the (2,10) block shifted 50 right and 20 down, and ends at the
        // (2,9) block shifted 50 right. LoopFinger is called only after the start, end and _move
        // fields are filled in.
        Vector3 fingerStartPos = ManagerBlock.GetBlockBack(2, 10)._objBlock.transform.localPosition;
        fingerStartPos.x += 50f;
        fingerStartPos.y -= 20f;
        Vector3 fingerEndPos = ManagerBlock.GetBlockBack(2, 9)._objBlock.transform.localPosition;
        fingerEndPos.x += 50f;
        _finger.gameObject.SetActive(true);
        _finger.transform.localPosition = fingerStartPos;
        _finger.fingerStartPos = fingerStartPos;
        _finger.fingerEndPos = fingerEndPos;
        _finger._move = true;
        _finger.LoopFinger();
        // Bony switches to the tutorial_04 pair while the drag is expected, and back to
        // tutorial_08/tutorial_01 once it is done.
        _bony.state.SetAnimation(0, "tutorial_04_1", false);
        _bony.state.AddAnimation(0, "tutorial_04_2", true, 0f);
        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119, -90, 0);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial12_01);
        // In this file, ShowMessage(true) always accompanies a wait on btnClick, and
        // ShowMessage(false) a wait on a board or item action.
        _leftMsg.ShowMessage(false);
        // Polls the (2,10) block object captured above. There is no timeout, so the sequence stays
        // here until that object's State becomes SWITCH.
        while (block.State != BlockState.SWITCH)
        {
            yield return null;
        }
        // Switching is disabled again right after the move so no further swap starts while the
        // board resolves.
        ManagerBlock.instanse.AllBlockDisableSwitch();
        StartCoroutine(FadeIn(1f));
        _finger.gameObject.SetActive(false);
        _info.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        yield return new WaitForSeconds(0.5f);
        // After a 0.5 second pause, CheckState is polled each frame; the support message appears
        // only once it returns true.
        while (!ManagerBlock.instanse.CheckState())
        {
            yield return null;
        }
        // FadeOutDark here is paired with FadeInDark after the click. Both run as separate
        // coroutines and are not awaited, so the message appears after the fixed 1 second wait.
        StartCoroutine(FadeOutDark());
        yield return new WaitForSeconds(1f);
        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119, -90f, 0f);
        _leftMsg._text.text = Global._instanse.GetString(EString.Tutorial_Spport);
        _leftMsg.ShowMessage(true);
        // Written back before Reflesh and RefleshUI(true) run.
        Global._leftCollectCount.Value = collectCount;
        ManagerBlock.instanse.Reflesh();
        ManagerGameUI.instanse.RefleshUI(true);
        ManagerBlock.instanse.AllBlockDisableSwitch();
        // Cleared before the wait so a click recorded earlier cannot skip the message. It is set
        // by code outside this method.
        btnClick = false;
        while (!btnClick)
            yield return null;
        _leftMsg.gameObject.SetActive(false);
        StartCoroutine(FadeInDark());
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        StartCoroutine(FadeIn(1f));
        // Exit move: the target is the current position plus 400 on x, using the same clamped
        // timer loop as the entry.
        targetPos = _bony.transform.localPosition;
        targetPos.x += 400f;
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
        _endTutorial = true;
        // The key joins "TutorialShow" with ManagerWorld._selectStage, so the shown flag with
        // value 1 is stored per stage.
        PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
        ManagerGameUI.instanse._downUIroot.SetActive(true);
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerBlock.instanse.checkMatchBlock = true;
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        ManagerGameUI.instanse._fronL01.depth += 14;
        ManagerGameUI.instanse._fronR01.depth += 11;
        ManagerGameUI.instanse._fronL03.depth += 15;
        ManagerGameUI.instanse._fronR03.depth += 13;
        // Destroying this GameObject also stops every coroutine running on this MonoBehaviour,
        // this one included, so nothing after this point can rely on further frames.
        Destroy(_bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Two-part lesson. First, a circle marks _tTargetText and the sequence waits for a click.
    /// Next, Bony moves, the lock exits and the block at (2,6) are highlighted, and a second click
    /// is awaited. Finally, a horizontal swap between (2,7) and (3,7) is required before the game
    /// is restored.
    /// </summary>
    IEnumerator Tutorial17()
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
        Block targetBlock01 = null;
        Block targetBlock02 = null;
        List<Block> listBlock = new List<Block>();
        // Cleared here and again after each click wait, since this sequence waits on btnClick
        // twice.
        btnClick = false;
        _clipping.gameObject.SetActive(true);
        StartCoroutine(FadeOut(1f));

        CreateBony();
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);

        Vector3 targetPos = new Vector3(-222f, -129f, 0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _clipping.depth = 20;
        _rightMsg.gameObject.SetActive(true);
        _rightMsg.transform.localPosition = new Vector3(-116f, -30f, 0);
        _rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial19_01);
        _rightMsg.ShowMessage(true);
        _bony.state.SetAnimation(0, "tutorial_05_1", false);
        _bony.state.AddAnimation(0, "tutorial_05_2", true, 0f);
        _circle.gameObject.SetActive(true);
        // The circle is placed 0.08 world units below the target text and then reparented under
        // it. Assigning transform.parent keeps the world position, so the offset survives. The
        // layer is set to WORLD, and MarkParentAsChanged lets NGUI pick up the new parent.
        _circle.transform.position = ManagerGameUI.instanse._tTargetText.transform.position + Vector3.down * 0.08f;
        _circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
        NGUITools.SetLayer(_circle.gameObject, LayerMask.NameToLayer("WORLD"));
        NGUITools.MarkParentAsChanged(_circle.gameObject);
        _circle.StartCircleAnimation();
        while (!btnClick)
            yield return null;
        btnClick = false;
        _circle.gameObject.SetActive(false);
        _rightMsg.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        targetPos = new Vector3(252f, 41f, 0f);
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _bony.state.SetAnimation(0, "tutorial_04_1", false);
        _bony.state.AddAnimation(0, "tutorial_04_2", true, 0f);
        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119, 149, 0);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial19_02);
        _leftMsg.ShowMessage(true);

        // Every LockExit sprite goes to depth 62, two above the highlighted blocks at 60, so the
        // exits draw over them where they overlap.
        foreach (LockExit ex in ManagerBlock.instanse._listLockExit)
        {
            ex._sprite.depth = 62;
        }
        Block bl = ManagerBlock.GetBlockBack(2, 6)._objBlock;
        bl._spriteBody.depth = 60;
        _circle02.gameObject.SetActive(true);
        _circle02.transform.localPosition = bl.transform.localPosition;
        _circle02.StartCircleAnimation();
        while (!btnClick)
            yield return null;
        // After the second click, Bony goes straight to the looping idle clip with no one-shot
        // intro clip.
        _bony.state.SetAnimation(0, "tutorial_01", true);
        btnClick = false;
        _circle02.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119, 149, 0);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial19_03);
        _leftMsg.ShowMessage(false);

        // Swap pair: (2,7) may move right and (3,7) left, and both are draggable, so the same swap
        // is set up from either side. Cells (2,8) and (2,9) only get their sprites raised to 60.
        Block back = ManagerBlock.GetBlockBack(2, 7)._objBlock;
        back._spriteBody.depth = 60;
        targetBlock01 = back;
        Block temp = ManagerBlock.GetBlockBack(3, 7)._objBlock;
        targetBlock02 = temp;
        targetBlock01._allowedDir = Vector3.right;
        targetBlock02._allowedDir = Vector3.left;
        targetBlock01._drag = true;
        targetBlock02._drag = true;
        temp._spriteBody.depth = 60;
        temp._drag = true;
        ManagerBlock.GetBlockBack(2, 8)._objBlock._spriteBody.depth = 60;
        ManagerBlock.GetBlockBack(2, 9)._objBlock._spriteBody.depth = 60;
        // The finger runs from the (2,7) block shifted 40 right and 40 down to the (3,7) block
        // shifted 20 right and 40 down.
        Vector3 fingerStartPos = ManagerBlock.GetBlockBack(2, 7)._objBlock.transform.localPosition;
        fingerStartPos.x += 40f;
        fingerStartPos.y -= 40f;
        Vector3 fingerEndPos = ManagerBlock.GetBlockBack(3, 7)._objBlock.transform.localPosition;
        fingerEndPos.x += 20f;
        fingerEndPos.y -= 40f;
        _finger.gameObject.SetActive(true);
        _finger.transform.localPosition = fingerStartPos;
        _finger.fingerStartPos = fingerStartPos;
        _finger.fingerEndPos = fingerEndPos;
        _finger._move = true;
        _finger.LoopFinger();
        _bony.state.SetAnimation(0, "tutorial_04_1", false);
        _bony.state.AddAnimation(0, "tutorial_04_2", true, 0f);
        // Cell (3,7) is looked up again each frame instead of using temp, so the loop checks
        // whichever block object sits in that cell at the time.
        while (ManagerBlock.GetBlockBack(3, 7)._objBlock.State != BlockState.SWITCH)
            yield return null;
        ManagerBlock.instanse.AllBlockDisableSwitch();
        // Once the swap is seen, both blocks have their scripted directions cleared to
        // Vector3.zero.
        if (targetBlock01 != null)
            targetBlock01._allowedDir = Vector3.zero;
        if(targetBlock02 != null)
            targetBlock02._allowedDir = Vector3.zero;
        StartCoroutine(FadeIn(1f));
        _finger.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        // Same +400 x exit as Tutorial10, followed by a 0.5 second pause before the game-start
        // sound.
        targetPos = _bony.transform.localPosition;
        targetPos.x += 400f;
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
        _endTutorial = true;
        PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
        if (temp != null)
            temp._spriteBody.depth = 3;
        ManagerGameUI.instanse._fronL01.depth += 14;
        ManagerGameUI.instanse._fronR01.depth += 11;
        ManagerGameUI.instanse._fronL03.depth += 15;
        ManagerGameUI.instanse._fronR03.depth += 13;
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerBlock.instanse.checkMatchBlock = true;
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        ManagerGameUI.instanse._downUIroot.SetActive(true);
        Destroy(_bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Info-card lesson. Shows the Guide_tut19 texture at scale 1.4 with message StageTutorial15_01
    /// and waits for one click. It then sends Bony back to its spawn position and restores the
    /// game. Unlike Tutorial10, it sets no block up to move.
    /// </summary>
    IEnumerator Tutorial14()
    {
        ManagerGameUI.instanse._fronL01.depth -= 14;
        ManagerGameUI.instanse._fronR01.depth -= 11;
        ManagerGameUI.instanse._fronL03.depth -= 15;
        ManagerGameUI.instanse._fronR03.depth -= 13;
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        ManagerBlock.instanse.checkMatchBlock = false;
        ManagerBlock.instanse.AllBlockDisableSwitch();
        ManagerGameUI.instanse._downUIroot.SetActive(false);
        btnClick = false;
        _endTutorial = false;
        _clipping.gameObject.SetActive(true);
        StartCoroutine(FadeOut(1f));

        CreateBony();
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);

        Vector3 targetPos = new Vector3(256f, -282f, 0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _info.gameObject.SetActive(true);
        _info.gameObject.transform.localPosition = new Vector3(0f, 148f, 0f);
        // Resources.Load combined with as Texture yields null if the asset is missing or is not a
        // Texture, and that null is then assigned to mainTexture.
        _info.mainTexture = Resources.Load("Chapter/Guide_tut19") as Texture;
        _info.depth = 60;
        // Scale 1.4 is applied after MakePixelPerfect sizes the widget from its texture, so the
        // enlargement sits on top of the texture's own size.
        _info.MakePixelPerfect();
        _info.cachedTransform.localScale = Vector3.one * 1.4f;
        _bony.state.SetAnimation(0, "tutorial_02_1", false);
        _bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
        _leftMsg.gameObject.SetActive(true);
		_leftMsg.transform.localPosition = new Vector3(114, -207, 0);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial15_01);
        _leftMsg.ShowMessage(true);
        while (!btnClick)
            yield return null;
        _info.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        StartCoroutine(FadeIn(1f));
        // Return move: the old startPos, Bony's position right after CreateBony, becomes the
        // target, so Bony glides back to where it appeared. No 0.5 second pause follows, unlike
        // the +400 exits.
        targetPos = startPos;
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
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
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        ManagerGameUI.instanse._downUIroot.SetActive(true);
        // The game-start sound plays after the UI and board are restored, the reverse of
        // Tutorial10 and Tutorial17 where it plays first.
        Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);
        Destroy(_bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Same steps as Tutorial14, with the Guide_tut29 texture and message StageTutorial09_01.
    /// </summary>
    IEnumerator Tutorial09()
    {
        ManagerGameUI.instanse._fronL01.depth -= 14;
        ManagerGameUI.instanse._fronR01.depth -= 11;
        ManagerGameUI.instanse._fronL03.depth -= 15;
        ManagerGameUI.instanse._fronR03.depth -= 13;
        ManagerGameUI.instanse._downUIroot.SetActive(false);
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        ManagerBlock.instanse.checkMatchBlock = false;
        ManagerBlock.instanse.AllBlockDisableSwitch();
        btnClick = false;
        _endTutorial = false;
        _clipping.gameObject.SetActive(true);
        StartCoroutine(FadeOut(1f));

        CreateBony();
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);

        Vector3 targetPos = new Vector3(256f, -282f, 0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _info.gameObject.SetActive(true);
        _info.gameObject.transform.localPosition = new Vector3(0f, 148f, 0f);
        // Here depth is set after MakePixelPerfect, the reverse of Tutorial14; both end at depth
        // 60 and scale 1.4.
        _info.mainTexture = Resources.Load("Chapter/Guide_tut29") as Texture;
        _info.MakePixelPerfect();
        _info.depth = 60;
        _info.cachedTransform.localScale = Vector3.one * 1.4f;
        _bony.state.SetAnimation(0, "tutorial_02_1", false);
        _bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(114, -207f, 0f);
		_leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial09_01);
        _leftMsg.ShowMessage(true);
        while (!btnClick)
            yield return null;
        _info.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        StartCoroutine(FadeIn(1f));
        // As in Tutorial14, Bony glides back to its spawn position rather than off to the side.
        targetPos = startPos;
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        _endTutorial = true;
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
        Destroy(_bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }


    /// <summary>
    /// Item lesson. Unlike the others, at entry it leaves the front widget depths, the bottom UI
    /// root and block switching untouched. The first game item's collider is off until the opening
    /// message is clicked. The item is then circled, and the sequence waits until
    /// FlyGameItem.instance exists before leaving.
    /// </summary>
    IEnumerator Tutorial18()
    {
        // Unlike the other sequences, the shown flag is written before any waiting, so it is
        // stored even if this sequence never reaches its end.
        PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
        // The first item's BoxCollider is off during the opening message and turned back on after
        // the click, so the item takes no tap before it is circled.
        ManagerGameUI.instanse._listGameItem[0].GetComponent<BoxCollider>().enabled = false;
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        ManagerBlock.instanse.checkMatchBlock = false;
        btnClick = false;
        _endTutorial = false;
        _clipping.gameObject.SetActive(true);
        StartCoroutine(FadeOut(1f));

        CreateBony();
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);

        Vector3 targetPos = new Vector3(-236f, -151f, 0f);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        // This sequence waits a full second after the glide, where the others wait 0.5.
        yield return new WaitForSeconds(1f);
        _rightMsg.gameObject.SetActive(true);
        _rightMsg.transform.localPosition = new Vector3(-130f, 8f, 0f);
        _rightMsg._text.text = Global._instanse.GetString(EString.eItemTutorial01_01);
        _rightMsg.ShowMessage(true);
        while (!btnClick)
            yield return null;
        btnClick = false;
        yield return new WaitForSeconds(0.5f);
        ManagerGameUI.instanse._listGameItem[0].GetComponent<BoxCollider>().enabled = true;
        _bony.state.SetAnimation(0, "tutorial_07_1", false);
        _bony.state.AddAnimation(0, "tutorial_07_2", true, 0f);
        _rightMsg.gameObject.SetActive(true);
        _rightMsg.transform.localPosition = new Vector3(-130f, 8f, 0f);
        _rightMsg._text.text = Global._instanse.GetString(EString.eItemTutorial01_02);
        _rightMsg.ShowMessage(false);
        _circle.gameObject.SetActive(true);
        // The circle copies the item's world position but is parented under _tTargetText, not the
        // item; the parent assignment keeps that world position.
        _circle.transform.position = ManagerGameUI.instanse._listGameItem[0].transform.position;
        _circle.gameObject.transform.parent = ManagerGameUI.instanse._tTargetText.transform;
        NGUITools.SetLayer(_circle.gameObject, LayerMask.NameToLayer("WORLD"));
        NGUITools.MarkParentAsChanged(_circle.gameObject);
        _circle.StartCircleAnimation();
        // Waits for the static FlyGameItem.instance to become non-null, which happens outside this
        // method. With no timeout, the sequence stays here until it does.
        while (FlyGameItem.instance == null)
            yield return null;
        _rightMsg.gameObject.SetActive(false);
        _circle.gameObject.SetActive(false);
        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        StartCoroutine(FadeIn(1f));
        // The exit goes 500 left and 30 down from the current position, the opposite side from the
        // +400 x exits elsewhere in this file.
        targetPos = _bony.transform.localPosition + Vector3.left * 500f + Vector3.down * 30f;
        startPos = _bony.transform.localPosition;
        timer = 0f;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f)
                timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }
        _endTutorial = true;
        // Switching is enabled here even though this sequence never disabled it at entry.
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerBlock.instanse.checkMatchBlock = true;
        // Only this sequence destroys _clipping's GameObject explicitly before destroying Bony and
        // itself.
        Destroy(_clipping.gameObject);
        Destroy(_bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }
}
