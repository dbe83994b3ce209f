// Stand-in for UnityEngine.WaitForSecondsRealtime: resumes after unscaled time passes.
namespace UnityEngine
{
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
