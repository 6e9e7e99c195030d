/*
 * Shows the bonus stage result: a localized title and text image, the earned cherries and the best
 * bonus score. Start locks input, plays the character clear animation and queues the result
 * command with ManagerCommand. It then polls _sendCommand until CommandDelegate_GameClear marks
 * the reply, and compares the best score with this play. On a result of 1, the callback stores the
 * server coin total and best score and sets the stage's _missionTs one day ahead. OnDestroy
 * removes the particle object created in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class WindowClearBonus : WindowBase {
    public UILabel _textCherry;

    public UILabel _textBestBobus;
    public UITexture _best;
    /// <summary>
    /// Created in Start from ManagerMenu's particle prefab and destroyed in OnDestroy.
    /// </summary>
    GameObject _particle;

    public UITexture _textureText;

    public UILabel _textTitle;
    public UILabel _textBtnOk;
    /// <summary>
    /// Best score from the server reply; it stays 0 until the reply arrives, so the first label
    /// shows 0.
    /// </summary>
    int bestSore;

    /// <summary>
    /// Set by the command callback, which lets Start leave its wait loop.
    /// </summary>
    bool _sendCommand = false;

    public static WindowClearBonus instance = null;
    void Awake() {
        base.Awake();

        instance = this;


        // The best badge stays hidden until this play's cherries reach the best score.
        _best.gameObject.SetActiveRecursively(false);
    }

    IEnumerator Start() {
        UICamera.LockInput();

        yield return null;

        _textTitle.text = Global._instanse.GetString(EString.BonusStageClear_Title);
        _textBtnOk.text = Global._instanse.GetString(EString.Btn_OK);

        // Japanese and Korean get their own text image; any other language uses the English image
        // shifted 20 units right.
        if (Global.systemLanguage == CurrLang.eJapan) {
            _textureText.mainTexture = Resources.Load("Text/Jp/bonusstage_text") as Texture;
            _textureText.MakePixelPerfect();

            _textureText.transform.localPosition = new Vector3(0, 150, 0);

            _textTitle.fontSize = 80;
            _textTitle.spacingX = -3;
        }
        else if (Global.systemLanguage == CurrLang.eKorean) {
            _textureText.mainTexture = Resources.Load("Text/Kr/bonusstage_text") as Texture;
            _textureText.MakePixelPerfect();

            _textureText.transform.localPosition = new Vector3(0, 150, 0);

            _textTitle.fontSize = 75;
            _textTitle.spacingX = 3;
        }
        else {
            _textureText.mainTexture = Resources.Load("Text/En/bonusstage_text") as Texture;
            _textureText.MakePixelPerfect();

            _textureText.transform.localPosition = new Vector3(20, 150, 0);
            _textTitle.fontSize = 75;
            _textTitle.spacingX = 3;
        }



        _particle = (GameObject)Instantiate(ManagerMenu.instance._objParticle);

        // bonus effect
        Global.AudioPlay(Global._instanse._audioCallClearStage, AudioPriority.eSystem);
        ManagerGame.instanse.spineBony.state.SetAnimation(0, "Clear_1_star", false);
        ManagerGame.instanse.spineBony.state.End += new Spine.AnimationState.StartEndDelegate(SpineEndEvent);

        _textCherry.text = Global._cherryCount.Value.ToString();
        _textBestBobus.text = "[FF5B01]BEST BONUS  [FFFFFF]" + bestSore;

        float timer = 0f;
        if (ManagerTool.instanse == null) {
            // 스테이지 진행 저장
            {
                // The payload starts with a comma before each value: stage 12, ex -1 and 30
                // cherries give ",12,-1,30".
                string data = string.Empty;
                data = data + "," + ManagerWorld._selectStage;
                data = data + "," + ManagerWorld._selectStageEx;
                data = data + "," + Global._cherryCount.Value;

                ManagerCommand.instanse.AddCommend("bonusGameReult.php", data, new CommandDelegate(CommandDelegate_GameClear), 0.5f);
            }



            // Waits with no timeout until the server reply has been received, whatever its
            // result code.
            while (true) {
                if (_sendCommand)
                    break;

                timer += Global._deltaTime;
                yield return null;
            }
        }

        // timer holds the time spent waiting, so the total pause is about one second but never
        // under 0.1 s; a reply after 0.3 s waits 0.7 s more.
        yield return new WaitForSeconds(Mathf.Max(1.0f - timer, 0.1f));

        // A tie counts as a new best: the label then shows this play's cherries and the badge is
        // shown.
        if (bestSore > Global._cherryCount.Value)
        {
            _textBestBobus.text = "[FF5B01]BEST BONUS  [FFFFFF]" + bestSore;
        }
        else
        {
            _textBestBobus.text = "[FF5B01]BEST BONUS  [FFFFFF]" + Global._cherryCount.Value;
            _best.gameObject.SetActiveRecursively(true);
        }
        yield return new WaitForSeconds(0.6f);
        UICamera.UnlockInput();
    }
    public void SpineEndEvent(Spine.AnimationState state, int trackIndex) {
        string animationName = state.GetCurrent(trackIndex).animation.name;
        if (animationName == "Clear_1_star" ||
           animationName == "Clear_2_star" ||
           animationName == "Clear_3_star") {
            GameObject.Destroy(ManagerGame.instanse.spineBony.gameObject);
            ManagerGame.instanse.spineBony = null;
        }
    }


    private void CommandDelegate_GameClear(int in_result, string in_data, int in_caching) {
        // Set before anything else, so Start continues whatever in_result is; the other fields
        // change only when the result is 1.
        _sendCommand = true;
        Protocol_GameResult protocol = JsonFx.Json.JsonReader.Deserialize<Protocol_GameResult>(in_data);

        if (in_result == 1) {
            Global._cherry = protocol.coin;

            bestSore = protocol.score;

            StageInfo stageInfo = null;

            // Finds the ex stage whose index and ex index match the selected stage.
            foreach (StageInfo stage in MonoSingleton<ManagerData>.Instance._myProfile._stageListEx)
            {
                if (stage._index == ManagerWorld._selectStage && stage._indexEx == ManagerWorld._selectStageEx)
                {
                    stageInfo = stage;
                    break;

                }
            }


            stageInfo._missionTs = Global.GetTime() + 86400; // 86400 = 60초 * 60분 * 24시 간 


            // The coin log and user info are sent only when the coin total changed.
            if (protocol.IsDifferenceCoin()) {
                MonoSingleton<ManagerGrowthy>.Instance.SendMoneyLogGrowthyData(BuyMoneyType.Cherry, protocol.GetPCoinDifference(), protocol.GetFrCoinDifference(), protocol.pcoin, protocol.frcoin, "G007", "Bonus");
                MonoSingleton<ManagerData>.Instance.SendUserInfoGrowthyData(protocol, true);
            }
        }
    }




    void OnDestroy() {
        if (_particle != null) {
            GameObject.Destroy(_particle);
            _particle = null;
        }

        instance = null;
    }

    /// <summary>
    /// Any scene load removes this window through the menu manager.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        ManagerMenu.instance.DestroyWindow(this);
    }

    /// <summary>
    /// Starts the loading spine to return to "Menu".
    /// </summary>
    void BtnOk() {
        Loading._loadScreenName = "Menu";
        Instantiate(Global._instanse._spineLoading);
    }

}
