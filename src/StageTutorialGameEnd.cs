/*
 * Runs a scripted tutorial over the battle result screens. It spawns a Spine character, glides it
 * between fixed screen points on an eased curve, and shows message bubbles and pulsing highlight
 * circles. It waits for taps between steps. Start picks one of three coroutine scripts from the
 * statically selected tower and stage index; for stage index 3 it also checks which result window
 * (clear or fail) currently exists. The scripts advance by polling shared state: btnClick (set by
 * BtnOk), _openSummon (set by the summon callbacks), and static window instances appearing,
 * disappearing or raising their own flags. Each script ends by destroying the character and this
 * object.
 */
using System;
using System.Collections;
using UnityEngine;

public class StageTutorialGameEnd : MonoBehaviour {
    [System.NonSerialized]
    public SkeletonAnimation _bony;
    /// <summary>
    /// Static handle to the live tutorial, assigned in Awake and cleared in OnDestroy, so it is
    /// null whenever no tutorial object exists.
    /// </summary>
    public static StageTutorialGameEnd instanse;
    /// <summary>
    /// Overlay texture whose colour alpha the fade coroutines drive; each script starts by
    /// deactivating it.
    /// </summary>
    public UITexture _clipping;
    public UITexture _clipping02;
    public TutorialMsg _rightMsg;
    public TutorialMsg _leftMsg;
    public Finger _finger;
    public TutorialCircle _circle;
    public TutorialCircle _circle02;
    public UITexture _info;
    public TutorialCircle _objCircle;
    public GameObject _objAni01;
    public GameObject _objAni02;
    [System.NonSerialized]
    public bool btnClick;
    [System.NonSerialized]
    public bool _timeBlank;
    [System.NonSerialized]
    public bool _endEvent;
    /// <summary>
    /// Starts false and is set true by the summon callbacks on both success and failure, which
    /// releases the scripts' wait after requesting a summon.
    /// </summary>
    private bool _openSummon;
    /// <summary>
    /// Maps move progress 0..1 to a blend 0..1. Both keys have tangent 1 between them, so the
    /// default curve is a straight line; editing it in the Inspector changes every character move
    /// at once. Evaluate(1) is 1, so each move lands exactly on its target.
    /// </summary>
    public AnimationCurve _curveMove = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    private float alpha = 0.8f;
    private void Awake() {
        // Registered in Awake, before any Start runs, so other components can find this instance
        // during their own Start.
        StageTutorialGameEnd.instanse = this;
        this._endEvent = false;
    }
    private void OnDestroy() {
        StageTutorialGameEnd.instanse = null;
    }
    /// <summary>
    /// Stage index 1 of tower 0 runs Battle001. Stage index 3 runs the clear or fail script
    /// depending on which result window instance is non-null. Any other stage, or stage 3 with
    /// neither window, starts nothing and leaves this object alive.
    /// </summary>
    private void Start() {
        if(WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 1) {
            this.StartCoroutine(this.Battle001());
        } else if(WindowBattleStage._selectTower == 0 && WindowBattleStage._selectStageIndex == 3) {
            if(WindowBattleClear._instance != null) {
                this.StartCoroutine(this.Battle003GameClear());
            } else if(WindowBattleFail._instance  != null) {
                this.StartCoroutine(this.Battle003GameEnd());
            }
        }
    }
    /// <summary>
    /// First-stage script: guides the player through the clear window, the animal level-up window
    /// and its upgrade, then returns the result window's buttons and re-enables block matching.
    /// </summary>
    private System.Collections.IEnumerator Battle001() {
        this._endEvent = false;
        // Hides the clear window's OK button so the window can't be left mid-tutorial; it is shown
        // again at the end of this script.
        WindowBattleClear._instance._objBtnOk.gameObject.SetActive(false);
        this.CreateBony();
        this.btnClick = false;
        this._clipping.gameObject.SetActive(false);
        // SetAnimation plays the one-shot clip now; AddAnimation queues the looping idle to start
        // right after it with no delay.
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0);
        Vector3 targetPos = new Vector3(256, -282.7f, 0);
        Vector3 startPos = this._bony.transform.localPosition;
        float timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        // Eased move: timer grows by 1.1 × deltaTime, so the trip takes about 0.91 s. With a 0.5 s
        // frame, timer goes 0.55 → 1.1, which is clamped to 1 so the last frame sits exactly on
        // targetPos.
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        this._clipping.alpha = 1f;
        yield return new WaitForSeconds(1f);
        if(WindowBattleClear._instance != null) {
            // Turns off the clear window's clipping collider during the tutorial; it is switched
            // back on near the end of this script.
            WindowBattleClear._instance._objClipping.GetComponent<BoxCollider>().enabled = false;
        }
        if(RankingView.instance != null) {
            // Pushes the ranking view 100 units down while the highlights are shown; it is put
            // back at (0, 48, 0) after the last prompt.
            RankingView.instance.transform.localPosition = Vector3.down * 100;
        }
        this._circle.gameObject.SetActive(true);
        this._circle.transform.localPosition = new Vector3(51, 131.73f, 0);
        // Both circles are shrunk to 0.6 to ring two smaller targets at once; _circle is reset to
        // scale one before its next use.
        this._circle.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        this._circle.StartCircleAnimation();
        this._circle02.gameObject.SetActive(true);
        this._circle02.transform.localPosition = new Vector3(51, 73.6f, 0);
        this._circle02.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        this._circle02.StartCircleAnimation();
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(157, -246, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_6);
        this._leftMsg.ShowMessage(true);
        this.btnClick = false;
        // Blocks the script until a tap sets btnClick; the flag is cleared right after so the next
        // wait needs a fresh tap.
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = false;
        this._leftMsg.gameObject.SetActive(false);
        this._bony.state.SetAnimation(0, "tutorial_01", true);
        yield return new WaitForSeconds(0.1f);
        targetPos = new Vector3(256, -117.5f, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        this._clipping.alpha = 1f;
        yield return new WaitForSeconds(1f);
        this._bony.state.SetAnimation(0, "tutorial_04_1", false);
        this._bony.state.AddAnimation(0, "tutorial_04_2", true, 0f);
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_7);
        this._leftMsg.transform.localPosition = new Vector3(157.5f, 74.5f, 0);
        this._leftMsg.ShowMessage(false);
        this._circle.gameObject.SetActive(true);
        this._circle.transform.localPosition = new Vector3(4.18f, -280, 0);
        this._circle.transform.localScale = Vector3.one;
        this._circle.StartCircleAnimation();
        this._circle02.gameObject.SetActive(false);
        // Set once the level-up prompt is visible, before waiting for the level-up window to
        // appear.
        this._endEvent = true;
        // Polls each frame until the level-up window exists; all later steps dereference its
        // static instance without null checks.
        while(WindowAnimalLevelUp._instance == null) {
            yield return null;
        }
        this._finger.gameObject.SetActive(false);
        this._clipping.gameObject.SetActive(false);
        this._leftMsg.gameObject.SetActive(false);
        this._circle.gameObject.SetActive(false);
        // Restores the message bubble's default text and box size before the level-up part, since
        // the next prompt resizes them.
        this._leftMsg._text.fontSize = 27;
        this._leftMsg._sprite.width = 462;
        this._leftMsg._sprite.height = 190;
        WindowAnimalLevelUp._instance._BtnClose.transform.localPosition = new Vector3(0, -330, 0);
        // The close button is hidden and the upgrade button's collider stays off until the
        // character has arrived; the collider is re-enabled once the prompt is shown.
        WindowAnimalLevelUp._instance._BtnClose.gameObject.SetActive(false);
        WindowAnimalLevelUp._instance._BtnUpgrade.transform.localPosition = new Vector3(0, -330, 0);
        WindowAnimalLevelUp._instance._BtnUpgrade.GetComponent<BoxCollider>().enabled = false;
        WindowAnimalLevelUp._instance._BtnUpgrade.GetComponent<PokoButton>().bLoopAnimation = true;
        this._bony.state.SetAnimation(0, "tutorial_01", true);
        targetPos = new Vector3(275, -421, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            // Faster move: 1.3 × deltaTime finishes in about 0.77 s.
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        this._bony.state.SetAnimation(0, "tutorial_03_1", false);
        this._bony.state.AddAnimation(0, "tutorial_03_2", true, 0f);
        WindowAnimalLevelUp._instance._BtnUpgrade.GetComponent<BoxCollider>().enabled = true;
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_8);
        this._leftMsg.transform.localPosition = new Vector3(170, -432.7f, 0);
        // A smaller font and a wider, shorter box for this prompt; the defaults 27, 462 and 190
        // are restored before the next message.
        this._leftMsg._text.fontSize = 24;
        this._leftMsg._sprite.width = 499;
        this._leftMsg._sprite.height = 128;
        this._leftMsg.ShowMessage(false);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        // After the tap the upgrade button is hidden, so it can't be pressed a second time during
        // the tutorial.
        WindowAnimalLevelUp._instance._BtnUpgrade.gameObject.SetActive(false);
        this._leftMsg.gameObject.SetActive(false);
        this.btnClick = false;
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        // Sends the character far above the screen while the upgrade plays out.
        targetPos = new Vector3(0, 1000, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        // Waits for the level-up window to report the upgrade finished before bringing the
        // character back.
        while(!WindowAnimalLevelUp._instance._endUpgrade){
            yield return null;
        }
        targetPos = new Vector3(221, -473.8f, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            // Unscaled step: this return trip takes about 1 s.
            timer += Global._deltaTime;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        // Both windows' clipping colliders are disabled while the final prompts point at specific
        // controls.
        WindowBattleClear._instance._objClipping.GetComponent<BoxCollider>().enabled = false;
        WindowAnimalLevelUp._instance._objClipping.GetComponent<BoxCollider>().enabled = false;
        this._leftMsg._sprite.width = 462;
        this._leftMsg._sprite.height = 190;
        this._leftMsg._text.fontSize = 27;
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(123.5f, -384, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_9);
        this._leftMsg.ShowMessage(true);
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        // Circle position is reused from the previous highlight, but its scale is already one from
        // the earlier reset.
        this._circle.transform.localPosition = new Vector3(-1, -2.2f, 0);
        this._circle.gameObject.SetActive(true);
        this._circle.StartCircleAnimation();
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = false;
        this._circle.gameObject.SetActive(false);
        this._leftMsg.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // The next highlight is placed 0.3 s after the previous prompt closes, so the two circles
        // never show together.
        this._circle.transform.localPosition = new Vector3(-196.1f, -129.9f, 0);
        this._circle.gameObject.SetActive(true);
        this._circle.StartCircleAnimation();
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_10);
        this._leftMsg.ShowMessage(true);
        this._bony.state.SetAnimation(0, "tutorial_02_1", false);
        this._bony.state.AddAnimation(0, "tutorial_02_2", true, 0f);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = false;
        this._leftMsg.gameObject.SetActive(false);
        this._circle.gameObject.SetActive(false);
        this._bony.state.SetAnimation(0, "tutorial_01", true);
        startPos = this._bony.transform.localPosition;
        // The character crosses to the left side; later prompts use the right-hand bubble so the
        // text points back toward the screen.
        targetPos = new Vector3(-241.85f, -458.6f, 0);
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        this._circle.transform.localPosition = new Vector3(122, -129.9f, 0);
        this._circle.gameObject.SetActive(true);
        this._circle.StartCircleAnimation();
        this._rightMsg.gameObject.SetActive(true);
        this._rightMsg.transform.localPosition = new Vector3(-126, -344.2f, 0);
        this._rightMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_11);
        this._rightMsg.ShowMessage(true);
        this._bony.state.SetAnimation(0, "tutorial_05_1", false);
        this._bony.state.AddAnimation(0, "tutorial_05_2", true, 0f);
        // btnClick was cleared after the previous prompt, so this wait needs a new tap.
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = false;
        this._rightMsg.gameObject.SetActive(false);
        this._circle.gameObject.SetActive(false);
        this._bony.state.SetAnimation(0, "tutorial_01", true);
        startPos = this._bony.transform.localPosition;
        targetPos = new Vector3(-233.6f, -423.3f, 0);
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        this._rightMsg.gameObject.SetActive(true);
        this._rightMsg.transform.localPosition = new Vector3(-126, -344.2f, 0);
        this._rightMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_1_12);
        this._rightMsg.ShowMessage(true);
        while(!this.btnClick) {
            yield return null;
        }
        this._rightMsg.gameObject.SetActive(false);
        if(RankingView.instance != null) {
            // Returns the ranking view from its lowered position to its normal place.
            RankingView.instance.transform.localPosition = new Vector3(0, 48, 0);
        }
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        // Two-argument Vector3 leaves z at 0; this is an off-screen exit above the top edge.
        targetPos = new Vector3(0, 1300.3f);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            timer += Global._deltaTime * 1.1f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        // Undoes every control change made for the tutorial: colliders on, close and OK buttons
        // shown, and the upgrade button kept hidden.
        WindowBattleClear._instance._objClipping.GetComponent<BoxCollider>().enabled = true;
        WindowAnimalLevelUp._instance._objClipping.GetComponent<BoxCollider>().enabled = true;
        WindowAnimalLevelUp._instance._BtnUpgrade.gameObject.SetActive(false);
        WindowAnimalLevelUp._instance._BtnClose.GetComponent<PokoButton>().bLoopAnimation = true;
        WindowAnimalLevelUp._instance._BtnClose.gameObject.SetActive(true);
        WindowBattleClear._instance._objBtnOk.gameObject.SetActive(true);
        WindowBattleClear._instance._objClipping.gameObject.SetActive(true);
        // Re-enables block-match checking on the block manager.
        ManagerBlock.instanse.checkMatchBlock = true;
        // Waits one second so the exit sound and animation can finish before the character and
        // this object are removed.
        yield return new WaitForSeconds(1);
        Destroy(this._bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Stage-3 clear script: explains, requests a free normal summon, moves aside while the summon
    /// window is open, then comes back to close out.
    /// </summary>
    private System.Collections.IEnumerator Battle003GameClear() {
        this._endEvent = false;
        this._clipping.gameObject.SetActive(false);
        this.CreateBony();
        Vector3 targetPos = new Vector3(259.5f, 113.44f, 0);
        Vector3 startPos = this._bony.transform.localPosition;
        float timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            // 1.3 × deltaTime gives about a 0.77 s glide to the prompt position.
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(1);
        WindowBattleClear._instance._objClipping.GetComponent<BoxCollider>().enabled = false;
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(193.3f, 170.6f, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_3);
        this._leftMsg.ShowMessage(true);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = false;
        this._leftMsg.gameObject.SetActive(false);
        //window summon
        MonoSingleton<GachaManager>.Instance.AnimalSummon(true, GachaManager.Type.NORMAL, new OnDoneAnimalSummon(this.OnDoneAnimalSummon));
        while(!this._openSummon) {
            yield return null;
        }
        // Hides the clear window's slots while the summon is shown and reactivates every one once
        // the summon window is gone.
        for(int i = 0; i < WindowBattleClear._instance._listSlot.Count; i++) {
            WindowBattleClear._instance._listSlot[i].gameObject.SetActive(false);
        }
        this.StartCoroutine(this.FadeIn());
        // Relative exit: 500 units right of wherever the character stands, so it leaves the view
        // without a fixed target.
        targetPos = this._bony.transform.localPosition + Vector3.right * 500;
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        // Waits until the summon window's static instance is cleared. On the failure path this
        // code never opens that window, so the wait ends as soon as it is null.
        while(WindowSummon.instance != null) {
            yield return null;
        }
        for(int i = 0; i < WindowBattleClear._instance._listSlot.Count; i++) {
            WindowBattleClear._instance._listSlot[i].gameObject.SetActive(true);
        }
        // Returns to the same spot used for the first prompt, so both messages appear in the same
        // place.
        targetPos = new Vector3(259.5f, 113.44f, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(193.3f, 170.6f, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_4);
        this._leftMsg.ShowMessage(true);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = true;
        // Control of the clear window goes back to the player and block matching is re-enabled
        // before the character leaves.
        WindowBattleClear._instance._objClipping.GetComponent<BoxCollider>().enabled = true;
        ManagerBlock.instanse.checkMatchBlock = true;
        this._leftMsg.gameObject.SetActive(false);
        targetPos = this._bony.transform.localPosition + Vector3.right * 500;
        startPos = this._bony.transform.localPosition;
        timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        // _endEvent is raised only after the exit move and a one-second pause, just before the
        // objects are destroyed.
        yield return new WaitForSeconds(1);
        this._endEvent = true;
        Destroy(this._bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }

    /// <summary>
    /// Stage-3 fail script: the same summon walkthrough as the clear case, but driven by the fail
    /// window and its buttons.
    /// </summary>
    private System.Collections.IEnumerator Battle003GameEnd() {
        this.CreateBony();
        this._clipping.gameObject.SetActive(false);
        // Doesn't start moving until the fail window raises its own _endEvent flag.
        while(!WindowBattleFail._instance._endEvent) {
            yield return null;
        }
        Vector3 targetPos = new Vector3(263.2f, -271.2f, 0);
        Vector3 startPos = this._bony.transform.localPosition;
        float timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(1);
        // Clipping, restart and exit colliders are all disabled so only the tutorial's tap
        // advances; all three are re-enabled before the final exit.
        WindowBattleFail._instance._objClipping.GetComponent<BoxCollider>().enabled = false;
        WindowBattleFail._instance._objBtnRestart.GetComponent<BoxCollider>().enabled = false;
        WindowBattleFail._instance._objBtnExit.GetComponent<BoxCollider>().enabled = false;
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(192.5f, -196.2f, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_3);
        this._leftMsg.ShowMessage(true);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        // Unlike the clear script, the message stays visible until the summon callback has fired,
        // and is hidden only afterwards.
        MonoSingleton<GachaManager>.Instance.AnimalSummon(true, GachaManager.Type.NORMAL, new OnDoneAnimalSummon(this.OnDoneAnimalSummon));
        while(!this._openSummon) {
            yield return null;
        }
        this._leftMsg.gameObject.SetActive(false);
        // Hides the fail window's devil object while the summon plays.
        WindowBattleFail._instance._devil.gameObject.SetActive(false);
        this.StartCoroutine(this.FadeIn());
        targetPos = this._bony.transform.localPosition + Vector3.right * 500;
        startPos = this._bony.transform.localPosition;
        timer = 0;
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        while(WindowSummon.instance != null) {
            yield return null;
        }
        targetPos = new Vector3(263.2f, -271.2f, 0);
        startPos = this._bony.transform.localPosition;
        timer = 0;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        this._bony.state.SetAnimation(0, "tutorial_08", false);
        this._bony.state.AddAnimation(0, "tutorial_01", true, 0f);
        this._leftMsg.gameObject.SetActive(true);
        this._leftMsg.transform.localPosition = new Vector3(192.5f, -196.2f, 0);
        this._leftMsg._text.text = Global._instanse.GetString(EString.BattleTutorial_3_4);
        this._leftMsg.ShowMessage(true);
        this.btnClick = false;
        while(!this.btnClick) {
            yield return null;
        }
        this.btnClick = true;
        this._leftMsg.gameObject.SetActive(false);
        // Diagonal exit: 500 right and 300 up from the current position.
        targetPos = this._bony.transform.localPosition + Vector3.right * 500 + Vector3.up * 300;
        startPos = this._bony.transform.localPosition;
        timer = 0;
        WindowBattleFail._instance._objClipping.GetComponent<BoxCollider>().enabled = true;
        WindowBattleFail._instance._objBtnRestart.GetComponent<BoxCollider>().enabled = true;
        WindowBattleFail._instance._objBtnExit.GetComponent<BoxCollider>().enabled = true;
        Global.AudioPlay(Global._instanse._audioTutorial[0], AudioPriority.eOther);
        while(timer < 1) {
            timer += Global._deltaTime * 1.3f;
            if(timer > 1) {
                timer = 1;
            }
            this._bony.transform.localPosition = Vector3.Lerp(startPos, targetPos, this._curveMove.Evaluate(timer));
            yield return null;
        }
        yield return new WaitForSeconds(1);
        Destroy(this._bony.gameObject);
        Destroy(this.gameObject);
        yield return null;
    }
    /// <summary>
    /// Spawns the character from the global prefab as a child of this object. It goes on the MENU
    /// layer and starts at (0, −1000, 1), so the first move of every script rises from below the
    /// screen.
    /// </summary>
    private void CreateBony() {
        this._bony = Instantiate(Global._instanse._spineBony).GetComponent<SkeletonAnimation>();
        this._bony.transform.parent = this.gameObject.transform;
        this._bony.state.SetAnimation(0, "tutorial_01", true);
        this._bony.gameObject.layer = LayerMask.NameToLayer("MENU");
        this._bony.transform.localPosition = new Vector3(0, -1000, 1);
        // Uniform 0.287 scale sizes the prefab for this view; every move target assumes this
        // scale.
        this._bony.transform.localScale = new Vector3(0.287f, 0.287f, 0.287f);
    }
    /// <summary>
    /// Starts alpha at 0.01 and adds 2 × deltaTime × speed per frame until it reaches 0.8, taking
    /// about 0.4 s at speed 1. The last step can overshoot slightly, for example 0.79 + 0.033 =
    /// 0.823.
    /// </summary>
    private System.Collections.IEnumerator FadeOut(float speed = 1) {
        Color color = this._clipping.color;
        color.a = 0.01f;
        this._clipping.color = color;
        while (color.a < 0.8f) {
            color.a += 2 * Global._deltaTime * speed;
            this._clipping.color = color;
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Lowers alpha by deltaTime × speed from its current value and stops once it drops below 0, so
    /// it ends a little negative. Starting from 0.8 at speed 1, it takes about 0.8 s.
    /// </summary>
    private System.Collections.IEnumerator FadeIn(float speed = 1) {
        Color color = this._clipping.color;
        while (color.a >= 0) {
            color.a -= 1 * Global._deltaTime * speed;
            this._clipping.color = color;
            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// Lerp clamps its factor, so alpha reaches 0.85 once time is 0.2 s and then holds there. The
    /// loop still runs until time passes 2, so the coroutine lasts about 2 s before pinning white
    /// at 0.85.
    /// </summary>
    private System.Collections.IEnumerator FadeOutDark() {
        Color color = this._clipping.color;
        color.a = 0.01f;
        this._clipping.color = color;
        float time = 0;
        while (true) {
            if(time > 2) {
                break;
            }
            time += Global._deltaTime;
            this._clipping.color = new Color(1, 1, 1, Mathf.Lerp(0, 0.85f, time * 5));
            yield return null;
        }
        this._clipping.color = new Color(1, 1, 1, 0.85f);
        yield return null;
    }
    /// <summary>
    /// Fades from the alpha captured at the start down to 0 within 0.2 s, then idles until 2 s have
    /// passed and forces alpha to exactly 0.
    /// </summary>
    private System.Collections.IEnumerator FadeInDark() {
        Color color = this._clipping.color;
        float time = 0;
        while (true) {
            if(time > 2) {
                break;
            }
            time += Global._deltaTime;
            this._clipping.color = new Color(1, 1, 1, Mathf.Lerp(color.a, 0, time * 5));
            yield return null;
        }
        this._clipping.color = new Color(1, 1, 1, 0);
        yield return null;
    }
    /// <summary>
    /// The only place in this code that sets btnClick true from outside a script; every
    /// wait-for-tap loop depends on it.
    /// </summary>
    private void BtnOk() {
        this.btnClick = true;
    }
    /// <summary>
    /// A COMPLETE result goes on to show the summoned animal. Any other state opens a caution
    /// message with this object as its receiver and still sets _openSummon, so the waiting script
    /// continues either way.
    /// </summary>
    private void OnDoneAnimalSummon(GachaManager.GachaState state, int ano) {
        if(state == GachaManager.GachaState.COMPLETE) {
            this.SummonNewAnimal(ano);
        } else {
            WindowMessage window = ManagerMenu.instance.OpenWindow("WindowMessage", false, false, null).GetComponent<WindowMessage>();
            window._textureName = "caution";
            window._message = Global._instanse.GetString(EString.SUMMON_CANT_GACHA);
            window.receiveObj = this.gameObject;
            this._openSummon = true;
        }
    }
    /// <summary>
    /// The summon window's statics are set before OpenWindow is called, so they already hold the
    /// new animal index and event mode when the window is created.
    /// </summary>
    private void SummonNewAnimal(int ano) {
        this._openSummon = true;
        WindowSummon._indexAnimal = ano;
        WindowSummon._event = true;
        ManagerMenu.instance.OpenWindow("WindowSummon", false, false, null);
    }
}
