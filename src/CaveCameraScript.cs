using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the cave scene: switching dinosaurs with the arrows, the background zoom, the dino tap
/// collider and the purchase/info UI lock.
/// </summary>
public class CaveCameraScript : MonoBehaviour
{
	public enum BackgroundStatus {NORMAL, CLOSE};//normal - animation stopped; close-animation running
	/// <summary>
	/// Static, so every instance shares one status and the setter's animation triggers follow the
	/// last value set.
	/// </summary>
	public static BackgroundStatus currentStatus;

	private BoxCollider2D dinoTapCollider;
	public GUICave guiCave;
	private CaveManager caveManager;
	public bool zooming,lockUI;

	private bool newDinoUnlocked;
	private int actualDinoCounter;

	protected Animator backgroundAnimation;

	private GameObject purchaseLock;

	public GameObject actualHero;
	private GameObject oldHero;
	public GameObject[] dinos;

	protected bool isRightDirection = true;

	public BackgroundStatus setBackgroundStatus
	{
		get
		{
			return currentStatus;
		}
		set
		{
			currentStatus = value;
			switch(currentStatus)
			{
				case BackgroundStatus.NORMAL:{
					if(backgroundAnimation != null){
						backgroundAnimation.SetTrigger("hide");
					}	
					break;
				}
				case BackgroundStatus.CLOSE:{
					if (backgroundAnimation != null) {
						backgroundAnimation.SetTrigger ("show");
						zooming = true;
						// zooming stays true for 2 seconds after the show trigger; with no
						// Animator neither the trigger nor the flag is set.
						StartCoroutine (setZoomState ());
					}
					break;
				}
			}
		}
	}
		
	// Use this for initialization
	void Start ()
	{
		dinoTapCollider =  GameObject.Find("DinoTapCollider").GetComponent<BoxCollider2D>();
		// Stays off until CheckDinoTap turns it on for an idle hero.
		dinoTapCollider.enabled = false;

		//find and disable handPurchase lock
		purchaseLock = GameObject.Find ("PuchaseLockObject").transform.GetChild (0).gameObject;
		purchaseLock.SetActive (false);
	
		backgroundAnimation = GameObject.Find ("Background").GetComponent<Animator> ();

		currentStatus = BackgroundStatus.NORMAL;

		caveManager = FindObjectOfType<CaveManager>();

		//find actual hero and enable controllers of all heroes
		actualDinoCounter = CaveManager.currentDinoState;
		newDinoUnlocked = CaveManager.newDinoUnlocked;
		actualHero = dinos [actualDinoCounter];
		for (int i = 0; i < dinos.Length; i++) {
			// Every hero's controller is enabled, not just the shown one, so heroes leaving the
			// screen still animate.
			dinos [i].GetComponent<PlatformerController2dCave> ().enabled = true;
		}

		if (newDinoUnlocked) {
			// A newly unlocked dino keeps the UI locked until CheckDinoTap sees that hero idle.
			lockUI = true;
			actualHero.GetComponent<PlatformerController2dCave> ().unlockDino = true;
		}
	}

	public void CheckDinoTap(){
		// With any of these panels open, the tap collider goes off at once with no delay.
		if(!guiCave.buttonAbilities && !guiCave.buttonCollection && !guiCave.buttonPowerups && !guiCave.buttonItems){
			if(actualHero.GetComponent<PlatformerController2dCave>().state == PlatformerController2dCave.RunStatus.IDLE){//if dino is in IDLE state - enable collider and set bool lockUI to false because of animation when opening new dino
				// The collider changes only after 0.5 seconds, so a quick follow-up call can be
				// overridden by an earlier pending one finishing later.
				StartCoroutine (colliderDelay(true));
				lockUI = false;
				CaveManager.setDinoUnlockedBoolToFalse ();
			}else{//else disable collider
				StartCoroutine (colliderDelay(false));
			}
		}else{
			dinoTapCollider.enabled = false;
		}
	}

	IEnumerator setZoomState()
	{
		yield return new WaitForSeconds(2f);
		zooming = false;
	}

	IEnumerator colliderDelay(bool flag){
		yield return new WaitForSeconds (0.5f);
		dinoTapCollider.enabled = flag;
	}
		
	public void LeftArrow(){
		// While the shown hero is active no switch happens, but CheckDinoTap still runs.
		if(!actualHero.GetComponent<PlatformerController2dCave>().isActive){
			isRightDirection = false;
			oldHero = actualHero;//save old hero so that we can set trigger so it goes of the screan

			actualDinoCounter--;
			if(actualDinoCounter < 0){
				// Wraps to 4, so exactly five heroes are assumed in dinos.
				actualDinoCounter = 4;
			}

			isRightDirection = false;

			oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_LEFT;

			actualHero = dinos[actualDinoCounter];
			actualHero.SetActive(true);//enable actual hero
			// The new hero starts at x = 15 and runs from right to middle while the old one runs
			// out to the left.
			actualHero.transform.position = new Vector3(15,1f,2f);//set actual hero to right side of the screen
			actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_RIGHT_MID;//set actual hero animation trigger
		}
		CheckDinoTap ();//call CheckDinoTap function at end of left arrow function
	}

	public void RightArrow(){
		if (!actualHero.GetComponent<PlatformerController2dCave> ().isActive) {
			isRightDirection = true;
			oldHero = actualHero;//save old hero so that we can set trigger so it goes of the screan

			actualDinoCounter++;
			if(actualDinoCounter > 4){
				actualDinoCounter = 0;
			}

			isRightDirection = true;

			oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_RIGHT;

			actualHero = dinos [actualDinoCounter];
			actualHero.SetActive (true);//enable actual hero
			// Mirror of LeftArrow: the new hero starts at x = -15 and runs from left to middle.
			actualHero.transform.position = new Vector3 (-15, 1f, 2f);//set actual hero to left side of the screen
			actualHero.GetComponent<PlatformerController2dCave> ().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;//set actual hero animation trigger

		}
		CheckDinoTap ();//call CheckDinoTap function at end of right arrow function
	}


	public void actualDinoOutOfScreen(){
		actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.GO_OUT;
	}

	public void actualDinoComeBackToScreen(){
		// Decides by the hero's x: at 0 or right of it the hero is reactivated and walks in; left
		// of it, it runs in from the left.
		if(actualHero.transform.position.x >= 0f){//if dino is on right side of the screen go in normally
			actualHero.SetActive (true);
			actualHero.GetComponent<PlatformerController2dCave> ().state = PlatformerController2dCave.RunStatus.GO_IN;
		}else{//if dino is on left side of the screen run in from the left
			actualHero.GetComponent<PlatformerController2dCave> ().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;
		}
	}

	public void dinoJump(){
		actualHero.GetComponent<Rigidbody2D>().GetComponent<Rigidbody2D>().AddForce(new Vector2(0f,20f),ForceMode2D.Impulse);
	}
		
	public void dinoHit(){
		actualHero.GetComponent<Animator>().SetTrigger("Hit2");
	}

	/// <summary>
	/// Looks up the first child of LoadingObject by name on every call, so that object must exist
	/// in the scene.
	/// </summary>
	public static void enableLoadingIcon(){
		GameObject purchaseLock = GameObject.Find ("LoadingObject").gameObject.transform.GetChild(0).gameObject;
		purchaseLock.SetActive (true);
	}

	public static void disableLoadingIcon(){
		GameObject purchaseLock = GameObject.Find ("LoadingObject").gameObject.transform.GetChild(0).gameObject;
		purchaseLock.SetActive (false);
	}

	public void unlockUIPurchase(){
		lockUI = false;
		guiCave.unlockUI ();
		purchaseLock.SetActive (false);
		disableLoadingIcon ();
	}
		
	/// <summary>
	/// Raises the lock overlay on the UI sorting layer at the given order and shows the loading
	/// icon; unlockUIPurchase undoes all of it.
	/// </summary>
	public void lockUIPurchase(int sortingLayerOrder){
		lockUI = true;
		guiCave.lockUI ();
		purchaseLock.SetActive (true);
		purchaseLock.GetComponent<Renderer> ().sortingLayerName = "UI";
		purchaseLock.GetComponent<Renderer> ().sortingOrder = sortingLayerOrder;
		enableLoadingIcon ();
	}

	/// <summary>
	/// Same as lockUIPurchase without the loading icon; pair with unlockUIInfo.
	/// </summary>
	public void lockUIInfo(int sortingLayerOrder){
		lockUI = true;
		guiCave.lockUI ();
		purchaseLock.SetActive (true);
		purchaseLock.GetComponent<Renderer> ().sortingLayerName = "UI";
		purchaseLock.GetComponent<Renderer> ().sortingOrder = sortingLayerOrder;
	}

	public void unlockUIInfo(){
		lockUI = false;
		guiCave.unlockUI ();
		purchaseLock.SetActive (false);
	}
}
