// Stand-in for UnityEngine.AudioClip: a named sound of some length (silent in this build).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }
}
