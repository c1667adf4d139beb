// Stand-in for NGUI's tweeners (UITweener, TweenAlpha, TweenPosition, TweenScale) and
// EventDelegate: a tweener plays when enabled, over duration on unscaled time, and at its end
// calls each entry of its onFinished list.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mTarget != null) Engine.Call(mTarget, mMethodName);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField] private float mFactor;
    [SerializeField] private float mDirection = 1f;
    private bool mStarted;
    private float mDelayLeft;

    private void Update()
    {
        // Always unscaled frame time here; NGUI's UITweener can run on scaled time when its
        // ignoreTimeScale is turned off, which this stub does not offer.
        float dt = Time.unscaledDeltaTime;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        // Every tweener stops after one pass here; NGUI's UITweener can also loop or ping-pong by
        // its style.
        if (!finished) return;
        enabled = false;
        foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    [Obsolete("Use PlayForward() instead")]
    public void Play() { Play(true); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    internal void Restart()
    {
        mStarted = false;
        mDirection = 1f;
        mFactor = 0f;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    [SerializeField] private float mAlpha = 1f;

    public float value
    {
        // Without a UIWidget the alpha is only kept in mAlpha; NGUI's TweenAlpha also drives a
        // UIPanel's alpha and other renderers.
        get { UIWidget w = gameObject.FindComponent<UIWidget>(); return w != null ? w.alpha : mAlpha; }
        set { mAlpha = value; UIWidget w = gameObject.FindComponent<UIWidget>(); if (w != null) w.alpha = value; }
    }

    protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

    /// <summary>Fades from the current alpha to the given one, reusing the object's tweener (and its onFinished).</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = go.FindComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        comp.from = comp.value;
        comp.to = alpha;
        comp.duration = duration;
        comp.Restart();
        if (duration <= 0f)
        {
            comp.value = alpha;
            comp.enabled = false;
            return comp;
        }
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}
