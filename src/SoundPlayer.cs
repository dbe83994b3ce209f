using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a player's sound effects and the music. Effects are the clips named after their
/// ClipType ("STEPS", "STEPS_2", ...); musics are indexed by MusicType. The saved MusicOn and
/// SoundsOn switches are read at each play.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public AudioSource effectsSource;
    public AudioSource musicSource;
    public AudioClip[] clips;
    public AudioClip[] musics;

    protected int playerId;
    protected ClipType currentClip;
    protected MusicType currentMusic;

    public void Initialize(int playerId)
    {
        this.playerId = playerId;
    }

    public bool IsPlaying(ClipType type)
    {
        return effectsSource.isPlaying && currentClip == type;
    }

    /// <summary>
    /// ind picks one of the type's clips; -1 picks one at random. Online, only the local player's
    /// (seat 0) effects are heard.
    /// </summary>
    public void playClip(ClipType type, int ind = -1)
    {
        if (SaveManager.GetIntValue(IntKeys.SoundsOn, 1) == 0)
            return;
        if (playerId != 0 && GameManager.Instance.GameMode == GameMode.Online)
            return;

        List<AudioClip> found = new List<AudioClip>();
        foreach (AudioClip clip in clips)
        {
            if (clip.name == type.ToString() || clip.name.StartsWith(type + "_"))
                found.Add(clip);
        }
        if (found.Count == 0)
            return;

        currentClip = type;
        effectsSource.clip = (ind >= 0 && ind < found.Count) ? found[ind] : found[Random.Range(0, found.Count)];
        effectsSource.Play();
    }

    /// <summary>
    /// A music already playing goes on; with music switched off it stops.
    /// </summary>
    public void playMusic(MusicType type)
    {
        if (SaveManager.GetIntValue(IntKeys.MusicOn, 1) == 0)
        {
            musicSource.Stop();
            return;
        }
        if (musicSource.isPlaying && currentMusic == type)
            return;

        currentMusic = type;
        musicSource.clip = musics[(int)type % musics.Length];
        musicSource.loop = true;
        musicSource.Play();
    }
}
