/*
 * Drives one row of the powerups shop, where a powerup that reads as owned can't be bought again.
 * isUnlocked reads the hero state in GameManagerScript by purchase ID and guards both buy paths
 * and buyItem. After a meat payment, buyItem tells CaveManager which powerup was bought, by the
 * displayed name, and then refreshes the row. The multipack refreshes every row in the same
 * container. showInfo fills the shared info dialog and adds a preview for the multipack.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RowScrollViewPowerups : MonoBehaviour
{
    GameObject popup;
    private CaveManager caveManager;
    private CaveCameraScript caveCameraScript;
    SpriteRenderer powerupsObject;
    public Text NameObject;
    Text PriceMoneyObject;
    Text CostMeatObject;

    public Sprite powerupsSprite;

    public string NameText;
    public string PriceMoneyText;
    public int CostMeat;
    public int rowIndex;
    public string purchaseID;

    void Awake()
    {
        caveManager = Camera.main.GetComponent<CaveManager>();
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
        GameObject canvasObject = transform.Find("CanvasText").gameObject;
        CostMeatObject = gameObject.transform.Find("buyMeat").transform.Find("CanvasText").gameObject.transform.Find("buyText").GetComponent<Text>();
        PriceMoneyObject = gameObject.transform.Find("buyMoney").transform.Find("CanvasText").gameObject.transform.Find("buyText").GetComponent<Text>();
        NameObject = canvasObject.transform.Find("NameText").gameObject.GetComponent<Text>();
        GameObject powerupsObjectGame = transform.Find("powerupsObject").gameObject;
        powerupsObject = powerupsObjectGame.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // GameObject.Find only sees active objects, so InfoDialog must be active, while its first
        // child, the dialog itself, may be hidden.
        popup = GameObject.Find ("InfoDialog").transform.GetChild (0).gameObject;
        NameObject.text = NameText;
        powerupsObject.sprite = powerupsSprite;
        PriceMoneyObject.text = PriceMoneyText;
        CostMeatObject.text = String.Format("{0:n0}", CostMeat);
        // Rows already owned hide their buy buttons as soon as they start.
        checkIsUnlocked();
    }

    public bool isUnlocked
    {

        get
        {
            // A single powerup counts as owned when its state is unlimited, and the multipack only
            // when all three are. An unknown ID is never owned.
            switch (purchaseID)
            {
                case "dino.cave.powerups.double_jump":
                    if (GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
                        return true;
                    break;
                case "dino.cave.powerups.tough_skin":
                    if (GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
                        return true;
                    break;
                case "dino.cave.powerups.slowmotion":
                    if (GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited)
                        return true;
                    break;
                case "dino.cave.powerups.power_multipack":
                    if (GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited &&
                        GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited &&
                        GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
                        return true;
                    break;
                default:
                    return false;
            }
            return false;
        }
    }

    public void checkIsUnlocked()
    {
        if (isUnlocked)
        {
            GameObject moneyButton = gameObject.transform.Find("buyMoney").gameObject;
            moneyButton.SetActive(false);
            GameObject meaButton = gameObject.transform.Find("buyMeat").gameObject;
            meaButton.SetActive(false);
            // Shows the first child of boughtText in place of the two hidden buy buttons.
            gameObject.transform.Find("boughtText").transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only refreshes the display; CaveManager makes the state change in buyItem before this runs.
    /// </summary>
    public void buyPowerup()
    {
        checkIsUnlocked();
    }

    public void buyMultipack()
    {

        GameObject powerupsListContainer = gameObject.transform.parent.gameObject;

        // Starts at 1 because PowerupsListGenerator parents the header to the container first, so
        // child 0 has no row component. The multipack row itself is refreshed too.
        for (int i = 1; i < powerupsListContainer.transform.childCount; i++)
        {

            powerupsListContainer.transform.GetChild(i).GetComponent<RowScrollViewPowerups>().buyPowerup();
        }
    }

    public void buyItem()
    {
        // Returns at once for an owned powerup, so it is not granted twice.
        if (!isUnlocked)
        {
            GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);
            // The shown name picks the CaveManager call; a name not listed only plays the sound.
            switch (NameObject.text)
            {
                case "Power Multipack":
                    // caveManager records the buy first, so the refreshed rows show it bought.
                    caveManager.buyMultipackPowerups();
                    buyMultipack();
                    break;
                case "Tough Skin":
                    caveManager.buyToughSkin();
                    buyPowerup();
                    break;
                case "Slow Motion":
                    caveManager.buySlowMotion();
                    buyPowerup();
                    break;
                case "Double Jump":
                    caveManager.buyDoubleJump();
                    buyPowerup();
                    break;
            }

        }
    }

    public void startBuyingForMoney()
    {
        if (!isUnlocked)
        {
            // The UI is locked before the store call; no grant happens in this method.
            caveCameraScript.lockUIPurchase(20);
            IAP.Instance.Buy(purchaseID);
        }
    }

    public void startBuyingForMeats()
    {
        if (!isUnlocked)
        {
            int payCost = CostMeat;
            // Meat is charged only for a powerup not yet owned, and buyItem runs only when
            // buyForMeats returns true.
            bool payment = caveManager.buyForMeats(payCost);
            if (payment)
            {
                buyItem();
            }
            else
            {
                CaveManager.noMoney();
            }
        }
    }
    public void showInfo(int i)
    {
        // Removes a preview left in the shared dialog by this or another row and restores the
        // plain icon.
        if (popup.transform.Find("MultipackPowerupsPrefab(Clone)"))
        {
            GameObject multipackPowerupsPack = popup.transform.Find("MultipackPowerupsPrefab(Clone)").gameObject;

            Destroy(multipackPowerupsPack);
            popup.transform.Find("Icon").gameObject.SetActive(true);
        }
        if (popup.transform.Find("MultipackItemsPack(Clone)"))
        {
            GameObject multipackItemsPack = popup.transform.Find("MultipackItemsPack(Clone)").gameObject;

            Destroy(multipackItemsPack);
            popup.transform.Find("Icon").gameObject.SetActive(true);
        }
       
        StartCoroutine(GUICave.playInfoDialogCaveSound());
        // i is 1-based, so i = 1 reads entry 0, the same index that gets the multipack prefab in
        // PowerupsListGenerator.
        popup.GetComponent<PopupWindow>().iconSprite = CaveManager.Instance.powerupsIconSprites[i - 1];
        popup.GetComponent<PopupWindow>().titleText = CaveManager.powerupsListName[i - 1];
        popup.GetComponent<PopupWindow>().descriptionText = CaveManager.powerupsListDescription[i - 1];
        popup.SetActive(true);
        caveCameraScript.lockUIInfo(8);

        GameObject titleText = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
        titleText.transform.localPosition = new Vector3(-3.04f, 2.57f, 0);

        // The multipack gets its prefab as a preview, drawn on the UI layer at order 10 above the
        // dialog, with the title moved to make room.
        if (i == 1)
        {
            GameObject multipackPowerupsPack = (GameObject)Instantiate(Resources.Load("CaveScene/Powerups/MultipackPowerupsPrefab"));
            multipackPowerupsPack.transform.parent = popup.transform;
            popup.transform.Find("Icon").gameObject.SetActive(false);
            SpriteRenderer[] childrens = multipackPowerupsPack.GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer srLocal in childrens)
            {
                srLocal.sortingLayerName = "UI";
                srLocal.sortingOrder =10;
            }
            multipackPowerupsPack.GetComponentInChildren<Canvas>().sortingOrder = 10;


            titleText.transform.localPosition = new Vector3(-4.45f, 3, 0);
            multipackPowerupsPack.transform.localPosition = new Vector3(-1.2f, 1.78f, 0);
            
        }
    }
}
