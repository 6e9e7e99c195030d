/*
 * Animates a treasure sprite that pops in, bounces, flies to a spot beside the pause button and
 * becomes the treasure icon, all in a Start coroutine. Each phase runs on its own timer driven by
 * Global._deltaTime.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour 
{
    UISprite _sprite;

    private IEnumerator Start()
    {
        _sprite = GetComponent<UISprite>();

        var pos = _sprite.cachedTransform.localPosition;
        var timer = 0f;
        // The sprite starts 50 units above its resting place and grows from scale zero over a
        // quarter second.
        _sprite.cachedTransform.localPosition = pos + Vector3.up * 50;

        while (true)
        {
            timer += Global._deltaTime * 4;
            if (timer > 1)
            {
                _sprite.cachedTransform.localScale = Vector3.one;
                break;
            }
            _sprite.cachedTransform.localScale = Vector3.one * timer;

            yield return null;
        }

        AudioClip audioReward = Global.GetAudioBattle(19);
        if (audioReward != null)
        {
            Global.AudioPlay(audioReward,AudioPriority.eSystem);
        }

        timer = 0;
        while (true)
        {
            timer += Global._deltaTime;
            if (timer > 1)
            {
                break;
            }
            // Damped bounce: height 50 * |cos(3πt)| / e^(2.5t) touches down at t = 1/6, 1/2 and
            // 5/6 and peaks near 21.7 at t = 1/3.
            _sprite.cachedTransform.localPosition = pos + Vector3.up*50 * Mathf.Abs(Mathf.Cos(3*timer*Mathf.PI)) / Mathf.Exp(timer * 2.5f);

            yield return null;
        }

        timer = 0;
        var startsPos = _sprite.cachedTransform.position;
        // The target moves left by 0.1 for each entry in ManagerBattle's treasure list, so
        // collected items line up beside the pause button.
        var targetPos = ManagerGameUI.instanse._btnPause.transform.position + new Vector3(-0.03f - ManagerBattle.instance._treasureList.Count * 0.1f, 0.03f, 0);
        while (true)
        {
            timer += Global._deltaTime*3;
            if (timer > 1)
            {
                break;
            }
            _sprite.cachedTransform.position = Vector3.Lerp(startsPos, targetPos, Mathf.Sin(Global.PI90 * timer));
            // The flight lasts a third of a second, eased by the sine curve, and shrinks the
            // sprite to half size.
            _sprite.cachedTransform.localScale = Vector3.one*(1-timer*0.5f);

            yield return null;
        }

        _sprite.spriteName = "treasureicon";
        _sprite.MakePixelPerfect();
    }
}
