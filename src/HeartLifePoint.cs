/*
 * Shows or removes one heart life icon: Show replays the idle animation, an animated Hide plays
 * the break animation once, and a plain Hide deactivates the object.
 */
using UnityEngine;

public class HeartLifePoint : MonoBehaviour
{
    private bool isActive = true;

    public void Show()
    {
        isActive = true;
        GetComponent<Animation>().Play("HearLifePointIdle");
    }

    public void Hide(bool animate = false)
    {
        if (animate)
        {
            if (isActive)
            {
                isActive = false;
                GetComponent<Animation>().Play("HearLifePointBreak");
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
