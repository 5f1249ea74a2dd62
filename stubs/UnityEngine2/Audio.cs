// Stand-in for the Unity engine (UnityEngine): audio clips and sources (no sound device; sources record what they play).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int samples, frequency;

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    // One Play or PlayOneShot call as it was heard (or not) at that moment.
    public struct AudioPlay
    {
        public AudioClip clip;
        public bool oneShot;
        public bool mute;
        public float volume;
        public bool audible => !mute && volume > 0f && clip != null;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;

        public List<AudioPlay> Played { get; } = new List<AudioPlay>();

        bool playing;
        float startedAt;

        // Playing from Play() until the clip's length has passed in real time, unless looping or stopped.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || !enabled || !gameObject.activeInHierarchy) return false;
                return loop || Time.unscaledTime - startedAt < clip.length;
            }
        }

        public void Play()
        {
            if (!CanPlay()) return;
            playing = true;
            startedAt = Time.unscaledTime;
            Played.Add(new AudioPlay { clip = clip, oneShot = false, mute = mute, volume = volume });
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!CanPlay()) return;
            Played.Add(new AudioPlay { clip = clip, oneShot = true, mute = mute, volume = volume * volumeScale });
        }

        public void Stop()
        {
            playing = false;
        }

        bool CanPlay()
        {
            if (enabled && gameObject.activeInHierarchy) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }
    }
}
