/*
 * Moves the object at speed units per second along a direction picked once at Start.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public bool gravity = false;
	
	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	
	public Vector3 axis = Vector3.forward;
	
	private Vector3 dir;
	
	// Use this for initialization
	void Start () {
		// All three components are non-negative, so before scaling and offsetting the direction
		// lies in the positive octant.
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (dir * speed * Time.deltaTime);
		
		// This adds a constant drift of Physics.gravity per second, not an acceleration.
		if (gravity)
			transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
