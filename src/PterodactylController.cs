/*
 * Drives a pterodactyl that flies left at a fixed speed and checks its distance to the hero every
 * 0.1 seconds. Within 24 units it plays a warning sound once, and within 7 units it swoops toward
 * a point ahead of and above the hero. It then climbs away up and to the left. Init resets the
 * flags in Awake and again in every OnEnable, so a reused object starts over. Update reads those
 * flags to choose the movement.
 */
using System.Collections;
using UnityEngine;

public class PterodactylController : MonoBehaviour {
	Rigidbody2D rigBody;
	bool isFlightLeft;
	bool isAttack;
	bool isFliesAway;
	Camera mainCamera;
	Animator anim;
	float heroDistance;
	Transform heroTransform;
	float basePos;
	bool isSoundPlayed;
	float maxSpeed = 4f;
	private float smoothTime = 0.3f;
	private Vector3 velocity = Vector3.zero;
	Vector3 targetPos = new Vector3();

	void Awake() {
		anim = GetComponent<Animator>();
		mainCamera = Camera.main;
		rigBody = GetComponent<Rigidbody2D>();
		heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
		
		Init();
	}

	void OnEnable() {
		Init();
	}

	void Update () {
		if(isFlightLeft) {
			// Only the horizontal speed is forced here, and the current vertical velocity is kept.
			rigBody.velocity = new Vector2(-maxSpeed, rigBody.velocity.y);
		}

		if(isAttack) {
			targetPos.x = heroTransform.position.x + 4.5f;
			targetPos.y = heroTransform.position.y + 1f;
			// The velocity field carries SmoothDamp's state between frames, which is what makes
			// the approach smooth.
			transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);

			// The target sits 1 unit above the hero, so the bird crosses this 2-unit line while
			// closing in, and that ends the swoop.
			if(transform.position.y < heroTransform.position.y + 2f) {
				EndAttack();
			}
		}

		if(isFliesAway) {
			rigBody.velocity = new Vector2(-maxSpeed, maxSpeed);
		}
	}
	
	void Init() {
		transform.position = new Vector3(transform.position.x, 2.6f);
		isFlightLeft = true;
		isAttack = false;
		isFliesAway = false;
		isSoundPlayed = false;
		
		StartCoroutine(CheckHeroPos(0.1f));
	}

	IEnumerator CheckHeroPos (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		heroDistance = transform.position.x - heroTransform.position.x;

		// The first check inside 24 units only plays the sound and reschedules, so the attack test
		// runs at least one interval later. After startAttack nothing reschedules, and the polling
		// stops.
		if(heroDistance < 24f && !isSoundPlayed) {
			playAttackSound();
			StartCoroutine(CheckHeroPos(waitTime));
		} else {
			if(heroDistance < 7f && isAttack == false && isFliesAway == false) {
				startAttack();
			} else {
				StartCoroutine(CheckHeroPos(waitTime));
			}
		}
	}

	void startAttack() {
		isAttack = true;
		isFlightLeft = false;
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

	public void AnimatorEndAttack() {
	}

	void BackToBasePose() {
		Debug.Log("BackToBasePose");
	}

	void playAttackSound() {
		isSoundPlayed = true;
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PteroStart);
	}
}
