// Stand-in for UnityEngine.AudioSource: plays clips in time; there is no sound device.
namespace UnityEngine
{
    /// <summary>
    /// Play sets only a timer: isPlaying stays true for clip length over pitch, or forever when
    /// looping.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        float playedAt = -1f;
        float playLength;

        public bool isPlaying { get { return playedAt >= 0f && (loop || Time.time - playedAt < playLength); } }

        public void Play()
        {
            playedAt = Time.time;
            playLength = clip == null ? 0f : clip.length / Mathf.Max(pitch, 0.01f);
        }

        public void Stop() { playedAt = -1f; }
    }
}
