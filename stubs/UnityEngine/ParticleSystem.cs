// Stand-in for UnityEngine.ParticleSystem: a start colour and how long the effect is alive.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        public bool playOnAwake = true;
        float playedAt = -1f;

        internal override void OnEngineActivated()
        {
            if (playOnAwake) Play();
        }

        public void Play() { playedAt = Time.time; }

        /// <summary>
        /// IsAlive turns false at once here; in Unity, Stop leaves live particles to finish.
        /// </summary>
        public void Stop() { playedAt = -1f; }

        public bool isPlaying { get { return IsAlive(); } }

        public bool IsAlive()
        {
            return playedAt >= 0f && (loop || Time.time - playedAt < duration + startLifetime);
        }
    }
}
