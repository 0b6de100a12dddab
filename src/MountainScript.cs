/*
 * Moves a mountain sprite opposite to camera motion for parallax, and every 0.3 s checks whether
 * it has drifted out of range. An out-of-range mountain is placed again to the right with a random
 * palette tint.
 */
using UnityEngine;
using System.Collections;

public class MountainScript : MonoBehaviour
{

    public float speed = 2;

    private float lastCameraX;
    private float tileWidth = 20.48f;

    private Transform cameraTransform;

    /// <summary>
    /// Components are divided by 255 to give the 0–1 range. Blue appears twice, so it is picked
    /// with chance 2 in 6.
    /// </summary>
    public Color[] colors = new Color[] {
        new Color (255 / 255f, 191 / 255f, 251 / 255f), //pink
        new Color (255 / 255f, 213 / 255f, 120 / 255f),//orange
        new Color (161 / 255f, 161 / 255f, 211 / 255f),//blue
        Color.white,//white
        new Color (161 / 255f, 161 / 255f, 211 / 255f),//blue
        new Color (200 / 255f, 200 / 255f, 200 / 255f)//dark grey
    };

    private float randomAvalancheStart;

    public bool started;

    public GameObject Mountain;

    void Start ()
    {
        cameraTransform = Camera.main.transform;
        lastCameraX = cameraTransform.position.x;
        randomAvalancheStart = Random.Range (-1f, 9f);
        StartCoroutine (checkIfReset ());
    }

    void Update ()
    {
        //moves parallax effect
        float deltaX = lastCameraX - cameraTransform.position.x;
        // Example: the camera moves +1 with speed 2, so the mountain moves −2.
        deltaX *= speed;
        transform.position += Vector3.right * deltaX;
        lastCameraX = cameraTransform.position.x;
    }


    IEnumerator checkIfReset ()
    {
        yield return new WaitForSeconds (0.3f);
        // The range is local x ≤ −20.48 or x > 40.96. A new x is drawn from 20.48 to 40.96.
        if (transform.localPosition.x <= -tileWidth || transform.localPosition.x > 2 * tileWidth) {
            transform.localPosition = Random.Range (tileWidth, 2 * tileWidth) * Vector3.right;
            Mountain.GetComponent<SpriteRenderer> ().color = colors [Random.Range (0, colors.Length)];
            started = false;
        }
        // Re-arms itself instead of looping.
        StartCoroutine (checkIfReset ());
    }
}
