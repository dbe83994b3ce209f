// Stand-in for LeanTween's LTDescr: one running tween of a GameObject's local rotation.
using System;
using UnityEngine;

public class LTDescr
{
    public readonly GameObject gameObject;
    readonly Quaternion from;
    readonly Quaternion to;
    readonly float time;
    float passed;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;
    internal bool done;

    /// <summary>
    /// Each call builds a new LTDescr in this stub, whereas LeanTween keeps its descriptors in a
    /// fixed pool and recycles one once its tween ends.
    /// </summary>
    internal LTDescr(GameObject gameObject, Quaternion to, float time)
    {
        this.gameObject = gameObject;
        from = gameObject.transform.localRotation;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Advances by dt; returns true once the tween has finished (onComplete has run).</summary>
    internal bool Advance(float dt)
    {
        if (done) return true;
        if (gameObject == null) { done = true; return true; }
        passed += dt;
        float t = time > 0 ? Mathf.Clamp01(passed / time) : 1f;
        gameObject.transform.localRotation = Quaternion.Slerp(from, to, Ease(t));
        if (t < 1f) return false;
        done = true;
        if (onComplete != null) onComplete();
        return true;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default: return t;
        }
    }
}
