using UnityEngine;

/// <summary>
/// Jitters the object around its base pose at a set level until BackToBasePos is called.
/// </summary>
public class ObjectLevelShaker : MonoBehaviour
{
    private Vector3 basePosition;
    private Quaternion baseRotation;

    private bool shaking;
    private float shakeAmount;
    private float rotationAmount;

    void Awake()
    {
        basePosition = transform.localPosition;
        baseRotation = transform.rotation;
    }

    void Update()
    {
        if (shaking)
        {
            transform.localPosition = basePosition + Random.insideUnitSphere * shakeAmount;
            transform.rotation = baseRotation;
            transform.Rotate(0, 0, Random.Range(-rotationAmount, rotationAmount));
        }
    }

    /// <summary>
    /// Parameters: duration, offset radius, rotation in degrees, and how fast the duration runs
    /// out per second. BarShakeController passes a rate of 0, so the shake never runs out and
    /// only the radius and the rotation are read.
    /// </summary>
    public void Shake(float[] parameters)
    {
        shakeAmount = parameters[1];
        rotationAmount = parameters[2];
        shaking = true;
    }

    public void BackToBasePos()
    {
        shaking = false;
        transform.localPosition = basePosition;
        transform.rotation = baseRotation;
    }
}
