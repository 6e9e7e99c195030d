/*
 * Plays a chain of scale tweens on tweenTarget, where segment i animates from scales[i] to
 * scales[i+1] over durations[i]. Each finish callback starts the next segment, and after the last
 * one OnFinish runs. SetScalesAndDurations must be called before StartTween, and durations needs
 * at least one entry fewer than scales.
 */
using UnityEngine;

public class TweenScaleSequence : MonoBehaviour
{
    public delegate void OnFinishDelegate();

    public Transform tweenTarget = null;

    private TweenScale mTweenScale;
    private Vector3[] mScales;
    private float[] mDurations;
    private UITweener.Style mStyle;
    private int mTweenScaleIndex = 0;

    public OnFinishDelegate OnFinish { get; set; }

    void Awake()
    {
        InitTweenTargetIfNeeded();
    }

    private void InitTweenTargetIfNeeded()
    {
        if (tweenTarget == null)
        {
            tweenTarget = this.transform;
        }
    }

    public void StartTween()
    {
        mTweenScaleIndex = 0;
        StartTweenScale();
    }

    private void StartTweenScale()
    {
        if (mTweenScale == null)
        {
            InitTweenTargetIfNeeded();
            // The TweenScale is fetched or added only once, and its finish callback is bound by
            // the method name OnFinished, so renaming that method breaks the chain.
            mTweenScale = GetComponent<TweenScale>(tweenTarget.gameObject);
            mTweenScale.onFinished.Add(new EventDelegate(this, "OnFinished"));
        }
        mTweenScale.enabled = true;
        mTweenScale.from = mScales[mTweenScaleIndex];
        mTweenScale.to = mScales[mTweenScaleIndex + 1];
        mTweenScale.duration = mDurations[mTweenScaleIndex];
        mTweenScale.style = mStyle;
        // ResetToBeginning restarts progress, so the reused tween replays from the new from value.
        mTweenScale.ResetToBeginning();
        mTweenScale.enabled = true;
    }

    public void Stop()
    {
        mTweenScale.enabled = false;
    }

    /// <summary>
    /// This overload leaves the previously set style in place.
    /// </summary>
    public void SetScalesAndDurations(Vector3[] scales, float[] durations)
    {
        mScales = scales;
        mDurations = durations;
    }

    public void SetScalesAndDurations(Vector3[] scales, float[] durations, UITweener.Style style)
    {
        mScales = scales;
        mDurations = durations;
        mStyle = style;
    }

    /// <summary>
    /// When tween of scale is finished
    /// </summary>
    private void OnFinished()
    {
        mTweenScaleIndex++;
        // With three scales, the segments are 0→1 and 1→2. After the second, the index is 2, which
        // is not below 2, so OnFinish fires.
        if (mScales != null && mTweenScaleIndex < mScales.Length - 1)
        {
            StartTweenScale();
        }
        else if (OnFinish != null)
        {
            OnFinish();
        }
    }

    /// <summary>
    /// Returns the existing component of type T, adding one first when the object has none.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            return go.AddComponent<T>();
        }
        return comp;
    }
}
