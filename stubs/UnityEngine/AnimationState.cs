// Stand-in for UnityEngine.AnimationState: one clip's time and speed.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationState
    {
        public string name;
        /// <summary>
        /// Writable here; in Unity length is read-only.
        /// </summary>
        public float length = 1f;
        public float time;
        public float speed = 1f;
        public bool enabled;

        public float normalizedTime { get { return time / length; } set { time = value * length; } }

        public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
    }
}
