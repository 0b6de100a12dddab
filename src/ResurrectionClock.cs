/*
 * Plays the clock animation at one fifth speed, so it lasts five times its clip length. When the
 * animation ends, it calls the parent dialog's EndTime.
 */
using UnityEngine;

public class ResurrectionClock : MonoBehaviour {
	ResurrectionDialogScript controller;
	float timeClock = 5f;
	// Use this for initialization
	void Start () {
		controller = GetComponentInParent<ResurrectionDialogScript>();
		GetComponent<Animator>().speed = 1f/timeClock;
	}

	public void AnimatorEndTime() {
		controller.EndTime();
	}
}
