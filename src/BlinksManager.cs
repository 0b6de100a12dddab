/*
 * Plays the particle system in blinks[n-1]; any n above 4 is ignored.
 */
using UnityEngine;

public class BlinksManager : MonoBehaviour {
	public GameObject[] blinks;
	public void Blink(int n){
		if (n <= 4) {
			blinks[n-1].GetComponent<ParticleSystem>().Play();
		} 
	}
}
