using UnityEngine;

/// <summary>
/// The slider of the timing mini-game: its pointer runs to and fro along the bar (local x from
/// -halfLength to halfLength) until stopped. Stopped inside the zone it wins; the nearer the
/// zone's middle, the stronger the attack.
/// </summary>
public class SliderTiming : MonoBehaviour
{
    public Transform pointer;
    public float halfLength = 2f;
    public float speed = 3f;
    public float zoneCenter = 0f;
    public float zoneHalfWidth = 0.5f;

    private bool isMoving;
    private float direction = 1;

    void Update()
    {
        if (isMoving)
        {
            float x = pointer.localPosition.x + direction * speed * Time.deltaTime;
            if (Mathf.Abs(x) >= halfLength)
            {
                x = Mathf.Clamp(x, -halfLength, halfLength);
                direction = -direction;
            }
            SetPointerX(x);
        }
    }

    private void SetPointerX(float x)
    {
        Vector3 pos = pointer.localPosition;
        pos.x = x;
        pointer.localPosition = pos;
    }

    public void Init()
    {
        isMoving = true;
    }

    public void StopSlider()
    {
        isMoving = false;
    }

    public void ResetSliderPos()
    {
        direction = 1;
        SetPointerX(-halfLength);
    }

    public bool CheckIsWin()
    {
        return GetAttackEffectiveness() > 0;
    }

    /// <summary>
    /// 1 in the zone's middle, falling to 0 at its edges and outside it.
    /// </summary>
    public float GetAttackEffectiveness()
    {
        return Mathf.Clamp(1 - Mathf.Abs(pointer.localPosition.x - zoneCenter) / zoneHalfWidth, 0, 1);
    }
}
