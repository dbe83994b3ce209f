// Stand-in for EZ GUI's UIPanelBase: a panel that is brought in (shown) or dismissed (hidden) by a
// short transition. No renderer here: a change of shown state prints "[name] shown" / "[name] hidden".
using System.Collections;
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
    public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

    /// <summary>Deactivate the GameObject when a dismiss transition completes.</summary>
    public bool deactivateAllOnDismiss;
    /// <summary>Seconds (unscaled) of BringIn/Dismiss; the Back variants take a tenth of it.</summary>
    public float transitionDuration = 0.3f;

    [SerializeField] bool shown;
    TransitionCompleteDelegate tempDelegates;
    EZTransition running;

    /// <summary>Whether the panel is brought in. Setting it marks the starting state without printing.</summary>
    public bool IsShown { get { return shown; } set { shown = value; } }
    /// <summary>True while a transition runs.</summary>
    public void BringIn() { Show(false); }
    public void BringInBack() { Show(true); }
    public void Dismiss() { Hide(false); }
    public void DismissBack() { Hide(true); }

    /// <summary>Called once when the next transition completes, then dropped.</summary>
    public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
    {
        tempDelegates += del;
    }

    void Show(bool fast)
    {
        gameObject.SetActive(true);
        if (!shown) Engine.Print(gameObject, "shown");
        shown = true;
        StartTransition(new EZTransition(fast ? "BringInBack" : "BringIn", true, Duration(fast)));
    }

    void Hide(bool fast)
    {
        if (shown) Engine.Print(gameObject, "hidden");
        shown = false;
        StartTransition(new EZTransition(fast ? "DismissBack" : "Dismiss", false, Duration(fast)));
    }

    float Duration(bool fast) { return fast ? transitionDuration * 0.1f : transitionDuration; }

    // A new transition replaces a running one; delegates added meanwhile fire when the new one ends.
    void StartTransition(EZTransition t)
    {
        running = t;
        if (gameObject.activeInHierarchy) StartCoroutine(RunTransition(t));
        else Complete(t);
    }

    // Going inactive stops the coroutine, so a running transition completes at once.
    void OnDisable()
    {
        if (running != null && !gameObject.activeInHierarchy) Complete(running);
    }

    IEnumerator RunTransition(EZTransition t)
    {
        yield return new WaitForSecondsRealtime(t.duration);
        if (running == t) Complete(t);
    }

    void Complete(EZTransition t)
    {
        running = null;
        if (!t.bringIn && deactivateAllOnDismiss) gameObject.SetActive(false);
        var del = tempDelegates;
        tempDelegates = null;
        if (del != null) del(this, t);
    }
}
