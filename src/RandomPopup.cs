using UnityEngine;

/// <summary>
/// A text popup of the fight (critic, miss, super attack). Its children are variants of the text;
/// Show puts up one of them, picked at random.
/// </summary>
public class RandomPopup : MonoBehaviour
{
    public void Show()
    {
        Hide();
        transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
    }

    public void Hide()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
