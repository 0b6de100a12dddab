/*
 * Rolling stone obstacle. Each time it is enabled it picks a random sprite, then waits until it is
 * within 22 units ahead of the camera before it starts spinning and moving left. Explode plays a
 * sound and a particle burst tinted to match the sprite, then returns the stone to the pool.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class StoneScript : MonoBehaviour {
	
	public GameObject StoneExplosion;
	
	public Sprite[] Sprites = new Sprite[3];
	
	public Color[] SpritesColors = new Color[3];
	
	private int stoneVersion;
	
	private Rigidbody2D rigBody;

	public float rotationSpeed = 480f;

	private Transform _transform;
	private Transform cameraTransform;
	
	void Awake()
	{
		rigBody = GetComponent<Rigidbody2D>();

		_transform = transform;
		
		cameraTransform = Camera.main.transform;
	}
	
	void OnEnable()
	{
		stoneVersion = Random.Range(0, Sprites.Length);
		
		GetComponent<SpriteRenderer>().sprite = Sprites[stoneVersion];
		
		StartCoroutine(CheckIfStart());
	}
	
	/// <summary>
	/// Rechecks roughly every 0.2 s; each retry starts a new coroutine instead of looping.
	/// </summary>
	IEnumerator CheckIfStart()
	{
		yield return new WaitForSeconds(0.1f);
		
		if (_transform.position.x - cameraTransform.position.x < 22) {
			rigBody.angularVelocity = rotationSpeed;
			
			rigBody.velocity = Vector2.right * -1.5f;
		
			StartCoroutine(Rotate());
		} else {
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(CheckIfStart());
		}
	}
	
	IEnumerator Rotate ()
	{
		while(true) {
			yield return null;
			// Each frame moves the spin back toward rotationSpeed by at most 60.
			rigBody.angularVelocity = Mathf.MoveTowards(rigBody.angularVelocity, rotationSpeed, 60f);
		}
	}
	
	public void Explode()
	{

		GameManagerScript.Instance.PlayStoneSound(false);
		
		ParticleSystem particleSystem = StoneExplosion.Spawn(_transform.position).GetComponent<ParticleSystem>();
		
		// Indexed by the same stoneVersion, so SpritesColors needs at least as many entries as
		// Sprites.
		particleSystem.startColor = SpritesColors[stoneVersion];
		
		particleSystem.Play();
		
		this.gameObject.Recycle();
	}
	
	
	void OnCollisionEnter2D(Collision2D coll) {
		// The impact sound plays only when upward velocity exceeds 3 as the callback runs.
		if (rigBody.velocity.y > 3) {
			GameManagerScript.Instance.PlayStoneImpactSound();
		}
	}
}
