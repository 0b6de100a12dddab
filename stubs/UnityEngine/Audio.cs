// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener (hold what is set; no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public bool ignoreListenerPause { get; set; }
        public AudioClip clip { get; set; }

        /// <summary>
        /// isPlaying stays true until Stop; Unity clears it when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
