/*
 * Shows the hatched dinosaur by enabling the SpriteRenderer on each child, so every child needs
 * one.
 */
using UnityEngine;

public class HatchedDinoController : MonoBehaviour {
    public void unhide()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
