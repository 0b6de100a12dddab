/*
 * Shifts the object's local position by a configured vector each time Initialize is called.
 */
using UnityEngine;

public class SpawnInitScript : MonoBehaviour {

	public Vector3 initialTranslateVector;

	public void Initialize()
	{
		transform.localPosition += initialTranslateVector;
	}
}
