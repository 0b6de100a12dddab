/*
 * Runs a shop dialog that offers three power-ups for meat or for real money. On enable it finds
 * the points panel and the game state, builds the offers with generateProposition, and switches
 * limited power-ups with no uses left to off. A panel is shown only when its gating level is
 * unlocked and the power-up is not unlimited. Visible panels are laid out in a centered row, each
 * showing either a meat buy button or a uses-left label. Purchases and ad rewards change
 * HeroGameState and then rebuild the panels, and ShopReady fills in real-money prices once the
 * store catalog is available.
 */
using UnityEngine;
using DinoRunner;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Collections.Generic;

public class PowerUpBuyDialogController : GUIController {
	
	public GameObject jumpPanel;
	public GameObject skinPanel;
	public GameObject timePanel;
	public GameObject backButton;
	public GameObject pointsPanels;
	
	private bool jumpPanelEnable;
	private bool skinPanelEnable;
	private bool timePanelEnable;
	
	private GameManagerScript gm;
	private HeroGameState heroGameState;

    /// <summary>
    /// Meat cost of one use of any power-up.
    /// </summary>
    private int onePlayPrizeInMeat = 1000;
	
	/// <summary>
	/// Count of visible panels, used to center the row.
	/// </summary>
	private int amountOfActive=0;
	
	public bool shopReady = false;
	
	private string doubleJumpPrice;
	private string toughSkinPrice;
	private string timeSlowPrice = "";
	
	public RunnerGameController runnerGameController;
	
	private GameObject infoPopup;
	
	private GameObject targetAdsObject;
	
	public enum guiStates
	{
		none,
		buyMeatsDialog,
		infoDialog
	}
	
	private void OnEnable () {
		
		pointsPanels = transform.Find("PointsFieldsManager").gameObject;
        pointsPanels.SetActive(true);
		gm= GameManagerScript.Instance;
		
		runnerGameController=FindObjectOfType<RunnerGameController>();
		
		heroGameState = gm.heroGameState;
				
		generateProposition();
		
		pointsPanels.transform.Find("slotMachineClicked").gameObject.GetComponent<ScreenRelativePosition>().verticalMargin=-20;
		pointsPanels.transform.Find("Points").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 49;

		// A limited power-up with zero or fewer uses left is switched to off.
		if (heroGameState.doubleJumpCount <= 0 && heroGameState.doubleJumpState == HeroGameState.PowerUpState.limited) {
			heroGameState.doubleJumpState = HeroGameState.PowerUpState.off;
		}

		if (heroGameState.toughSkinCount <= 0 && heroGameState.toughSkinState == HeroGameState.PowerUpState.limited) {
			heroGameState.toughSkinState = HeroGameState.PowerUpState.off;
		}

		if (heroGameState.timeSlowCount <= 0 && heroGameState.timeSlowState == HeroGameState.PowerUpState.limited) {
			heroGameState.timeSlowState = HeroGameState.PowerUpState.off;
		}
		
		infoPopup=transform.Find("InfoDialog").gameObject;
	}
	
	public void generateProposition(){
		amountOfActive=0;
		
		// Level indices 3, 6 and 9 gate the double jump, tough skin and time slow offers.
		if(gm.gameLevels.gameLevelsArray[3].LevelStatus != LevelStatuses.Locked && heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited){
			jumpPanelEnable=true;
			amountOfActive++;
		}
		else{
			jumpPanelEnable=false;
		}
		
		if(gm.gameLevels.gameLevelsArray[6].LevelStatus != LevelStatuses.Locked && heroGameState.toughSkinState!=HeroGameState.PowerUpState.unlimited){
			skinPanelEnable=true;
			amountOfActive++;
		}
		else{
			skinPanelEnable=false;
		}
		if(gm.gameLevels.gameLevelsArray[9].LevelStatus != LevelStatuses.Locked && heroGameState.timeSlowState!=HeroGameState.PowerUpState.unlimited){
			timePanelEnable=true;
			amountOfActive++;
		}
		else{
			timePanelEnable=false;
		}


		skinPanel.SetActive(skinPanelEnable);
		jumpPanel.SetActive(jumpPanelEnable);
		timePanel.SetActive(timePanelEnable);
		
		// Panels sit 5 units apart, starting at this x: two panels land at -2.5 and 2.5, three at
		// -5, 0 and 5.
		float leftCenter=0;
		switch(amountOfActive){
			case 1:leftCenter=0;break;
			case 2:leftCenter=-2.5f;break;
			case 3:leftCenter=-5;break;
		}
		
		string usesWord="";
		
		List<GameObject> allButton=new List<GameObject>();
		
		// Left-to-right order is always skin, then jump, then time, among the panels that are
		// shown.
		if(skinPanelEnable==true){
			skinPanel.transform.localPosition = new Vector3(leftCenter,1.3f,0);
			leftCenter += 5f;
			
			skinPanel.transform.Find("BuyForMoney").gameObject.SetActive(true);
			// Until ShopReady has run, the price label reads Connect.
			skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? toughSkinPrice : "Connect";

			skinPanel.transform.Find("GetForAds").gameObject.SetActive(false);

			// The meat button appears only when no uses remain. Otherwise the label shows the
			// count with singular or plural wording, for example 1 USE LEFT or 3 USES LEFT.
			if(heroGameState.toughSkinCount == 0) {
				GameObject bu1=skinPanel.transform.Find("BuyForMeat").gameObject;
				bu1.SetActive(true);
				allButton.Add(bu1);
				skinPanel.transform.Find("FreeYet").gameObject.SetActive(false);
			}
			else{
				skinPanel.transform.Find("BuyForMeat").gameObject.SetActive(false);
				skinPanel.transform.Find("FreeYet").gameObject.SetActive(true);
				
				usesWord=heroGameState.toughSkinCount==1?" USE LEFT":" USES LEFT";
				skinPanel.transform.Find("FreeYet").Find("GuiText").Find("UsesLeft").gameObject.GetComponent<Text>().text=heroGameState.toughSkinCount+usesWord;
			}
			
		}
		
		if(jumpPanelEnable==true ){
			jumpPanel.transform.localPosition = new Vector3(leftCenter,1.3f,0);
			leftCenter += 5f;
			
			jumpPanel.transform.Find("BuyForMoney").gameObject.SetActive(true);
			jumpPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? doubleJumpPrice : "Connect";

			jumpPanel.transform.Find("GetForAds").gameObject.SetActive(false);

			if(heroGameState.doubleJumpCount == 0){
				GameObject bu2=jumpPanel.transform.Find("BuyForMeat").gameObject;
                bu2.SetActive(true);
				allButton.Add(bu2);
				jumpPanel.transform.Find("FreeYet").gameObject.SetActive(false);
				}
				
			else{
				jumpPanel.transform.Find("BuyForMeat").gameObject.SetActive(false);
				jumpPanel.transform.Find("FreeYet").gameObject.SetActive(true);
				
				usesWord=heroGameState.doubleJumpCount==1?" USE LEFT":" USES LEFT";
				jumpPanel.transform.Find("FreeYet").Find("GuiText").Find("UsesLeft").gameObject.GetComponent<Text>().text=heroGameState.doubleJumpCount+usesWord;
			}
		}
		
		if(timePanelEnable==true){
			timePanel.transform.localPosition = new Vector3(leftCenter,1.3f,0);
			leftCenter+=5f;
			
			timePanel.transform.Find("BuyForMoney").gameObject.SetActive(true);
			timePanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? timeSlowPrice : "Connect";

			timePanel.transform.Find("GetForAds").gameObject.SetActive(false);
			
			if(heroGameState.timeSlowCount == 0){
				GameObject bu3=timePanel.transform.Find("BuyForMeat").gameObject;
                bu3.SetActive(true);
				allButton.Add(bu3);
				timePanel.transform.Find("FreeYet").gameObject.SetActive(false);
			}
				
			else{
				timePanel.transform.Find("BuyForMeat").gameObject.SetActive(false);
				timePanel.transform.Find("FreeYet").gameObject.SetActive(true);
				usesWord=heroGameState.timeSlowCount==1?" USE LEFT":" USES LEFT";
				timePanel.transform.Find("FreeYet").Find("GuiText").Find("UsesLeft").gameObject.GetComponent<Text>().text=heroGameState.timeSlowCount+usesWord;
			}
		}
		
	}
	
	
	public void showInfo(int i){
		// i is 1-based into CaveManager's power-up name and description lists.
		infoPopup.GetComponent<PopupWindow>().titleText=CaveManager.powerupsListName[i-1];
		infoPopup.GetComponent<PopupWindow>().descriptionText=CaveManager.powerupsListDescription[i-1];
		
		infoPopup.SetActive(true);
	}
	
	
	
	public void BuyForMoneyToughSkinClick(){
		// Purchases go through IAP only after ShopReady; before that, the error dialog is shown.
		if(shopReady==true){
		runnerGameController.PowerUpBuyDialogBuyClick();
		IAP.Instance.Buy("dino.cave.powerups.tough_skin");
		}else{
			ErrorDialogScript.ShowErrorDialog();
		}
	}
	
	public void BuyForMoneyTimeSlowClick(){
		if(shopReady==true){
		runnerGameController.PowerUpBuyDialogBuyClick();
		IAP.Instance.Buy("dino.cave.powerups.slowmotion");
		}else{
			ErrorDialogScript.ShowErrorDialog();
		}
	}
	
	public void BuyForMoneyDoubleJumpClick(){
		if(shopReady==true){
		runnerGameController.PowerUpBuyDialogBuyClick();
		IAP.Instance.Buy("dino.cave.powerups.double_jump");
		}else{
			ErrorDialogScript.ShowErrorDialog();
		}
	}
	
	public void BuyForMeatToughSkinClick(){
        // buyForTheMeats decides whether the meat is enough. On success one use is added and the
        // state becomes limited, and the rebuild hides the meat button because the count is no
        // longer 0.
        if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
        {
            heroGameState.toughSkinCount++;
			heroGameState.toughSkinState = HeroGameState.PowerUpState.limited;
			generateProposition();
		}
		else{
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
		}
	}
	
	public void BuyForMeatTimeSlowClick(){
        if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
        {
            heroGameState.timeSlowCount++;
			heroGameState.timeSlowState = HeroGameState.PowerUpState.limited;
			generateProposition();
		}
		else{
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
		}
	}
	
	public void BuyForMeatDoubleJumpClick(){
        if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
        {
            heroGameState.doubleJumpCount++;
			heroGameState.doubleJumpState = HeroGameState.PowerUpState.limited;
			generateProposition();
		}
		else{
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
		}
	}
	
	public void GetForFree(){


		// The reward goes to the power-up matching the object's name, and an unlimited state is
		// kept. Unknown names only log an error, and the panels are still rebuilt.
		switch(targetAdsObject.name){
			case "ButtonDoubleJump" : {
				heroGameState.doubleJumpCount++;

				if(heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited){
					heroGameState.doubleJumpState = HeroGameState.PowerUpState.limited;
				}

				break;
			}
			case "ButtonToughSkin" : {
				heroGameState.toughSkinCount++;

				if(heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited){
					heroGameState.toughSkinState = HeroGameState.PowerUpState.limited;
				}
				break;
			}
			case "ButtonTimeSlow" : {
				heroGameState.timeSlowCount++;

				if(heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited){
					heroGameState.timeSlowState = HeroGameState.PowerUpState.limited;
				}

				break;
			}
			default : {Debug.LogError("PowerUpBuyDialogController.GetForFree(): "+targetAdsObject.name + " error" );break;}
		}
		generateProposition();
		
	}

#region Follow IAP

	public void ShopReady()
	{
		shopReady = true;
		
		// Each matching catalog price is formatted as currency for the current culture. Only
		// visible panels update now; hidden ones pick up the price on the next
		// generateProposition.
		foreach (ProductCatalogItem item in IAP.Instance.AllProductCatalogItems) 
		{
			
			if(item.id == "dino.cave.powerups.double_jump"){
				doubleJumpPrice = string.Format ("{0:C}", item.googlePrice.value );
				
				if(jumpPanelEnable){
					jumpPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? doubleJumpPrice : "Connect";
				}
			}
			
			if(item.id == "dino.cave.powerups.slowmotion"){
				timeSlowPrice = string.Format ("{0:C}", item.googlePrice.value );
				
				if(timePanelEnable){
					timePanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? timeSlowPrice : "Connect";
				}
			}
			if(item.id == "dino.cave.powerups.tough_skin"){
				toughSkinPrice = string.Format ("{0:C}", item.googlePrice.value );
				
				if(skinPanelEnable){
					skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? toughSkinPrice : "Connect";
				}
			}
		}
	}

#endregion
	
	public void closeInfoDialog(){
		if(infoPopup!=null){
			infoPopup.SetActive(false);
		}
	}
	
	public guiStates GetCurrentState(){
		// Closes at most one open sub-dialog, checking the meat dialog before the info popup, and
		// reports which one it closed; none means nothing was open.
		if(pointsPanels.GetComponent<PointsManager>().GetCurrentState()==PointsManager.guiStates.buyMeatsDialog){
			pointsPanels.GetComponent<PointsManager>().CloseBuyMeatsDialog();
			return guiStates.buyMeatsDialog;
		}
		if(infoPopup.activeInHierarchy){
			closeInfoDialog();
			return guiStates.infoDialog;
		}
		return guiStates.none;
	}

	public void CloseMeatDialog(){
		pointsPanels.GetComponent<PointsManager>().CloseBuyMeatsDialog();
	}

    public override void ButtonClick(string name)
    {
        // Calls the method whose name matches the button name on this component, so only
        // parameterless methods such as GetForFree can be reached this way.
        Invoke(name, 0);
    }
}
