// Stand-in for UnityEngine's animation, audio, particles and video (Animator, Animation, Animations.Axis,
// AudioSource, AudioClip, Audio.AudioMixer, ParticleSystem, Video.VideoPlayer/VideoClip): only what the game
// calls. Nothing plays; each but the particle system keeps what it was told so a run can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        /// Host: the bool parameters as last set, by name.
        public Dictionary<string, bool> Bools { get; } = new Dictionary<string, bool>();

        /// Host: every trigger set, by name, in order.
        public List<string> Triggers { get; } = new List<string>();

        /// <summary>A fixed number for a parameter name (FNV-1a), remembered so the name can be read back.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                hashNames[hash] = name;
                return hash;
            }
        }

        private static string NameOf(int id) { return hashNames.TryGetValue(id, out string name) ? name : id.ToString(); }

        public void SetBool(string name, bool value) { Bools[name] = value; }

        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }

        public void SetTrigger(string name) { Triggers.Add(name); }

        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
    }

    public class Animation : Behaviour
    {
        /// Host: how many times Play was called.
        public int PlayCount { get; private set; }

        public void Play() { PlayCount++; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing: a source records each clip it starts (a disabled or inactive source, or a
    /// missing clip, plays nothing, as in Unity).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        /// Host: every clip this source started, by Play or PlayOneShot, in order.
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void Play() { Record(clip); }

        public void PlayOneShot(AudioClip clip) { Record(clip); }

        private void Record(AudioClip played)
        {
            if (played != null && isActiveAndEnabled) Played.Add(played);
        }
    }

    /// <summary>Nothing is drawn, so playing shows nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}

namespace UnityEngine.Animations
{
    [System.Flags]
    public enum Axis
    {
        X = 1,
        Y = 2,
        Z = 4
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed parameters' values as set.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>Seconds. Host: settable here (Unity's is read from the file).</summary>
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }

        public string url { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }
}
