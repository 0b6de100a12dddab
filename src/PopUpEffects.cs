/*
 * Plays an exit poof and a pause sound while the popup is enabled, and stops the sound when it is
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class PopUpEffects : MonoBehaviour
{
    public float speed = 30;
    bool shaked = false;
    ParticleSystem poofEffect;

    void OnEnable()
    {
        poofEffect = transform.Find("ExitPoof").GetComponent <ParticleSystem> ();
        poofEffect.Play();

        GameManagerScript.Instance.PlayPauseSoundEffect(DinoRunner.SoundNames.StoneTableStrike);
        
    }
    void OnDisable()
    {
        GameManagerScript.Instance.StopPauseSoundEffect();
    }

    IEnumerator Broke(float delay)
    {
        float start = 0;
        start += IndependentTime.deltaTime;
        while (start < delay)
        {
            yield return null;
            start += IndependentTime.deltaTime;
        }
    }

    void Update()
    {
        // Advances the particles by hand with IndependentTime.deltaTime; restart is false, so each
        // frame adds time to the running simulation.
        poofEffect.Simulate(IndependentTime.deltaTime, true, false);
    }

}
