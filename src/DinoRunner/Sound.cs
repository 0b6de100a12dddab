/*
 * Component that tags an audio clip with a sound type and name.
 */
using UnityEngine;

namespace DinoRunner {
    public class Sound : MonoBehaviour {
        public SoundTypes SoundType;
        public SoundNames Name;
        public AudioClip AudioClip;
    }
}
