// Stand-in for UnityEngine.Coroutine: a running IEnumerator, with nested routines on a stack and
// the instruction it waits on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal bool Ready()
        {
            if (steppedFrame == Time.frameCount) return false;
            if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingOn is WaitForSecondsRealtime) return Time.unscaledTime >= resumeAt;
            if (waitingOn is Coroutine c) return c.done;
            if (waitingOn is AsyncOperation op) return op.isDone;
            // Any other yielded value, WaitForEndOfFrame included, resumes on a later frame here,
            // since steppedFrame blocks the current one. Unity resumes WaitForEndOfFrame at the
            // end of the same frame.
            return true;
        }

        /// <summary>
        /// Runs the routine to its next yield; a yielded IEnumerator runs nested, at once.
        /// </summary>
        internal void Step()
        {
            steppedFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Engine.Report(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingOn = current;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (current is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
            done = true;
        }
    }
}
