/*
 * Drives the cave menu screen. Four toggle buttons (abilities, collection, items, powerups) each
 * open or close a panel, and only one panel stays open: opening any panel first calls backAll,
 * which calls the handler of the panel already open so that it takes its closing branch. The
 * public bool flags are the shared state. Update reads them every frame to darken the screen and
 * to switch the arrow colliders on or off. Back and Escape close whatever is open first, and leave
 * for the main menu only when nothing is open.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class GUICave : MonoBehaviour
{
	/// <summary>
	/// Hidden by backAll, so opening any panel or pressing Back dismisses it.
	/// </summary>
	public GameObject popup;
	private GameObject guiAbilitiesObject;
	private GameObject guiCollectionObject;
	private GameObject guiDinoHomeObject;
	private GameObject guiItemsObject;
	private GameObject guiPowerupsObject;
	private GameObject guiBackObject;
	public GameObject guiLeftObject;
	public GameObject guiRightObject;
	private ScreenFaderController screenFader;
	private GUIManager guiAbilities;
	private GUIManager guiCollection;
	private GUIManager guiItems;
	private GUIManager guiPowerups;
	/// <summary>
	/// Parent of the three scroll views. Its ScrollController is pointed at the list being shown,
	/// and its BoxCollider2D is on only while a list panel is open.
	/// </summary>
	private GameObject ListObject;
	private GameObject Abilities;
	private GameObject Items;
	private GameObject Powerups;
	private CaveCameraScript cameraScript;

	/// <summary>
	/// Each flag is true while its panel is open. Each handler flips its own flag at its end, and
	/// backAll and Update only read them.
	/// </summary>
	public bool buttonAbilities;
	public bool buttonCollection;
	public bool buttonItems;
	public bool buttonPowerups;
	/// <summary>
	/// Set by Update when no panel is open. BackButton changes scene only while this is true and
	/// the collection is closed.
	/// </summary>
	public bool allButtonsOff;
	/// <summary>
	/// Gate for fadeOut. Update sets it once no list panel is open.
	/// </summary>
	private bool fadeButtonsOff;
	/// <summary>
	/// Makes fadeIn and fadeOut act only on a change, so calling them every frame from Update does
	/// not restart the fader.
	/// </summary>
	private bool isFaded;
	/// <summary>
	/// Set once the main-menu transition starts, so repeated Back presses do not start it again.
	/// </summary>
	private bool isEndingScene;

	/// <summary>
	/// Lets BackAction choose between closing the info dialog and a normal Back. exitDialogInfo
	/// clears it.
	/// </summary>
	public bool infoDialogOn;

	/// <summary>
	/// Every lookup is by exact scene name. If GameObject.Find returns null, the following
	/// .gameObject or GetComponent access throws, so renaming Buttons, ListObject or their children
	/// breaks startup.
	/// </summary>
	void Awake()
	{
		cameraScript = Camera.main.GetComponent<CaveCameraScript>();
		screenFader = GameObject.Find ("ScreenFader").GetComponent<ScreenFaderController> ();
		GameObject Buttons = GameObject.Find("Buttons").gameObject;
		guiAbilitiesObject = Buttons.gameObject.transform.Find ("abilities_btn").gameObject;
		guiCollectionObject = Buttons.gameObject.transform.Find ("collection_btn").gameObject;
		guiDinoHomeObject = Buttons.gameObject.transform.Find ("dino_home_btn").gameObject;
		guiItemsObject = Buttons.gameObject.transform.Find ("items_btn").gameObject;
		guiPowerupsObject = Buttons.gameObject.transform.Find ("powerups_btn").gameObject;
		guiBackObject = Buttons.gameObject.transform.Find ("back_btn").gameObject;
		ListObject = GameObject.Find ("ListObject").gameObject;
		Abilities = ListObject.gameObject.transform.Find ("ScrollViewAbilities").gameObject;
		Items = ListObject.gameObject.transform.Find ("ScrollViewItems").gameObject;
		Powerups = ListObject.gameObject.transform.Find ("ScrollViewPowerups").gameObject;

		guiAbilities = guiAbilitiesObject.GetComponent<GUIManager>();
		guiCollection = guiCollectionObject.GetComponent<GUIManager>();
		guiItems = guiItemsObject.GetComponent<GUIManager>();
		guiPowerups = guiPowerupsObject.GetComponent<GUIManager>();

		// With no store data and no connection, the three shop-backed buttons are disabled from
		// the start. The collection button stays usable.
		if (!GameManagerScript.isStoreLoaded && !GameManagerScript.isInternetReachable) {
			ErrorDialogScript.ShowErrorDialog();
			disableButtons();
		}
	}

	/// <summary>
	/// Puts the three shop buttons in DISABLE state, tints their sprites, and turns off
	/// ButtonClickCave on ItemsLeftList so that shortcut cannot open the items panel either.
	/// </summary>
	void disableButtons() {
		guiAbilities.state = GUIManager.BUTTON_STATE.DISABLE;
		guiAbilities.GetComponent<SpriteRenderer>().color = new Color(0.49019608f, 0.49019608f, 0.49019608f); //7d7d7dff
		
		guiItems.state = GUIManager.BUTTON_STATE.DISABLE;
		guiItems.GetComponent<SpriteRenderer>().color = new Color(0.49019608f, 0.49019608f, 0.49019608f); //7d7d7dff
		
		guiPowerups.state = GUIManager.BUTTON_STATE.DISABLE;
		guiPowerups.GetComponent<SpriteRenderer>().color = new Color(0.49019608f, 0.49019608f, 0.49019608f); //7d7d7dff
		GameObject.Find ("ItemsLeftList").gameObject.GetComponent<ButtonClickCave>().enabled = false;
	}

	/// <summary>
	/// Opening makes the inner list (first child of ScrollViewAbilities) the scroll target and
	/// shows the loading icon until the shop has loaded. It then resets the list to x = -20 and
	/// starts the slide-in animation. Closing turns off the collider, animation and icon.
	/// </summary>
	public void abilities_btn() {
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		if(!cameraScript.lockUI) { //jezeli nie jest zablokowane
			if(!buttonAbilities) {
				// buttonAbilities is still false here, so backAll does not call back into this
				// method. It only closes the other panels.
				backAll();
				guiAbilities.state = GUIManager.BUTTON_STATE.ENABLE;
				ListObject.GetComponent<ScrollController> ().actualListOn = Abilities.transform.GetChild(0).gameObject;
				if (!Abilities.transform.GetChild (0).GetComponent<AbilitiesListGenerator> ().shopLoaded) CaveCameraScript.enableLoadingIcon();
				else CaveCameraScript.disableLoadingIcon();
				ListObject.GetComponent<BoxCollider2D>().enabled = true;
				// Puts the list back at its start offset, so each reopening begins from the same
				// place.
				Abilities.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
				Abilities.GetComponent<Animator>().SetBool("animate", true); //animacja
			}
			else {
				guiAbilities.state = GUIManager.BUTTON_STATE.NORMAL;
				ListObject.GetComponent<BoxCollider2D>().enabled = false;
				Abilities.GetComponent<Animator>().SetBool("animate", false); //animacja
				CaveCameraScript.disableLoadingIcon();
			}
			buttonAbilities = !buttonAbilities;
		}
		
		// Runs even when the UI is locked, so every press re-checks the dino tap state.
		cameraScript.CheckDinoTap();
	}
	void fadeIn()
	{
		if(!isFaded)
		{
			// Darkens the screen with black at 0.8.
			screenFader.fadeToColor(0, 0, 0, 0.8f);
			isFaded = true;
		}
	}
	void fadeOut()
	{
		// Lightens only when a fade is active and Update has flagged that no list panel is open.
		if(isFaded && fadeButtonsOff)
		{
			screenFader.fadeToColor(0, 0, 0, 0.1f);
			isFaded = false;
		}	
	}
	public void LeftArrowButton() {
		cameraScript.LeftArrow();
	}
	public void RightArrowButton() {
		cameraScript.RightArrow();
	}

	/// <summary>
	/// The collection uses no list panel. Opening sets the background to CLOSE and sends the
	/// current dino off screen, and closing brings the dino back and restores NORMAL. While it is
	/// open, Update leaves the screen undarkened but keeps the arrow colliders off.
	/// </summary>
	public void collection_btn() {
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		if(!cameraScript.lockUI) { //jezeli nie jest zablokowane
			if(!buttonCollection) {
				backAll();
				CaveManager.markManageCollection(false);
				guiCollection.state = GUIManager.BUTTON_STATE.ENABLE;
				cameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.CLOSE;
				Camera.main.GetComponent<CaveCameraScript>().actualDinoOutOfScreen();
				}else {
				guiCollection.state = GUIManager.BUTTON_STATE.NORMAL;
				cameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.NORMAL;
				Camera.main.GetComponent<CaveCameraScript>().actualDinoComeBackToScreen();
				}
					buttonCollection = !buttonCollection;
		}
		
		cameraScript.CheckDinoTap();
	}
	/// <summary>
	/// Closes every open panel without opening another.
	/// </summary>
	public void DinoHomeButton() {
		backAll();
	}
	/// <summary>
	/// Follows the abilities toggle pattern. On opening, it also builds the items list once the
	/// shop data has arrived (shopLoaded true, isLoaded still false). generateList sets isLoaded,
	/// so this path builds the list at most once.
	/// </summary>
	public void items_btn() {
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		if(!cameraScript.lockUI) { //jezeli nie jest zablokowane
			if(!buttonItems) {
				backAll();
				ItemsListGenerator list = Items.transform.GetChild(0).gameObject.GetComponent<ItemsListGenerator>();
				if(list.shopLoaded && !list.isLoaded) {
					list.generateList();
				}
				ListObject.GetComponent<ScrollController> ().actualListOn = Items.transform.GetChild(0).gameObject;
				guiItems.state = GUIManager.BUTTON_STATE.ENABLE;
				ListObject.GetComponent<BoxCollider2D>().enabled = true;
				if (!list.shopLoaded) CaveCameraScript.enableLoadingIcon();
				else CaveCameraScript.disableLoadingIcon();
				Items.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
				Items.GetComponent<Animator>().SetBool("animate", true); //animacja
			}
			else {
				guiItems.state = GUIManager.BUTTON_STATE.NORMAL;
				ListObject.GetComponent<BoxCollider2D>().enabled = false;
				Items.GetComponent<Animator>().SetBool("animate", false); //animacja
				CaveCameraScript.disableLoadingIcon();
			}
			buttonItems = !buttonItems;
		}
		
		cameraScript.CheckDinoTap();
	}
	
	/// <summary>
	/// Same pattern as items_btn, for the powerups list.
	/// </summary>
	public void powerups_btn() {
		if(!cameraScript.lockUI) { //jezeli nie jest zablokowane
			if(!buttonPowerups) {
				backAll();
				PowerupsListGenerator list = Powerups.transform.GetChild(0).gameObject.GetComponent<PowerupsListGenerator>();
				if(list.shopLoaded && !list.isLoaded) {
					list.generateList();
				}
				ListObject.GetComponent<ScrollController> ().actualListOn = Powerups.transform.GetChild(0).gameObject;
				guiPowerups.state = GUIManager.BUTTON_STATE.ENABLE;
				ListObject.GetComponent<BoxCollider2D>().enabled = true;
				if (!Powerups.transform.GetChild(0).gameObject.GetComponent<PowerupsListGenerator>().shopLoaded) CaveCameraScript.enableLoadingIcon();
				else CaveCameraScript.disableLoadingIcon();
				Powerups.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
				Powerups.GetComponent<Animator>().SetBool("animate", true); //animacja
			}
			else {
				guiPowerups.state = GUIManager.BUTTON_STATE.NORMAL;
				ListObject.GetComponent<BoxCollider2D>().enabled = false;
				Powerups.GetComponent<Animator>().SetBool("animate", false); //animacja
				CaveCameraScript.disableLoadingIcon();
			}
			buttonPowerups = !buttonPowerups;
		}
		
		cameraScript.CheckDinoTap();
	}
	
	/// <summary>
	/// Each open panel is closed by calling its own handler, which sees its flag set and takes the
	/// closing branch. Every opening path calls this first, so normally at most one flag is true.
	/// Afterwards the popup and loading icon are hidden unconditionally.
	/// </summary>
	private void backAll() {
		if(buttonAbilities) {
			abilities_btn();
		}
		
		if(buttonCollection) {
			collection_btn();
		}
		
		if(buttonItems) {
			items_btn();
		}
		
		if(buttonPowerups) {
			powerups_btn();
		}

		if(popup.active) {
			popup.SetActive(false);
		}

		CaveCameraScript.disableLoadingIcon();
	}
	/// <summary>
	/// Coroutine for callers to start. It waits 0.1 s, then plays the Poof sound.
	/// </summary>
	public static IEnumerator playInfoDialogCaveSound() {
		yield return new WaitForSeconds(0.1f);
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Poof);
	}
	public void DinoTapCollider()
	{
		// A tap on a locked dino only plays the disabled click sound.
		if(cameraScript.actualHero.GetComponent<PlatformerController2dCave>().stateLocked != PlatformerController2dCave.ActveStatus.LOCKED) { //nie jest zablokowane
			// With integer bounds, Random.Range excludes the upper value, so 0 (jump) and 1 (hit)
			// each come up about half the time. A jump roll while airborne does nothing.
			switch(UnityEngine.Random.Range(0, 2)) {
			case 0:
				if(cameraScript.actualHero.GetComponent<PlatformerController2dCave>().grounded) {
					cameraScript.dinoJump();
				}
				break;
			case 1:
				cameraScript.dinoHit();
				break;
			}
		} else {
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
		}
	}

	public void CollectionObject() {
		GameObject list = GameObject.Find ("CollectionObject").gameObject;
		// Sets the fourth child of the CollectionObject scene object to UNLOCKED. The global::
		// prefix separates the component type from this method of the same name.
		list.transform.GetChild (3).GetComponent<CollectionObject> ().state = global::CollectionObject.CollectionState.UNLOCKED;
	}
	
	public void BackButton() {
		if(!cameraScript.lockUI) { //jezeli nie jest zablokowane
			// With nothing open and the collection closed, Back starts the fade to MainMenuScene
			// exactly once. Otherwise it only closes what is open.
			if(allButtonsOff && !buttonCollection) {
				if(!isEndingScene)
				{
					screenFader.goToNextScene("MainMenuScene");
					isEndingScene = true;

				}
			}else {
				backAll();

			}
		}
		cameraScript.CheckDinoTap();
	}

	void Update() {
		// Recomputes the UI every frame from the flags. No list panel open lifts the fade. If the
		// collection is also closed, allButtonsOff is set and the arrows come back after 0.4 s;
		// otherwise the arrows stay off. Any list panel open darkens the screen and turns the
		// arrows off.
		if(!buttonAbilities && !buttonPowerups && !buttonItems) {
			fadeOut();
			if (!buttonCollection) {
				allButtonsOff = true;
				fadeButtonsOff = true;
				StartCoroutine(EnableArrowsColliders (0.4f));
			}
			else  {
				fadeButtonsOff = true;
				guiLeftObject.GetComponent<BoxCollider2D>().enabled = false;
				guiRightObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		} else {
			fadeIn();
			allButtonsOff = false;
			guiLeftObject.GetComponent<BoxCollider2D>().enabled = false;
			guiRightObject.GetComponent<BoxCollider2D>().enabled = false;
		}

		// Escape is acted on at key release.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			BackAction();
		}
	}

	private void BackAction() {
		// Priority order: an open buy-meats dialog closes first, then the info dialog, and only
		// otherwise the normal Back behaviour runs.
		if (FindObjectOfType<PointsManager>().GetCurrentState() == PointsManager.guiStates.buyMeatsDialog)
			FindObjectOfType<PointsManager>().CloseBuyMeatsDialog();
		else
			if (!infoDialogOn)
				BackButton();
			else
				exitDialogInfo();
	}

	IEnumerator EnableArrowsColliders(float waitTime)
	{
		// Arrows stay unclickable until 0.4 s after the panels are closed.
		yield return new WaitForSeconds (waitTime);
		guiLeftObject.GetComponent<BoxCollider2D> ().enabled = true;
		guiRightObject.GetComponent<BoxCollider2D> ().enabled = true;
	}
	public void lockUI() {}
	public void unlockUI() {}
	private void exitDialogInfo()
	{
		// GameObject.Find only finds active objects, so this works only while the dialog is
		// showing. The camera script then unlocks the UI.
		GameObject.Find ("InfoDialogCave").SetActive (false);
		infoDialogOn = false;
		cameraScript.unlockUIInfo ();
	}
	//obsluga przyciskow
	public void ButtonClick(GameObject gameObject)
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		// Dispatches on the clicked object's name, so these strings must match scene names
		// exactly. An unknown name only plays the click sound.
		switch (gameObject.name) {
		case "back_btn":
            BackButton ();
			break;
		case "ExitButton":
			exitDialogInfo();
			break;
		case "grafikaPlus":
			screenFader.goToNextScene("ShopScene");
			break;
		case "dino_home_btn":
			DinoHomeButton();
			break;
		case "arrowLeft":
			LeftArrowButton();
			break;
		case "arrowRight":
			RightArrowButton();
			break;
		// Shortcut that toggles the items panel. disableButtons turns it off when the store is
		// unavailable.
		case "ItemsLeftList":
			items_btn();
			break;
		default:
			break;
		}
	}
}
