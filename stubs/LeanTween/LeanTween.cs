// Stand-in for LeanTween: tweens a GameObject's local rotation over time. Tweens advance each
// frame (scaled time) from a hidden runner object created on first use.
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    static LeanTween()
    {
        Engine.OnReset += () => { tweens.Clear(); runner = null; };
    }

    /// <summary>Tweens still running.</summary>
    public static int Count { get { return tweens.Count; } }

    /// <summary>Rotates go's localRotation to Quaternion.Euler(to) over time seconds.</summary>
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        if (runner == null)
            runner = new GameObject("~LeanTween").AddComponent<LeanTweenRunner>();
        var d = new LTDescr(go, Quaternion.Euler(to), time);
        tweens.Add(d);
        return d;
    }

    /// <summary>Stops every tween of go; their onComplete does not run.</summary>
    public static void cancel(GameObject go)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
            if (tweens[i].gameObject == go)
            {
                tweens[i].done = true;
                tweens.RemoveAt(i);
            }
    }

    internal static void Update(float dt)
    {
        // A copy, since onComplete may start or cancel tweens.
        foreach (var d in tweens.ToArray())
            if (d.Advance(dt)) tweens.Remove(d);
    }
}
