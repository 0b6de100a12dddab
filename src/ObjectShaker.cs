/*
 * Jitters objTransform around the pose it had when this component was enabled, and can also rotate
 * it at random around Z. A shake is started by Shake, often through SendMessage. It lasts until
 * the shake value, lowered by deltaTime times decreaseFactor each frame, reaches 0. At the end the
 * pose is restored, and the object is destroyed if destroyAfter is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectShaker : MonoBehaviour
{
    public Transform objTransform;
    public bool shakeEnabled;
    public bool shakeRotationEnabled = false;
	public bool destroyAfter;

    private Vector3 originalPos;
    private Quaternion originalRotation;

    public float shake = 2f;
    public float shakeAmount = 0.1f; 
    public float rotationAmount = 10f;
    public float decreaseFactor = 1;

    void OnEnable()
    {
        // Position is stored local and rotation world. Anything that moves the object while
        // enabled is undone when a shake ends.
        originalPos = objTransform.localPosition;
        originalRotation = objTransform.rotation;
    }

    void Update()
    {
        if (shakeEnabled)
        {
            if (shake > 0)
            {
                objTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                if (shakeRotationEnabled)
                {
                    // Resetting before each random turn keeps the angle within ±rotationAmount
                    // instead of building up frame to frame.
                    objTransform.rotation = originalRotation;
                    objTransform.Rotate(0, 0, Random.Range(-rotationAmount, rotationAmount));
                }
                // For example, shake 5 with decreaseFactor 1 lasts 5 seconds.
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                shakeEnabled = false;
                objTransform.localPosition = originalPos;
                objTransform.rotation = originalRotation;
				if (destroyAfter) {
					Destroy(gameObject);
				}
            }
        }
    }

    void Shake(IList<float> array)
    {
        // Order is duration, amount and decrease factor. A float[] sent through SendMessage fits
        // this IList<float> parameter.
        this.shake = array[0];
        shakeAmount = array[1];
        decreaseFactor = array[2];
        shakeEnabled = true;
    }
}
