/*
 * Moves the object vertically against the main camera by relativeDistance times the camera's y,
 * measured from its start height, leaving x and z unchanged. For example, camera y 10 with 0.1
 * lowers the object by 1.
 */
using UnityEngine;

public class VerticalCameraFollowScript : MonoBehaviour 
{
	public float relativeDistance = 0.1f;
	
	private float startY;
	private float cameraY;
	
	private Transform cameraTransform;
	
	private Transform _transform;


	void Start () 
	{
		// Initial configuration
		cameraTransform = Camera.main.transform;
		_transform = transform;

		startY = _transform.position.y;
	}
	
	void Update () 
	{
		//this line move the object only on Y.
		_transform.position = new Vector3(_transform.position.x, startY - cameraTransform.position.y*relativeDistance, _transform.position.z);
	}
}
