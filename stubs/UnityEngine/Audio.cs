// Stand-in for UnityEngine's AudioSource and AudioClip, written from the calls in src/. The speakers are
// Console.Out: a line for each music start and each one-shot.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>A silent placeholder clip for the host; only its name is heard.</summary>
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Print("music", clip, volume);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) Print("sfx", clip, volume * volumeScale);
        }

        private void Print(string kind, AudioClip played, float loudness) =>
            Console.Out.WriteLine($"[sound] {kind} {played.name} (volume {Fmt.F(loudness)}, pitch {Fmt.F(pitch)}{(mute ? ", muted" : "")})");
    }
}
