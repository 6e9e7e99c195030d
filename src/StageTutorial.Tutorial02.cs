/*
 * Runs one scripted tutorial as a single coroutine. It hides the game UI, locks block switching
 * and match checks, shows a TutorialRoot prefab and waits for it to close, then moves the Bony
 * character and shows messages that each wait for btnClick. Play is handed back until
 * Global._stageCount reaches 3; unless the stage is clear by then, the board is cleared with
 * diagonal sweeps, a fixed apple-framed layout is built and one guided swap is required. Each
 * phase turns UI, switching and match checks off or on so the player can act only in the intended
 * windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class StageTutorial : MonoBehaviour
{
    /// <summary>
    /// Must be started with StartCoroutine. It reads and writes fields shared across the partial
    /// class: _bony, _clipping, _circle, _finger, _leftMsg, _rightMsg, btnClick, _timeBlank and
    /// _endTutorial. Every exit path restores the UI and block input, then destroys Bony and this
    /// object.
    /// </summary>
    IEnumerator Tutorial02()
    {
        // Input stays off until the introduction finishes: both UI roots are hidden, switching is
        // disabled and match checks are stopped.
        ManagerGameUI.instanse._downUIroot.SetActive(false);
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        ManagerBlock.instanse.AllBlockDisableSwitch();
        ManagerBlock.instanse.checkMatchBlock = false;
        ManagerGame.instanse.StopAudio();

        // These are relative shifts, so each run lowers the depths again rather than setting fixed
        // values.
        ManagerGameUI.instanse._fronL01.depth -= 14;
        ManagerGameUI.instanse._fronR01.depth -= 11;

        ManagerGameUI.instanse._fronL03.depth -= 15;
        ManagerGameUI.instanse._fronR03.depth -= 13;

        // Set back to true only after the guided swap near the end.
        _endTutorial = false;

        // Only filled once the two draggable blocks are chosen, so their allowed directions can be
        // cleared at the end.
        Block targetBlock01 = null;
        Block targetBlock02 = null;
        // The prefab is only instantiated when no TutorialRoot exists yet.
        if(TutorialRoot.instance == null)
        {
            GameObject appleTutorial = Resources.Load("Prefab/Tutorial Root") as GameObject;
            Instantiate(appleTutorial);
        }

        // Waiting one frame lets the new root start before it is polled; the loop below then
        // blocks until TutorialRoot.instance is null again.
        yield return null;

        while (TutorialRoot.instance != null)
        {
            yield return null;
        }

        ManagerGame.instanse.PlayBGM();

        // The overlay is made active but almost fully transparent (alpha 0.01) before FadeOut
        // animates it.
        _clipping.gameObject.SetActive(true);
        Color color = _clipping.color;
        color.a = 0.01f;
        _clipping.color = color;

        // Runs in parallel with this coroutine; the 0.5 s wait below does not wait for it to end.
        StartCoroutine(FadeOut(1f));


        yield return new WaitForSeconds(0.5f);

        CreateBony();

        _bony.state.SetAnimation(0, "tutorial_08", false);
        // Queued with delay 0, so the looping animation follows as soon as the one-shot animation
        // ends.
        _bony.state.AddAnimation(0, "tutorial_01", true, 0);

        Vector3 targetPos = new Vector3(256, -60, 0);
        Vector3 startPos = _bony.transform.localPosition;
        float timer = 0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

        // Timer grows by 1.3 per second, so the move takes about 1 / 1.3 ≈ 0.77 s. Clamping to 1
        // makes the last frame evaluate _curveMove at exactly 1, placing Bony on the curve's end
        // point.
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f) timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        _bony.state.SetAnimation(0, "tutorial_02_1", false);
        _bony.state.AddAnimation(0, "tutorial_02_2", true, 0);

        _circle.gameObject.SetActive(true);
        // The highlight circle is placed over the door board, and the overlay depth is set to 21
        // for this step.
        _circle.transform.position = Door.instanse._boardType.transform.position;
        _clipping.depth = 21;
        _circle.StartCircleAnimation();

        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119f, 33f, 0f);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial02_01);
        _leftMsg.ShowMessage(true);

        // btnClick is set outside this method; the loop checks it once per frame.
        while (!btnClick)
        {
            yield return null;
        }

        // Cleared at once, so the next wait needs a new click.
        btnClick = false;

        _circle.gameObject.SetActive(false);
        _leftMsg.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(FadeIn(1f));

        _leftMsg.gameObject.SetActive(false);

        _finger.gameObject.SetActive(false);

        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0);

        // Each new movement starts from Bony's current local position; this one moves 300 units
        // right of it.
        targetPos = _bony.transform.localPosition + Vector3.right * 300;
        startPos = _bony.transform.localPosition;
        timer = 0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f) timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        // Play resumes here: UI, match checks and block switching come back and the overlay is
        // hidden.
        ManagerGameUI.instanse._downUIroot.SetActive(true);
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerBlock.instanse.checkMatchBlock = true;
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        _clipping.gameObject.SetActive(false);

        // _timeBlank stays true for the whole time the player plays freely.
        _timeBlank = true;
        // Polled each frame; the tutorial goes on once the stage count reaches 3.
        while (Global._stageCount.Value < 3)
        {
            yield return null;
        }

        _timeBlank = false;

        _clipping.gameObject.SetActive(true);
        _clipping.color = new Color(1f, 1f, 1f, 0.01f);
        _clipping.depth = 50;
        // The overlay is brought back at depth 50 with its collider on, and switching is disabled
        // again.
        _clipping.GetComponent<BoxCollider>().enabled = true;


        ManagerBlock.instanse.AllBlockDisableSwitch();

        yield return new WaitForSeconds(0.5f);

        // If the stage is already clear, the remaining steps are skipped: input is restored, both
        // objects are destroyed and the coroutine stops.
        if (ManagerGame.instanse.isStageClear)
        {
            ManagerGameUI.instanse._downUIroot.SetActive(true);
            ManagerGameUI.instanse._upUIroot.SetActive(true);
            ManagerBlock.instanse.checkMatchBlock = true;
            ManagerBlock.instanse.AllBlockEanbleSwitch();
            Destroy(_bony.gameObject);
            Destroy(gameObject);
            yield break;
        }

        ManagerGameUI.instanse._downUIroot.SetActive(false);
        ManagerBlock.instanse.checkMatchBlock = false;
        ManagerGameUI.instanse._upUIroot.SetActive(false);
        ManagerBlock.instanse.AllBlockDisableSwitch();

        _clipping.gameObject.SetActive(true);
        color = _clipping.color;
        color.a = 0.01f;
        _clipping.color = color;

        StartCoroutine(FadeOut(1f));

        yield return new WaitForSeconds(1f);
        targetPos = new Vector3(256, -419, 0);
        startPos = _bony.transform.localPosition;
        timer = 0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f) timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        // The collider is switched off again just before the second message is shown.
        _clipping.GetComponent<BoxCollider>().enabled = false;

        _leftMsg.gameObject.SetActive(true);
        _leftMsg.transform.localPosition = new Vector3(119f, -321f, 0f);
        _leftMsg._text.text = Global._instanse.GetString(EString.StageTutorial02_02);
        _leftMsg.ShowMessage(true);


        while (!btnClick)
        {
            yield return null;
        }

        btnClick = false;

        _leftMsg.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        // Bony is moved to the grid position of cell (2, 11).
        targetPos = ManagerBlock.GetPosByIndex(2, 11);
        startPos = _bony.transform.localPosition;
        timer = 0f;
        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f) timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);


        // First half of a diagonal sweep. Each outer step starts at column minWCount + 1 in row i
        // and walks down-right (y − 1, x + 1) until y reaches 0. With minWCount = 0, for example,
        // i = 3 visits (1,3), (2,2) and (3,1). The 0.03 s wait after each diagonal turns the sweep
        // into a wave.
        for (int i = Global.minHCount; i < Global.maxHCount; ++i)
        {
            int tempY = i;
            int tempX = Global.minWCount + 1;
            while (tempY > 0)
            {
                BlockBackData back = ManagerBlock.GetBlockBack(tempX, tempY);
                // Cells with no back data or no block are skipped, so the sweep can run over grid
                // positions that hold nothing.
                if (back != null && back._objBlock != null)
                {
                    back._objBlock.Hide();
                    Instantiate(ManagerBlock.instanse._effectPang, back._objBlock._transform.position, Quaternion.identity);
                }
                --tempY;
                ++tempX;
            }
            yield return new WaitForSeconds(0.03f);
        }

        // Second half of the sweep. Diagonals start on row maxHCount at column i and walk
        // down-right until x reaches maxWCount, covering the diagonals the first loop never
        // started.
        for (int i = Global.minWCount + 1; i < Global.maxWCount - 1; ++i)
        {
            int tempX = i;
            int tempY = Global.maxHCount;
            while (tempX < Global.maxWCount)
            {
                BlockBackData back = ManagerBlock.GetBlockBack(tempX, tempY);
                if (back != null && back._objBlock != null)
                {
                    back._objBlock.Hide();
                    Instantiate(ManagerBlock.instanse._effectPang, back._objBlock._transform.position, Quaternion.identity);
                }
                --tempY;
                ++tempX;
            }
            yield return new WaitForSeconds(0.03f);
        }

        // Every block on the grid is reset to a normal item with no type, so the layout below
        // starts from a blank board.
        for (int j = 0; j < Global.maxHCount; ++j)
        {
            for (int i = 0; i < Global.maxWCount; ++i)
            {
                BlockBackData back = ManagerBlock.GetBlockBack(i, j);
                if (back != null && back._objBlock != null)
                {
                    back._objBlock.Item = BlockItem.eNormal;
                    back._objBlock.Type = BlockType.eNone;
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        ManagerBlock.instanse.ResetAllNormalCandy();

        List<Block> _listAplle = new List<Block>();

        // No null checks from here on: each listed cell must have back data and a block, or a
        // NullReferenceException ends the coroutine. The apple cells run along row 4 and row 8 and
        // along columns 3 and 7, framing columns 4–6, rows 5–7.
        Block block = ManagerBlock.GetBlockBack(3, 4)._objBlock;
        // Each apple gets bonusCount 1 and is added to _listAplle, so all of them can be raised
        // and lowered together later.
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(4, 4)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(5, 4)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(6, 4)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 4)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(3, 5)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(3, 6)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(3, 7)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(3, 8)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(4, 8)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(5, 8)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(6, 8)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 4)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 5)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 6)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 7)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);

        block = ManagerBlock.GetBlockBack(7, 8)._objBlock;
        block.bonusCount = 1;
        block.Type = BlockType.blockApple;
        block.Item = BlockItem.eNormal; _listAplle.Add(block);


	    // The frame's inside is filled with fixed animal types. The column-5 pair (5,7) kangaroo
	    // and (5,6) rabbit is the pair the player will swap.
	    block = ManagerBlock.GetBlockBack(4, 7)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockRabbit;

	    block = ManagerBlock.GetBlockBack(4, 6)._objBlock;
        block.Item = BlockItem.eNormal;
        block.Type = BlockType.blockTiger;


	    block = ManagerBlock.GetBlockBack(4, 5)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockTiger;

	    block = ManagerBlock.GetBlockBack(5, 7)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockKangaroo;


	    block = ManagerBlock.GetBlockBack(5, 6)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockRabbit;

	    block = ManagerBlock.GetBlockBack(5, 5)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockKangaroo;


	    block = ManagerBlock.GetBlockBack(6, 7)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockRabbit;

	    block = ManagerBlock.GetBlockBack(6, 6)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockTiger;


	    block = ManagerBlock.GetBlockBack(6, 5)._objBlock;
        block.Item = BlockItem.eNormal;
	    block.Type = BlockType.blockBear;


        // Same diagonal order as the clearing sweep, now showing blocks and turning off their
        // flash.
        for (int i = Global.minHCount; i < Global.maxHCount; ++i)
        {
            int tempY = i;
            int tempX = Global.minWCount+1;
            while (tempY > 0)
            {
                BlockBackData back = ManagerBlock.GetBlockBack(tempX, tempY);
                if (back != null && back._objBlock != null)
                {
                    back._objBlock.Show();
                    back._objBlock.flash = false;
                }
                --tempY;
                ++tempX;
            }
            yield return new WaitForSeconds(0.03f);
        }

        for (int i = Global.minWCount + 1; i < Global.maxWCount - 1; ++i)
        {
            int tempX = i;
            int tempY = Global.maxHCount;
            while (tempX < Global.maxWCount)
            {
                BlockBackData back = ManagerBlock.GetBlockBack(tempX, tempY);
                if (back != null && back._objBlock != null)
                {
                    back._objBlock.Show();
                    back._objBlock.flash = false;
                }
                --tempY;
                ++tempX;
            }
            yield return new WaitForSeconds(0.03f);
        }

        ManagerBlock.instanse.ShowBlock(0);
        yield return new WaitForSeconds(0.5f);

        // Depth 60 is above the overlay's depth of 50, so these cells and the apples stay visible
        // over it.
        block = ManagerBlock.GetBlockBack(4, 7)._objBlock;
        block._spriteBody.depth = 60;

        block = ManagerBlock.GetBlockBack(6, 7)._objBlock;
        block._spriteBody.depth = 60;

        block = ManagerBlock.GetBlockBack(5, 7)._objBlock;
        block._spriteBody.depth = 60;
        // Only this pair can be dragged: (5,7) is limited to up and (5,6) to down, which makes
        // them swap with each other.
        block._drag = true;
        block._allowedDir = Vector3.up;
        targetBlock01 = block;

        block = ManagerBlock.GetBlockBack(5, 6)._objBlock;
        block._spriteBody.depth = 60;
        block._drag = true;
        block._allowedDir = Vector3.down;
        targetBlock02 = block;

        foreach (Block apple in _listAplle)
        {
            apple.Show();
            apple._spriteBody.depth = 60;
        }

        // The finger hint loops from just beside (5,6), offset (+50, +20), to beside (5,7), offset
        // (+50, −20).
        Vector3 fingerStartPos = ManagerBlock.GetBlockBack(5, 6)._objBlock.transform.localPosition;
        fingerStartPos.x += 50;
        fingerStartPos.y += 20;

        Vector3 fingerEndPos = ManagerBlock.GetBlockBack(5, 7)._objBlock.transform.localPosition;
        fingerEndPos.x += 50;
	    fingerEndPos.y -= 20;

        _finger.gameObject.SetActive(true);
        _finger.transform.localPosition = fingerStartPos;
        _finger.fingerStartPos = fingerStartPos;
        _finger.fingerEndPos = fingerEndPos;
        _finger._move = true;
        _finger.LoopFinger();

        _rightMsg.gameObject.SetActive(true);
        _rightMsg._text.text = Global._instanse.GetString(EString.StageTutorial02_03);
        _rightMsg.transform.localPosition = new Vector3(-117f, -361f, 0f);

        _rightMsg.ShowMessage(false);


        _bony.state.SetAnimation(0, "tutorial_05_1", false);
        _bony.state.AddAnimation(0, "tutorial_05_2", true, 0);

        // block still refers to the (5,6) block, so this waits until that block reaches the SWITCH
        // state.
        while (block.State != BlockState.SWITCH)
        {
            yield return null;
        }

        if(targetBlock01 != null)
        {
            // The apples drop back to depth 3 once the swap has started.
            foreach (Block apple in _listAplle)
            {
                apple.Show();
                apple._spriteBody.depth = 3;
            }
        }

        // Switching is disabled again while the tutorial closes.
        ManagerBlock.instanse.AllBlockDisableSwitch();

        StartCoroutine(FadeIn(1f));

        _rightMsg.gameObject.SetActive(false);

        _finger.gameObject.SetActive(false);


        _bony.state.SetAnimation(0, "tutorial_08", false);
        _bony.state.AddAnimation(0, "tutorial_01", true, 0);

        // Bony leaves toward (0, −1000) with the same 0.77 s eased move.
        targetPos = new Vector3(0, -1000, 0);
        startPos = _bony.transform.localPosition;
        timer = 0f;

        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);

        while (timer < 1f)
        {
            timer += Global._deltaTime * 1.3f;
            if (timer > 1f) timer = 1f;
            _bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, _curveMove.Evaluate(timer));
            yield return null;
        }

        // The direction limits are cleared to Vector3.zero so the two blocks stop carrying them.
        if(targetBlock01 != null)
        {
            targetBlock01._allowedDir = Vector3.zero;
        }
        if (targetBlock02 != null)
        {
            targetBlock02._allowedDir = Vector3.zero;
        }

        _endTutorial = true;
        // Stored under a key per stage; for stage 5 this writes TutorialShow5 = 1.
        PlayerPrefs.SetInt("TutorialShow" + ManagerWorld._selectStage, 1);
        Global.AudioPlay(Global._instanse._audioGameStart, AudioPriority.eSystem);

        // Full control returns here: both UI roots, match checks and switching come back, and then
        // Bony and this object are destroyed.
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerGameUI.instanse._upUIroot.SetActive(true);
        ManagerGameUI.instanse._downUIroot.SetActive(true);
        ManagerBlock.instanse.checkMatchBlock = true;
        ManagerBlock.instanse.AllBlockEanbleSwitch();
        Destroy(_bony.gameObject);
        Destroy(gameObject);
        yield return null;    
    }
}
