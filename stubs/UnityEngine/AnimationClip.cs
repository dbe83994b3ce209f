// Stand-in for UnityEngine.AnimationClip: a named length of animation.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }
}
