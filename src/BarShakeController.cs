/*
 * Shakes an object harder as a bar nears its maximum. ShakeActive turns a polling loop on or off.
 * Each pass, about once a second, reads the bar, scales shake strength by how far the value sits
 * above 95, and hands that to the shaker, or returns the shaker to its base position when off.
 */
using UnityEngine;
using System.Collections;

public class BarShakeController : MonoBehaviour 
{

    IBar bar;
    ObjectLevelShaker shaker;
    float barValue;
    float barMax;

    bool isShakeActive;

    float shakeAmount = 0.1f;
    float rotationAmount = 0.5f;

    void Awake()
    {
        // BarScript is used when both it and a Slider are present.
        if(GetComponent<BarScript>() != null)
        {
            bar = GetComponent<BarScript>();
        }
        else if(GetComponent<Slider>() != null)
        {
            bar = GetComponent<Slider>();
        }

        shaker = GetComponent<ObjectLevelShaker>();
    }

    /// <summary>
    /// Starts one polling loop only when turning on from off, so repeated calls add no extra loops;
    /// turning off, or being inactive, stops the loop, stores off and resets the shaker.
    /// </summary>
    public void ShakeActive(bool value)
    {
        if(value && gameObject.activeInHierarchy)
        {
            if(!value.Equals(isShakeActive))
            {
                isShakeActive = value;
                StartCoroutine(ShakeLevelUpdate(1));
            }
        }
        else
        {
            isShakeActive = false;
            StopAllCoroutines();
            StopShaker();
        }
    }

    IEnumerator ShakeLevelUpdate(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Example: current 97.5 and max 100 give 2.5 / 5, so shake 0.05 and rotation 0.25. Values
        // at or below 95 clamp to zero and give no shake.
        barValue = bar.CurrentValue - 95;
        barMax = bar.MaxValue - 95;

        barValue = Mathf.Clamp(barValue, 0, 100);
        barMax = Mathf.Clamp(barMax, 0, 100);
        shakeAmount = 0.1f * (barValue / barMax);
        rotationAmount = 0.5f * (barValue / barMax);

        if(isShakeActive)
        {
            shaker.Shake(new float[4] { 2, shakeAmount, rotationAmount, 0 });
            // Each pass starts the next with the same wait until isShakeActive turns false or
            // ShakeActive stops the coroutines.
            StartCoroutine(ShakeLevelUpdate(wait));
        }
        else
        {
            StopShaker();
        }
    }

    void StopShaker()
    {
        shaker.BackToBasePos();
    }

}
