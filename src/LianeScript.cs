/*
 * Scrolls a pair of vine decorations sideways at twice the camera's movement and places them
 * further ahead once they leave a range of tiles 20.48 wide, checked every 0.3 s. Each placement
 * re-randomises both vines.
 */
using System.Collections;
using UnityEngine;

public class LianeScript : MonoBehaviour {

	private Vector3 liane1Start, liane2Start;
	private float lastCameraX, x_move;
	private float speed = 2.0f;
	public GameObject liane1, liane2;
	
	private Transform cameraTransform;
	private Transform _transform;
	
	private float tileWidth = 20.48f;

	
	void Start ()
	{
		_transform = transform;
		cameraTransform = Camera.main.transform;
		_transform.localPosition = Random.Range(0,tileWidth) * Vector3.right + 7 * Vector3.up;		
		lastCameraX = cameraTransform.position.x;
		
		liane1Start = liane1.transform.localPosition;
		liane2Start = liane2.transform.localPosition;
		
		RandomLianes();
		
		StartCoroutine(checkIfReset());
	}
	
	void Update ()
	{			
		// The camera moving right by 1 shifts the group left by 2 in local space.
		x_move = lastCameraX - cameraTransform.position.x;
		_transform.localPosition += x_move * speed * Vector3.right;
		
		lastCameraX = cameraTransform.position.x;
	}
	
	IEnumerator checkIfReset()
	{
		yield return new WaitForSeconds(0.3f);
		
		// Out of range means x below -20.48 or above 102.4; the group then reappears at x
		// 41.96..82.92, y 7, turned 0 or 180 degrees.
		if(_transform.localPosition.x <= -tileWidth || _transform.localPosition.x > 5 * tileWidth)
		{
			_transform.localPosition = Vector3.right + 7 * Vector3.up + Random.Range(2 * tileWidth, 4 * tileWidth) * Vector3.right;
			_transform.eulerAngles = new Vector3(0, Random.Range(0,2)*180);	
			RandomLianes();
		}
		
		StartCoroutine(checkIfReset());
	}
	
	void RandomLianes()
	{	
		Vector3 v = liane1Start;
		// Each vine is offset from its rest position by -1..2 in x and -1..5 in y and turned ±90
		// degrees.
		v += new Vector3(Random.Range(-1f,2f),Random.Range(-1f,5f));
		liane1.transform.localPosition = v;
		if(Random.value > 0.5f)
			liane1.transform.eulerAngles = new Vector3(0, 0, 90);
		else liane1.transform.eulerAngles = new Vector3(0, 0, -90);
		
		v = liane2Start;
		v += new Vector3(Random.Range(-1f,2f),Random.Range(-1f,5f));
		
		if(Random.value > 0.5f)
			liane2.transform.eulerAngles = new Vector3(0, 0, 90);
		else liane2.transform.eulerAngles = new Vector3(0, 0, -90);
		
		liane2.transform.localPosition = v;
	}
	
}
