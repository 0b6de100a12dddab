using UnityEngine;

/// <summary>
/// A life bar of the VS scene. The bar's width follows the life; the first value set is a full
/// bar.
/// </summary>
public class VSLifeBarController : MonoBehaviour
{
    public Transform bar;

    private float maxValue;

    public void setCurrentValue(float value)
    {
        if (maxValue == 0)
        {
            maxValue = value;
        }
        Vector3 scale = bar.localScale;
        scale.x = Mathf.Clamp(value / maxValue, 0, 1);
        bar.localScale = scale;
    }
}
