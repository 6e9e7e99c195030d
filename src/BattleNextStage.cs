/*
 * Shows a stage banner, publishes it through a static `instance`, and destroys it 0.05 seconds
 * before its TweenScale duration ends. Awake caches the tween so that the Start coroutine can read
 * its duration, and OnDestroy clears `instance`.
 */
using UnityEngine;
using System.Collections;

public class BattleNextStage : MonoBehaviour
{
    public static BattleNextStage instance = null;

    public UILabel _textStage;
    [System.NonSerialized]
    public TweenScale _tScale;
    // Use this for initialization

    void Awake()
    {
        instance = this;
        _tScale = GetComponent<TweenScale>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(_tScale.duration - 0.05f);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        instance = null;
    }
} 
