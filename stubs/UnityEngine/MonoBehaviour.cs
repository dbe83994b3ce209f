// Stand-in for UnityEngine.MonoBehaviour: scripts with coroutines and delayed calls by name; the
// engine loop (Engine) calls their Awake, OnEnable, Start, Update, LateUpdate and OnDestroy.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Offers fewer members than Unity's MonoBehaviour: StopAllCoroutines, InvokeRepeating and
    /// CancelInvoke are absent, so only single delayed calls and per-coroutine stops exist here.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;
        internal System.Action updateCall;
        internal System.Action lateUpdateCall;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.Runs(routine)); }

        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }
}
