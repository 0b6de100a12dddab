/*
 * A pterodactyl waits high up until the hero has run at least 10 units past it. It then chases to
 * just behind the hero at low height. After a random 1.5 to 2.5 seconds it lunges toward a point
 * ahead of the hero, and when the animator reports the attack's end it climbs away and deactivates
 * itself. Each movement is a coroutine that applies one SmoothDamp step per frame and restarts
 * itself while its state holds. CheckHeroPos polls every 0.1 seconds, moves currentState forward
 * and watches for the end of the climb. All the movement coroutines share the velocity field.
 */
using System.Collections;
using UnityEngine;

public class PterodactylFollowController : MonoBehaviour {
	public enum FlightState { 
		WaitForStart,
		FlightRight,
		Attack,
		FliesAway
	};

	Rigidbody2D rigBody;
	bool isFlightRight;
	bool isAttack;
	bool isFliesAway;
	public FlightState currentState;
	Camera mainCamera;
	Animator anim;
	float heroDistance;
	Transform heroTransform;
	float basePos;
	bool isSoundPlayed;
	float maxSpeed = 7f;
	float yPos = 2.3f;
	float yPosStart = 7.8f;
	private float smoothTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	Vector3 targetPos = new Vector3();

	void Awake() {
		anim = GetComponent<Animator>();
		mainCamera = Camera.main;
		rigBody = GetComponent<Rigidbody2D>();
		heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;

		// Init waits one frame before it resets position and state.
		StartCoroutine(Init());
	}

	void OnEnable() {
		StartCoroutine(Init());
	}

	IEnumerator Init() {
		yield return null;
		transform.position = new Vector3(transform.position.x, yPosStart);
		isFlightRight = false;
		isAttack = false;
		isFliesAway = false;
		isSoundPlayed = false;
		currentState = FlightState.WaitForStart;
		
		StartCoroutine(CheckHeroPos(0.1f));
	}

	IEnumerator CheckHeroPos (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		heroDistance = transform.position.x - heroTransform.position.x;

		switch(currentState) {
			case FlightState.WaitForStart:
				// heroDistance is the bird's x minus the hero's x, so -10 or less means the hero
				// is at least 10 units to its right.
				if(heroDistance <= -10f) {
					currentState = FlightState.FlightRight;
					isFlightRight = true;
					StartCoroutine(FlightRight());
					StartCoroutine(WaitForAttack(UnityEngine.Random.Range(1.5f, 2.5f)));
				}
				// Polling goes on in every state. Only the FliesAway branch ends it.
				StartCoroutine(CheckHeroPos(waitTime));
			break;
			case FlightState.FlightRight:
				StartCoroutine(CheckHeroPos(waitTime));
			break;
			case FlightState.Attack:
				StartCoroutine(CheckHeroPos(waitTime));
			break;
			case FlightState.FliesAway:
				// The climb targets yPosStart, so coming within 0.1 of it counts as arrival.
				// StopAllCoroutines ends the movement and polling chains before deactivation, and
				// the next OnEnable starts over through Init.
				if(transform.position.y >= yPosStart-0.1f) {
					StopAllCoroutines();
					currentState = FlightState.WaitForStart;
					gameObject.SetActive(false);
				} else {
					StartCoroutine(CheckHeroPos(waitTime));
				}
			break;
		}
	}

	IEnumerator FlightRight() {
		yield return 0f;
		// The chase target is 0.1 units behind the hero, at the fixed low height yPos.
		targetPos.x = heroTransform.position.x - 0.1f;
		targetPos.y = yPos;		
		transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);

		if(isFlightRight) {
			StartCoroutine(FlightRight());
		}
	}

	IEnumerator WaitForAttack(float wait) {
		// With wait between 1.5 and 2.5, the sound delay is between -0.5 and 0.5 seconds, so the
		// sound comes well before the lunge.
		StartCoroutine(DelaySound(wait - 2f));
		yield return new WaitForSeconds(wait);
		currentState = FlightState.Attack;
		// Clearing isFlightRight ends the FlightRight chain after its next step.
		isFlightRight = false;
		StartCoroutine(AttackFromLeft());
		anim.SetTrigger("Attack");
	}

	IEnumerator DelaySound(float wait) {
		yield return new WaitForSeconds(wait);
		playAttackSound();
	}

	IEnumerator AttackFromLeft() {
		yield return null;
		// The lunge target is 4 units ahead of the hero and 1 unit above.
		transform.position = Vector3.SmoothDamp(
			transform.position,
			new Vector3(heroTransform.position.x + 4f,
				heroTransform.position.y + 1f),
			ref velocity, smoothTime);

		// AnimatorEndAttack changes the state away from Attack, and that ends this chain.
		if(currentState == FlightState.Attack) {
			StartCoroutine(AttackFromLeft());
		}
	}

	IEnumerator FlyAwayFromLeft() {
		yield return null;
		// Doubling smoothTime makes the climb toward 14 units ahead at yPosStart slower than the
		// lunge.
		transform.position = Vector3.SmoothDamp(
			transform.position,
			new Vector3(heroTransform.position.x + 14f,
				yPosStart),
			ref velocity, smoothTime*2f);

		if(currentState == FlightState.FliesAway) {
			StartCoroutine(FlyAwayFromLeft());
		}
	}

	void startAttack() {
		isAttack = true;
		isFlightRight = false;
		basePos = gameObject.transform.position.y;
		anim.SetTrigger("Attack");
	}

	IEnumerator DelayAttack(float wait) {
		yield return new WaitForSeconds(wait);
		anim.SetTrigger("Attack");
	}

	void EndAttack() {
		isAttack = false;
		isFliesAway = true;
	}

	/// <summary>
	/// Switching to FliesAway stops the lunge and starts the climb. CheckHeroPos then watches the
	/// climb to deactivate the bird.
	/// </summary>
	public void AnimatorEndAttack() {
		currentState = FlightState.FliesAway;
		StartCoroutine(FlyAwayFromLeft());
	}

	public void AnimatorAttackSound() {
	}

	void BackToBasePose() { }

	void playAttackSound() {
		isSoundPlayed = true;
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PteroStart);
	}
}
