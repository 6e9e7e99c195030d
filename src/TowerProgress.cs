/*
 * A stage progress bar that flips shut, updates its labels and marker for the current state, and
 * flips open again. Reflesh starts CoReflesh, which first squashes the Y scale to zero. It then
 * sets the area name, flower sprites, marker position and clear count from _state, chapterIndex,
 * playStageIndex, secondClearCount and maxStageIndex, and finally grows the scale back to one.
 * Callers set those fields before calling Reflesh.
 */
using UnityEngine;
using System.Collections;

public class TowerProgress : MonoBehaviour 
{
	public UILabel _textStage;
	public UILabel _textStageClearcount;
	public UISprite _flower01;
	public UISprite _flower02;
	public UISprite _point;
    public UISprite _hard;
	
	[System.NonSerialized]
	public BattleStageState _state = BattleStageState.ePlay;
	[System.NonSerialized]
	public int chapterIndex;
	[System.NonSerialized]
	public int stageIndex;
	[System.NonSerialized]
	public int maxStageIndex;
	[System.NonSerialized]
	public int secondClearCount = 0;
    public int playStageIndex;

    public void Reflesh()
    {
        StartCoroutine(CoReflesh());
    }

    private IEnumerator CoReflesh()
    {
        float timer = 0;

        float scale = 1;
        while (true)
        {
            // Scale drops at 7 per second, so each half of the flip takes about 0.14 seconds.
            scale -= Global._deltaTime*7;
            transform.localScale = new Vector3(1, scale, 1);

            if (scale <= 0)
                break;

            yield return null;
        }

        // Chapter numbers are shown one-based, and Japanese uses a larger font size.
        if (Global.systemLanguage == CurrLang.eJapan)
        {
			_textStage.text = "ぼうけん " + (chapterIndex + 1).ToString();
			_textStage.fontSize = 28;
        }
        else
        {
            _textStage.text = "Area " + (chapterIndex + 1).ToString();
        }

        // The hard marker is hidden first and turned back on only in the two round states.
        _hard.gameObject.SetActive(false);

        if (_state == BattleStageState.ePlay)
        {
            _flower01.spriteName = "battle_step1";
            _flower02.spriteName = "battle_step2";
            
            _flower01.MakePixelPerfect();
            _flower02.MakePixelPerfect();

            // maxStageIndex must not be zero.
            var pointX = 47f * playStageIndex / maxStageIndex;

            // The marker's x is 47 * playStageIndex / maxStageIndex; stage 3 of 6 gives 23.5.
            _point.transform.localPosition = new Vector3(pointX, -8.62f, 0);
            _textStageClearcount.text = playStageIndex+"/" + maxStageIndex;
        }
        else if (_state == BattleStageState.eFirstRound)
        {
            _flower01.spriteName = "battle_step2";
            _flower02.spriteName = "battle_step3";

            _flower01.MakePixelPerfect();
            _flower02.MakePixelPerfect();

            // In the round states the marker follows secondClearCount instead of playStageIndex.
            var pointX = 47f * secondClearCount / maxStageIndex;

            _point.transform.localPosition = new Vector3(pointX, -8.62f, 0);
            _textStageClearcount.text = secondClearCount + "/" + maxStageIndex;

            _hard.gameObject.SetActive(true);
        }
        else if (_state == BattleStageState.eSecondRound)
        {
            _flower01.spriteName = "battle_step2";
            _flower02.spriteName = "battle_step3";

            _flower01.MakePixelPerfect();
            _flower02.MakePixelPerfect();


            var pointX = 47f * secondClearCount / maxStageIndex;

            _point.transform.localPosition = new Vector3(pointX, -8.62f, 0);
            // The second round always shows full completion in the label, while the marker still
            // follows secondClearCount.
            _textStageClearcount.text = maxStageIndex + "/" + maxStageIndex;

            _hard.gameObject.SetActive(true);
        }

        while (true)
        {
            // Scale grows back from its final value at or just below zero, and is set to exactly
            // one once it reaches one.
            scale += Global._deltaTime * 7;
            transform.localScale = new Vector3(1, scale, 1);

            if (scale >= 1)
            {
                transform.localScale = Vector3.one;
                break;
            }

            yield return null;
        }

        yield return null;
    }
}
