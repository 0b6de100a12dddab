/*
 * Moves a palm for parallax against camera motion. Every 0.3 s a palm far to the left is placed
 * again ahead, or one far to the right is returned, each with a new random scale.
 */
using UnityEngine;
using System.Collections;

public class PalmBehaviourScript : MonoBehaviour
{
    public float speed = 2;
    public float minScale = 0.8f;
    public float maxScale = 1.3f;
    
    private float lastCameraX;
    private float tileWidth = 20.48f;
    private float startPositionX;

    private Transform cameraTransform;
    private Transform _transform;

    void Start ()
    {
        cameraTransform = Camera.main.transform;
        lastCameraX = cameraTransform.position.x;
        _transform = transform;
        startPositionX = _transform.localPosition.x;
        StartCoroutine (checkIfReset ());
    }

    void Update ()
    {
        float deltaX = lastCameraX - cameraTransform.position.x;
        deltaX *= speed;
        _transform.position += Vector3.right * deltaX;
        lastCameraX = cameraTransform.position.x;
    }

    IEnumerator checkIfReset ()
    {
        yield return new WaitForSeconds (0.3f);
        // Past −20.48, x is redrawn from 10.24 to 30.72.
        if (_transform.localPosition.x <= -tileWidth) {
            float newPositionX = Random.Range (tileWidth / 2, 1.5f * tileWidth);
            float scale = Random.Range (minScale, maxScale);
            _transform.localScale = new Vector3 (scale, scale, 1);
            // y = −2(1 − scale). Scale 0.8 gives −0.4 and scale 1.3 gives 0.6, so smaller palms
            // sit lower.
            _transform.localPosition = new Vector3 (newPositionX, -2 * (1 - scale), 0);
        } else if (_transform.localPosition.x >= 3 * tileWidth) {
            float scale = Random.Range (minScale, maxScale);
            _transform.localScale = new Vector3 (scale, scale, 1);
            _transform.localPosition = new Vector3 (startPositionX + 2 * tileWidth, -2 * (1 - scale), 0);
        }
        StartCoroutine (checkIfReset ());
    }
}
