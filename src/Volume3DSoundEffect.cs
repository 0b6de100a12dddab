/*
 * Sets this object's AudioSource volume to the effects volume setting on enable and whenever
 * UpdateSoundVolume is called.
 */
using UnityEngine;

public class Volume3DSoundEffect : MonoBehaviour {

    private void OnEnable() {
        GetComponent<AudioSource>().volume=GameManagerScript.Instance.settings.EffectsVolume;
    }

    public void UpdateSoundVolume() {
        GetComponent<AudioSource>().volume=GameManagerScript.Instance.settings.EffectsVolume;
    }
}
