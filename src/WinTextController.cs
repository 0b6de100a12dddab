using UnityEngine;

/// <summary>
/// The text put up over the fight when the hero wins: show and hide switch its children on and off.
/// </summary>
public class WinTextController : MonoBehaviour
{
    public void show()
    {
        SetVisible(true);
    }

    public void hide()
    {
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(visible);
        }
    }
}
