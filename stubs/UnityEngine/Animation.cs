// Stand-in for UnityEngine.Animation (legacy): named states whose time runs while they play.
// Play is what the game shows on screen, so it prints a line; CrossFade and Stop stay silent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, length = clip == null ? 1f : clip.length });
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            Engine.Print(gameObject, "plays " + animation);
            foreach (AnimationState other in states) other.enabled = false;
            s.time = 0f;
            s.enabled = true;
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            AnimationState s = this[animation];
            if (s == null) return;
            foreach (AnimationState other in states) other.enabled = false;
            s.enabled = true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) s.enabled = false;
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states)
                if (s.enabled) s.time += dt * s.speed;
        }
    }
}
