/*
 * Scrolls a background tile opposite to camera motion and wraps its local x so the scrolling loops
 * without end. When randomColor is set, all child sprites fade slowly between palette colours
 * picked at random.
 */
using UnityEngine;
using System.Collections;

public class ParalaxBackgroundScript : MonoBehaviour
{
    public float speed = 2;
    public bool randomColor;

    private Vector3 startPosition;
    private float lastCameraX;
    private float tileWidth = 20.48f;
    private SpriteRenderer[] spriteRenderers;

    public Color[] colors = new Color[] {
        new Color (255 / 255f, 191 / 255f, 251 / 255f), //pink
        new Color (255 / 255f, 213 / 255f, 120 / 255f),//orange
        new Color (161 / 255f, 161 / 255f, 211 / 255f),//blue
        Color.white,//white
        new Color (161 / 255f, 161 / 255f, 211 / 255f),//blue
        new Color (200 / 255f, 200 / 255f, 200 / 255f)//dark grey
    };

    /// <summary>
    /// last and next are the ends of the current fade. step is the Lerp fraction from 0 to 1.
    /// </summary>
    private Color last;
    private Color current;
    private Color next;
    private float step;

    private Transform cameraTransform;
    private Transform _transform;

    void Start ()
    {
        cameraTransform = Camera.main.transform;
        startPosition = transform.localPosition;
        lastCameraX = cameraTransform.position.x;
        _transform = transform;
        if (randomColor) {
            // Child renderers are gathered once, so sprites added later are not tinted.
            spriteRenderers = GetComponentsInChildren<SpriteRenderer> ();
            last = colors [0];
            // next may be the same as colors[0], which gives one fade with no visible change.
            next = colors [Random.Range (0, colors.Length)];
            StartCoroutine (ColorChange ());
        }
    }


    IEnumerator ColorChange ()
    {
        yield return new WaitForSeconds (0.1f);

        // Each 0.1 s tick adds 0.005, so one fade takes 200 ticks, about 20 s.
        step += 0.005f;
        current = Color.Lerp (last, next, step);
        foreach (SpriteRenderer sprite in spriteRenderers) {
            sprite.color = current;
        }

        // Lerp clamps step at 1, so current reaches next by then. A new target is then drawn and
        // step restarts from 0.
        if (current == next) {
            last = next;
            next = colors [Random.Range (0, colors.Length)];
            step = 0;
        }

        StartCoroutine (ColorChange ());
    }

    void Update ()
    {
        //moves parallax effect
        float deltaX = lastCameraX - cameraTransform.position.x;
        deltaX *= speed;
        _transform.position += Vector3.right * deltaX;
        lastCameraX = cameraTransform.position.x;

        //moves back to start from end and the other way round to create a seamless and endless effect

        if (transform.localPosition.x <= -tileWidth) {
            _transform.localPosition = new Vector3 (startPosition.x, _transform.localPosition.y, _transform.localPosition.z);
        } else if (transform.localPosition.x > 0) {
            _transform.localPosition = new Vector3 (startPosition.x - tileWidth, _transform.localPosition.y, _transform.localPosition.z);
        }
    }
}
