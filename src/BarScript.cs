using UnityEngine;

/// <summary>
/// Horizontal bar: fill is stretched along x to CurrentValue out of MaxValue (0 to 100).
/// </summary>
public class BarScript : MonoBehaviour, IBar
{
    public Transform fill;

    private float currentValue;

    public float MaxValue
    {
        get { return 100f; }
    }

    public float CurrentValue
    {
        get { return currentValue; }
        set
        {
            currentValue = Mathf.Clamp(value, 0, MaxValue);
            fill.localScale = new Vector3(currentValue / MaxValue, 1, 1);
        }
    }
}
