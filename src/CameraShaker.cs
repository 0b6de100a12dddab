/*
 * Shakes a camera transform around the position it had when this component was enabled, with
 * strength and decay supplied as a three-value list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraShaker : MonoBehaviour {

    public Transform camTransform;
    
    public float shake = 0;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;

    public float decreaseFactor = 1;

    bool makeShake = false;
    Vector3 originalPos;

    void OnEnable() {
        originalPos = camTransform.localPosition;
    }

    void Shake(IList<float> array) {
        // Expects at least three values: the remaining shake, the offset radius and the decay
        // rate.
        shake = array[0];
        shakeAmount = array[1];
        decreaseFactor = array[2];
        makeShake = true;
        if (GameManagerScript.Instance.settings.CameraShakeEnabled) { StartCoroutine("MakeShake"); }
        
    }

    public void StopShake() {
        StopCoroutine("MakeShake");
        if (makeShake) camTransform.localPosition = originalPos;
        makeShake = false;
    }

    IEnumerator MakeShake() {
        if (makeShake) {
            while (shake > 0) {
                float shakeTime = Time.realtimeSinceStartup;
                yield return new WaitForSeconds(0.05f);
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                // Drains shake by real elapsed time times decreaseFactor; e.g. 0.5 with a factor
                // of 1 lasts about half a second, some ten steps.
                shake -= (Time.realtimeSinceStartup - shakeTime) * decreaseFactor;

            }
            camTransform.localPosition = originalPos;
            makeShake = false;
        }
    }
}
