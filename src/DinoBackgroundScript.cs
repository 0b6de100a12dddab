/*
 * Scrolls a background piece against the camera for parallax and periodically respawns it ahead
 * once it drifts too far. Each frame the object moves by the camera's x movement since the last
 * frame times speed, in the opposite direction, so a camera step of 1 with speed 2 moves it 2
 * left. Every 0.3 seconds it checks whether its local x is beyond two tile widths (40.96). If so,
 * it reappears between 20.48 and 40.96 with a random scale and facing.
 */
using System.Collections;
using UnityEngine;

public class DinoBackgroundScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		lastCameraX=Camera.main.transform.position.x;
		StartCoroutine(checkIfReset());

		cameraTransform = Camera.main.transform;

		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float deltaX=lastCameraX-cameraTransform.position.x;

		deltaX*=speed;
		_transform.position += Vector3.right * deltaX;

		lastCameraX = cameraTransform.position.x;
	}

	float lastCameraX;

	IEnumerator checkIfReset () 
	{
		yield return new WaitForSeconds(0.3f);

		if (Mathf.Abs(_transform.localPosition.x)>2*tileWidth)
		{
			float newPosX=Random.Range(tileWidth,2*tileWidth);

			float scale=Random.Range(minScale,maxScale);
			_transform.localScale=new Vector3(scale,scale,1);

			// The integer Random.Range returns 0 or 1, so the yaw is 0 or 180, mirroring the piece
			// half the time.
			_transform.eulerAngles=new Vector3(0,Random.Range(0,2)*180);

			_transform.localPosition=new Vector3(newPosX,-2.7f,0);
		}

		// Restarting itself makes this check repeat every 0.3 seconds for the object's lifetime.
		StartCoroutine(checkIfReset());
	}

	float tileWidth = 20.48f;
	public float speed=2;
	public float minScale=0.8f;
	public float maxScale=1.3f;
	private Transform cameraTransform;
	private Transform _transform;
}
