using UnityEngine;

/// <summary>
/// Jitters the object around its base pose at a set level until the time runs out or
/// BackToBasePos is called.
/// </summary>
public class ObjectLevelShaker : MonoBehaviour
{
    private Vector3 basePosition;
    private Quaternion baseRotation;

    private bool shaking;
    private float shake;
    private float shakeAmount;
    private float rotationAmount;
    private float decreaseFactor;

    void Awake()
    {
        basePosition = transform.localPosition;
        baseRotation = transform.rotation;
    }

    void Update()
    {
        if (shaking)
        {
            if (shake > 0)
            {
                transform.localPosition = basePosition + Random.insideUnitSphere * shakeAmount;
                transform.rotation = baseRotation;
                transform.Rotate(0, 0, Random.Range(-rotationAmount, rotationAmount));
                // A decrease factor of 0 keeps the shake going until it is replaced or stopped.
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                BackToBasePos();
            }
        }
    }

    /// <summary>
    /// Parameters: duration, offset radius, rotation in degrees, and how fast the duration runs
    /// out per second.
    /// </summary>
    public void Shake(float[] parameters)
    {
        shake = parameters[0];
        shakeAmount = parameters[1];
        rotationAmount = parameters[2];
        decreaseFactor = parameters[3];
        shaking = true;
    }

    public void BackToBasePos()
    {
        shaking = false;
        transform.localPosition = basePosition;
        transform.rotation = baseRotation;
    }
}
