/*
 * Moves the rival's ghost runner from timed position samples. The samples come either from the
 * network, through the event subscribed in InitMatch, or from a recorded GhostRunData replayed
 * locally. OnDataReceived turns each sample into a velocity and a slightly leading target. Each
 * LateUpdate first feeds any due replay sample, then smooths toward the target or extrapolates
 * when samples stop, then places an on-screen marker. InitMatch must run first, because the
 * finish, timeout and end-message paths call the controller it stores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GhostObject : MonoBehaviour {

	/// <summary>
	/// Units per second, taken from the last two accepted samples; GhostRunnerController reads it
	/// for animation.
	/// </summary>
	public Vector2 Velocity{ get; private set;}

	private Transform newTransform;
	private float lastTime = 0f;
	private float receivedTime = 0f;
	private float x;
	private float y;
	private Vector2 lastPosition;
	private Vector2 receivedPosition;
	private Vector2 interpolatedPosition;
	private float timeSinceStart = 0f;
	private float lastUpdateTime = 0f;
	private float percent;
	private Vector3 currentVelocity;
	private Vector3 tmpVector3;

	private GhostRunnerController ghostRunnerController;
	private MultiplayerSceneController multiplayerSceneController;

	private Transform ghostSymbolTransform;
	private Transform ghostSymbolSpriteTransform;

	private Transform cameraMainTransform;
	private float maxDistanceFromCenterX;
	private float maxDistanceFromCenterY;

	private Text nick;

	private Transform endGameTransform;
	private bool finished;
	private bool synchronized;

	public void EndGameTrigger(PatternsTrigger patternsTrigger){
		endGameTransform = patternsTrigger.transform;
		StartCoroutine (CheckIfFinish ());
	}

	/// <summary>
	/// Runs until coroutines are stopped. On each frame where a sample arrived within the last 0.2
	/// s and the ghost is within 0.5 units of the end trigger, it reports a finish, so it can
	/// report on many frames.
	/// </summary>
	IEnumerator CheckIfFinish(){
		while (true) {
			yield return null;
			if(Time.time-lastUpdateTime<0.2f){
				if(this.transform.position.x>= endGameTransform.position.x-0.5f) {
					multiplayerSceneController.GhostFinish(this.transform.position.x);
				}
			}
		}
	}

	public Transform transform {
		get { 
			if (newTransform == null){
				newTransform = this.gameObject.transform;
			}
			return newTransform;
		}
	}

	void Awake(){
		ghostRunnerController = GetComponent<GhostRunnerController> ();
		ghostSymbolTransform = transform.Find ("Root/GhostSymbol");
		ghostSymbolSpriteTransform = transform.Find ("Root/GhostSymbol/Sprite");
		cameraMainTransform = Camera.main.transform;
		// Half the camera's visible width less one unit; aspect 1.6 and size 5 give 7, which keeps
		// the marker one unit inside the view.
		maxDistanceFromCenterX = Camera.main.aspect * Camera.main.orthographicSize-1;
		maxDistanceFromCenterY = Camera.main.orthographicSize-1;
		nick = GetComponentInChildren <Text>();
		finished = false;
		synchronized = false;
	}

	/// <summary>
	/// The order matters: a replay sample fed this frame updates the target before the move, and
	/// the marker follows the ghost after it moves.
	/// </summary>
	void LateUpdate () {
		CalculateBotPosition ();
		CalculatePosition ();
		CalculateSymbolPosition ();
	}

	private void CalculateBotPosition(){
		// Feeds at most one due recorded sample per frame through OnDataReceived, the same path as
		// live data; the replay clock stops once the samples run out.
		if(this.runData != null && positionIndex<runData.positions.Length)
		{
			if( runData.positions[positionIndex].timeSinceStart <= this.timeSinceStart)
			{
				OnDataReceived(runData.positions[positionIndex].ToBytes());
				positionIndex++;
			}

			this.timeSinceStart+= Time.deltaTime;
		}
	}
	
	private void CalculateSymbolPosition(){
		tmpVector3 = ghostSymbolTransform.position;
		tmpVector3.x = Mathf.Clamp(transform.position.x, 
		                           cameraMainTransform.position.x- maxDistanceFromCenterX, 
		                           cameraMainTransform.position.x + maxDistanceFromCenterX);
		tmpVector3.y = Mathf.Clamp(transform.position.y +2, 
		                           cameraMainTransform.position.y - maxDistanceFromCenterY, 
		                           cameraMainTransform.position.y + maxDistanceFromCenterY);
		ghostSymbolTransform.position = tmpVector3;
		// Turns the marker's up axis away from the ghost, so a marker clamped at the screen edge
		// still indicates the ghost's direction.
		ghostSymbolSpriteTransform.rotation = Quaternion.LookRotation(Vector3.forward, ghostSymbolSpriteTransform.position - transform.position) ;
	}
	
	private void CalculatePosition(){
		// Fraction of the 0.1 s sample interval that has passed since the last accepted sample;
		// 0.25 s gives 2.5.
		percent = (Time.time-lastUpdateTime)/ 0.1f;

		if(percent <= 1){
			transform.position = Vector3.SmoothDamp(transform.position, interpolatedPosition, ref currentVelocity, 0.1f);
		}else{
			currentVelocity = Velocity * Time.deltaTime;
			transform.position += currentVelocity;
			// After 0.3 s without data, and once synchronized, a grounded ghost is pinned to floor
			// height; otherwise its forward speed is reduced faster the longer the gap lasts.
			if(percent>3 && synchronized){
				if(ghostRunnerController.grounded && transform.position.y<=-3.75f){
					tmpVector3 = transform.position;
					tmpVector3.y = -3.75f;
					transform.position = tmpVector3;
				}else if(Velocity.x>0){
					Velocity -= Time.deltaTime * Vector2.right * percent;
				}
				// Beyond 5 s without data, and only if a sample has ever been received, asks the
				// controller to check for a timeout.
				if(percent>50 && receivedTime>0){
					multiplayerSceneController.CheckConnectionTimeout();
				}
			}
		}
	}

	/// <summary>
	/// Setting lastTime to 0 lets the next sample with a positive time be accepted. Stopping
	/// coroutines ends CheckIfFinish, so EndGameTrigger must be called again.
	/// </summary>
	public void Restart(){
		this.positionIndex = 0;
		transform.position = DinoRunner.Constants.heroStandardInitialPosition;
		lastPosition = DinoRunner.Constants.heroStandardInitialPosition;
		timeSinceStart = receivedTime = lastTime=0;
		finished = false;
		StopAllCoroutines ();
	}

	public void InitMatch(MultiplayerSceneController controller) {
		this.multiplayerSceneController = controller;
		controller.OnReceivedPositionData += OnDataReceived;
	}

	public void ShowRivalName(string name){
		synchronized = true;
		this.nick.text = name;
	}

	public void OnDisable(){
		if (multiplayerSceneController) {
			multiplayerSceneController.OnReceivedPositionData -= OnDataReceived;
		}
		multiplayerSceneController = null;
	}

	public void OnDataReceived(byte[] data) {
		if (data != null) {
			// A 12-byte message holds three floats at offsets 0, 4 and 8: time, x and y. Lengths
			// other than 12 and 1 are ignored.
			if(data.Length==12) {
				receivedTime = System.BitConverter.ToSingle(data, 0);
				x = System.BitConverter.ToSingle(data, 4);
				y = System.BitConverter.ToSingle(data, 8);
				receivedPosition.x = x;
				receivedPosition.y = y;

				// Samples no newer than the last accepted one are dropped. For example, last (0,0)
				// at 1.0 s and new (2,0) at 1.5 s give velocity (4,0) and a target at (2.6,0).
				if (receivedTime > lastTime) {
					lastUpdateTime = Time.time;
					Velocity = (receivedPosition - lastPosition) / (receivedTime - lastTime);
					lastPosition = receivedPosition;
					lastTime = receivedTime;
					interpolatedPosition = receivedPosition + (Velocity.x * 0.15f) * Vector2.right;
				}
			}else if(data.Length==1) {
				StopAllCoroutines();
				Velocity = Vector2.zero;
				multiplayerSceneController.GhostFinish(this.transform.position.x);
				multiplayerSceneController.EndMessageReceived();
				if(!finished){
					finished = true;
					transform.position += Vector3.right*2;
				}
			}
		}
	}

	public void StopMoving(){
		Velocity = Vector2.zero;
	}

	/// <summary>
	/// The recorded run that CalculateBotPosition replays; positionIndex is the next sample to
	/// feed.
	/// </summary>
	private GhostRunData runData;
	private int positionIndex;
	public void setGhostData(GhostRunData runData){
		this.runData = runData;
	}
	                                                         
}
