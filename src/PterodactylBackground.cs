/*
 * Moves a background pterodactyl against the camera's horizontal travel each frame, scaled by
 * speed, so it drifts at its own rate. Once its local x reaches one tile width it jumps to a
 * random spot 0.5 to 3.5 tiles to the left, with a new height, scale and speed.
 */
using UnityEngine;

public class PterodactylBackground : MonoBehaviour {
	Animator anim;
	float lastCameraX;
	Transform cameraTransform;
	public float animationSpeed = 0.7f;
	float x_move;
	float tileWidth = 20.48f;
	public float speed = 2f;
	public float minScale = 0.8f;
	public float maxScale = 1.3f;

	void Start() {
		cameraTransform = Camera.main.transform;
		GetComponent<Animator>().speed = animationSpeed;

		lastCameraX = cameraTransform.position.x;
	}

	void Update() {
		// If the camera moves right by 0.1, x_move is -0.1, and with speed 2 the bird shifts 0.2
		// left.
		x_move = lastCameraX - cameraTransform.position.x;
		x_move = x_move * speed;
		transform.position += Vector3.right * x_move;

		lastCameraX = cameraTransform.position.x;

		if(transform.localPosition.x >= tileWidth) {
			// The speed factor is applied to the current speed, so changes add up over successive
			// wraps.
			speed = speed * UnityEngine.Random.Range(0.8f, 1.2f);
			float randX = UnityEngine.Random.Range(-3.5f*tileWidth, -0.5f*tileWidth);
			float randScale = UnityEngine.Random.Range(minScale, maxScale);
			transform.localScale = new Vector3(randScale, randScale, 1f);
			transform.localPosition = new Vector3(randX, UnityEngine.Random.Range(0f, 3f), 0f);
		}
	}
}
