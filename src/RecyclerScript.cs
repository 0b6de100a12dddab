/*
 * Sends a pooled object back through Recycle after a fixed time, once it falls behind the camera,
 * or whichever comes first. The checks start again each time the object is enabled.
 * PlatformColliderRecycler switches to a distance check with an extra margin and marks the
 * BoxCollider2D for removal on disable.
 */
using UnityEngine;
using System.Collections;

public class RecyclerScript : MonoBehaviour {
	//removes object back to the pool
	public float RecycleTime = 5.0f; //how long does object waits till it's recycled
	bool destroyCollider = false;

	Transform cameraTransform;

	public enum RecycleType{ Time_, Distance, TimeOrDistance};
	public RecycleType recycleType = RecycleType.Distance;
	void OnEnable () { 
		cameraTransform = Camera.main.transform;
		switch(recycleType) {
		case RecycleType.Time_:
			StartCoroutine(RecycleByTime());
			break;
		case RecycleType.Distance:
			StartCoroutine(CheckIfOutside());
			break;
		case RecycleType.TimeOrDistance:
			StartCoroutine(CheckIfOutside());
			StartCoroutine(RecycleByTime());
			break;
		}
	}

	void OnDisable() { 
		// The collider is removed only after PlatformColliderRecycler has flagged it, and the flag
		// is then cleared.
		if(destroyCollider) {
			if(GetComponent<BoxCollider2D>()) {
				Destroy(GetComponent<BoxCollider2D>());
				destroyCollider = false;
			}
		}
	}

	IEnumerator RecycleByTime() {
		yield return new WaitForSeconds(RecycleTime);
		if(gameObject.activeInHierarchy) {
			gameObject.Recycle();
		}
	}

	IEnumerator CheckIfOutside(float distance = 0.0f) {
		//start checking 2 seconds after initiation
		yield return new WaitForSeconds(2);

		// The loop waits while the object is right of 20 units plus distance behind the camera and
		// within 40 units vertically. With camera x at 100 and distance 5, recycling happens once
		// x is 75 or less.
		while( (cameraTransform.position.x - 20.0f - distance < transform.position.x) && Mathf.Abs(cameraTransform.position.y - transform.position.y) < 40.0f) {
			yield return new WaitForSeconds(0.5f);
		}		

		if(gameObject.activeInHierarchy) {
			gameObject.Recycle();
		}
	}

	public void PlatformColliderRecycler(float distance){
		// Any running time-based recycle is stopped, so only the distance check with the new
		// margin applies.
		StopAllCoroutines();
		StartCoroutine(CheckIfOutside(distance));
		destroyCollider = true;
	}
}
