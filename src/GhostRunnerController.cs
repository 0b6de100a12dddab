/*
 * Drives the ghost's animator on every frame from a ground overlap test and GhostObject's
 * sample-based velocity. It also exposes grounded, which GhostObject uses for its floor snap.
 */
using UnityEngine;
using System.Collections;

public class GhostRunnerController : MonoBehaviour {
	[SerializeField]
	private LayerMask whatIsGround;
	private Transform groundCheck;
	public bool grounded { get; private set;}
	private float groundedRadius = 0.3f;
	private Animator anim;
	private GhostObject ghostObject;

	void Awake () {
		groundCheck = transform.Find("Root/GroundCheck");
		anim = GetComponentInChildren<Animator>();
		ghostObject = GetComponent<GhostObject>();
	}

	void OnEnable () {
		StartCoroutine(CheckStates());
	}

	IEnumerator CheckStates(){
		while (true){
			// Tests a circle of radius 0.3 at the GroundCheck child against the serialized ground
			// layers.
			grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
			if(!grounded) {
				anim.SetFloat("vSpeed", ghostObject.Velocity.y);
			} else {
				anim.SetFloat("vSpeed", 0);
			}
			// A negative x speed is shown as zero.
			anim.SetFloat("Speed", Mathf.Max(0, ghostObject.Velocity.x));
			anim.SetBool("Ground", grounded);
			yield return null;
		}
	}
}
