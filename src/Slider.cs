using UnityEngine;

/// <summary>
/// The run bar: handle slides along x from -halfLength (0) to +halfLength (MaxValue).
/// </summary>
public class Slider : MonoBehaviour, IBar
{
    public Transform handle;
    public float halfLength = 4.77f;

    public float CurrentValue { get; private set; }

    public float MaxValue
    {
        get { return 100f; }
    }

    public void SetCurrentValue(float value)
    {
        CurrentValue = Mathf.Clamp(value, 0, MaxValue);
        handle.localPosition = new Vector3((CurrentValue / MaxValue * 2 - 1) * halfLength, handle.localPosition.y, handle.localPosition.z);
    }
}
