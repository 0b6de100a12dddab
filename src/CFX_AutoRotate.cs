using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour {

	/// <summary>
	/// Degrees per second for each axis.
	/// </summary>
	public Vector3 rotation;
	public Space space = Space.Self;

	// Update is called once per frame
	void Update () {
		transform.Rotate(rotation*Time.deltaTime, space);
	}
}
