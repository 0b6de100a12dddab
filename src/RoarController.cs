/*
 * Animates a roar graphic made of child sprites. unhide shows every child and shakes them half a
 * second later, and hide fades each child out through its Animator's FadeOut state.
 */
using UnityEngine;

public class RoarController : MonoBehaviour
{
    void Start()
    {
        
    }

    public void unhide()
    {        
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
        }
        Invoke("shake", 0.5f);
    }

    public void hide()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            transform.GetChild(i).GetComponent<Animator>().Play("FadeOut");
        }
    }

    public void shake()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Each child receives duration 5, amount 0.1 and decrease factor 1, so an ObjectShaker
            // child shakes for 5 seconds.
            transform.GetChild(i).SendMessage("Shake", new float[] { 5, 0.1f, 1 });
        }
    }

    public void shake2()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            // Sends the same values as shake.
            transform.GetChild(i).SendMessage("Shake", new float[] { 5, 0.1f, 1 });
        }
    }
}
