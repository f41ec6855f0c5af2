// Stand-in for UnityEngine's audio: AudioClip, AudioSource (prints what it plays), AudioListener.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Play queues the source, and Flush, run on a later Play, a Stop, a clip change or a disable,
    /// prints each queued clip's name.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        static List<AudioSource> pending = new List<AudioSource>();
        AudioClip c;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1, pitch = 1;
        [NonSerialized] bool playing;
        [NonSerialized] double endsAt;
        public AudioClip clip { get { return c; } set { Flush(); c = value; } }
        public bool isPlaying { get { return playing && (loop || Time.timeD < endsAt); } }
        public void Play()
        {
            Flush();
            if (!Alive(c) || !live) return;
            playing = true;
            endsAt = Time.timeD + c.length / Math.Max(0.01f, Math.Abs(pitch));
            pending.Add(this);
        }
        /// <summary>
        /// Unlike Unity, this overload ignores the delay.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (Alive(clip) && live) EngineHost.Print("sound: " + clip.name); }
        public void Stop() { Flush(); playing = false; }
        internal override void EngineEnable() { if (playOnAwake && Alive(c)) Play(); }
        internal override void EngineDisable() { Flush(); playing = false; }
        internal static void Flush()
        {
            if (pending.Count == 0) return;
            AudioSource[] l = pending.ToArray(); pending.Clear();
            foreach (AudioSource s in l) if (Alive(s.c)) EngineHost.Print((s.loop ? "music: " : "sound: ") + s.c.name);
        }
        internal static void Reset() { pending.Clear(); }
    }
}
