/*
 * Makes the menu volcano blow 4 seconds after start and every 7 seconds after that. Each coroutine
 * starts the next one.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMenuController : MonoBehaviour
{
    private VolcanoController volcano;

    void Start()
    {
        volcano = GameObject.Find("VolcanoMenu").GetComponent<VolcanoController>();
        StartVolcano();
    }

    IEnumerator VolcanoBlow(float wait)
    {
        yield return new WaitForSeconds(wait);
        volcano.Blow();
        StartCoroutine(VolcanoBlow(7));
    }

    public void StopVolcano()
    {
        // Stops the blow loop. The array is all zeros, so ObjectShaker.Shake's order would give a
        // zero-length shake that ends at once.
        StopAllCoroutines();
        Camera.main.SendMessage("Shake", new float[3]);
    }

    public void StartVolcano()
    {
        StopAllCoroutines();
        StartCoroutine(VolcanoBlow(4));
    }
}
