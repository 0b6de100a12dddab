/*
 * Controls the intro egg. Child 0 is the egg sprite and child 1 the crack sprite, both found by
 * child order. Cracking plays soundCrack from this object's AudioSource.
 */
using UnityEngine;

public class EggController : MonoBehaviour
{
    public AudioClip soundCrack;
    public GameObject lineShakePrefab;

    public void unhide()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
    }

    public void hide()
    {
        GetComponent<AudioSource>().PlayOneShot(soundCrack);
        // The egg fades through its Animator's FadeOut state instead of being disabled.
        transform.GetChild(0).GetComponent<Animator>().Play("FadeOut");
    }

    public void showCrack()
    {
        GetComponent<AudioSource>().PlayOneShot(soundCrack);
        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
    }

    public void showShake()
    {
        // The prefab is created at its own saved position, unparented.
        Instantiate(lineShakePrefab);
    }
}
