/*
 * Drives one row of the consumable items shop and its link to the left list of owned counts. A
 * meat buy charges CaveManager and then runs buyItem, while a money buy only starts the store
 * purchase. buyItem chooses the grant by the displayed name. Single items add to one left row,
 * while the two packs add to all three, passing the same amounts to CaveManager and to the left
 * rows. showInfo fills the shared info dialog and adds a preview of the contents for the packs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RowScrollViewItems : MonoBehaviour
{

    GameObject popup;
    GameObject leftList;
    private CaveManager caveManager;
    private CaveCameraScript caveCameraScript;
    SpriteRenderer itemsObject;
    Text MultiplierObject;
    Text NameObject;
    Text PriceMoneyObject;

    Text CostMeatObject;

    public Sprite itemsSprite;

    public string MultiplierText;
    public string NameText;
    public string PriceMoneyText;
    public int CostMeat;
    public int rowIndex;
    public string purchaseID;
    public string purchaseUrl;

    void Awake()
    {
        // The ItemsLeftList children are taken by position: 0 indestructibility, 1 super attack, 2
        // extra life, matching the indices in buyItem.
        leftList = GameObject.Find("ItemsLeftList").gameObject;
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
        caveManager = Camera.main.GetComponent<CaveManager>();
        GameObject canvasObject = transform.Find("CanvasText").gameObject;
        CostMeatObject = gameObject.transform.Find("buyMeat").transform.Find("CanvasText").gameObject.transform.Find("buyText").GetComponent<Text>();
        PriceMoneyObject = gameObject.transform.Find("buyMoney").transform.Find("CanvasText").gameObject.transform.Find("buyText").GetComponent<Text>();

        MultiplierObject = canvasObject.transform.Find("Multiplier").gameObject.GetComponent<Text>();
        NameObject = canvasObject.transform.Find("NameText").gameObject.GetComponent<Text>();
        GameObject itemsObjectGame = transform.Find("itemsObject").gameObject;
        itemsObject = itemsObjectGame.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        popup = GameObject.Find ("InfoDialog").transform.GetChild (0).gameObject;
        MultiplierObject.text = MultiplierText;
        NameObject.text = NameText;
        PriceMoneyObject.text = PriceMoneyText;
        CostMeatObject.text = String.Format("{0:n0}", CostMeat);
        itemsObject.sprite = itemsSprite;
    }

    void buySingleItem(int index,int value)
    {
       print("buySingleItem");
        // Adds value to the left row at index and fires its buy trigger; for example, Extra Life
        // adds 2 to row 2.
        leftList.transform.GetChild(index).GetComponent<RowLeftViewItems>().buyItem(value);
        leftList.transform.GetChild(index).GetComponent<Animator>().SetTrigger("buy");
    }

    void buyMultipack(int index1,int index2,int index3)
    {
        print("buyMultipack");
        // Amounts are handed out by child position, so the left list must have no more than three
        // children. For example, Power Pack gives 6, 6 and 2 to rows 0, 1 and 2.
        int[] indexTable = { index1, index2, index3 };
        for (int i = 0; i < leftList.transform.childCount; i++)
        {
            leftList.transform.GetChild(i).GetComponent<RowLeftViewItems>().buyItem(indexTable[i]);
            // Plays the state directly instead of firing the buy trigger used for single items.
            leftList.transform.GetChild(i).GetComponent<Animator>().Play("itemsLeftAnimation");
        }
    }

    public void buyItem()
    {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);
        print("this.NameObject.text: "+this.NameObject.text);
        // A name not in this switch grants nothing but the sound.
        switch (NameObject.text)
        {
            case "Power Pack":
                caveManager.updateMultipackItems(6, 6, 2);
                buyMultipack(6,6,2);
                break;
            case "Mega Power Pack":
                caveManager.updateMultipackItems(15, 15, 5);
                buyMultipack(15, 15, 5);
                break;
            case "Indestructibility":
                caveManager.updateIndestructibilityItems(4);
                buySingleItem(0,4);
                break;
            case "Super Attack":
                caveManager.updateSuperAttackItems(4);
                buySingleItem(1,4);
                break;
            case "Extra Life":
                caveManager.updateExtraLifeItems(2);
                buySingleItem(2,2);
                break;

        }
    }

    public void startBuyingForMoney()
    {
        // There is no owned check here, since items can be bought again. The grant does not happen
        // in this method.
        caveCameraScript.lockUIPurchase(20);
        IAP.Instance.Buy(purchaseID);

    }

    public void startBuyingForMeats()
    {
        int payCost = CostMeat;
        // buyForMeats is asked first, and buyItem runs only when it returns true; otherwise the
        // no-money response is shown.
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

    public void showInfo(int i)
    {
		// Clears a multipack preview left by another row's info and restores the plain icon before
		// filling the dialog.
		if (popup.transform.Find("MultipackItemsPack(Clone)"))
		{
            GameObject multipackItemsPack = popup.transform.Find("MultipackItemsPack(Clone)").gameObject;

            Destroy(multipackItemsPack);
            popup.transform.Find("Icon").gameObject.SetActive(true);
        }
		
		if (popup.transform.Find("MultipackPowerupsPrefab(Clone)"))
		{
            GameObject multipackPowerupsPack = popup.transform.Find("MultipackPowerupsPrefab(Clone)").gameObject;

            Destroy(multipackPowerupsPack);
            popup.transform.Find("Icon").gameObject.SetActive(true);
        }

        StartCoroutine(GUICave.playInfoDialogCaveSound());

        // i is 1-based: 1 and 2 are the two packs, reading entries 0 and 1 of the item arrays.
        popup.GetComponent<PopupWindow>().iconSprite = CaveManager.Instance.itemsIconSprites[i - 1];
        popup.GetComponent<PopupWindow>().titleText = CaveManager.itemsListName[i - 1];
        popup.GetComponent<PopupWindow>().descriptionText = CaveManager.itemsListDescription[i - 1];
        popup.SetActive(true);
        caveCameraScript.lockUIInfo(8);

        GameObject titleText = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
        titleText.transform.localPosition = new Vector3(-3.04f, 2.57f, 0);


        if (i == 1 || i == 2)
        {

            GameObject multipackItemsPack = (GameObject)Instantiate(Resources.Load("CaveScene/Items/MultipackItemsPack"));
            multipackItemsPack.transform.parent = popup.transform;
            popup.transform.Find("Icon").gameObject.SetActive(false);
            // Moving every sprite and the canvas to the UI layer at order 10 draws the preview
            // above the dialog.
            SpriteRenderer[] childrens = multipackItemsPack.GetComponentsInChildren<SpriteRenderer>();
            
            foreach (SpriteRenderer srLocal in childrens)
            {
                srLocal.sortingLayerName = "UI";
                srLocal.sortingOrder = 10;
            }
            multipackItemsPack.GetComponentInChildren<Canvas>().sortingOrder = 10;

            // With a preview shown, the title moves up and left to make room.
            titleText.transform.localPosition = new Vector3(-4.45f, 3, 0);
            multipackItemsPack.transform.localPosition = new Vector3(-1f, 1.78f, 0);
            GameObject canvasObject = multipackItemsPack.transform.Find("CanvasText").gameObject;
            // These counts match the amounts buyItem grants for Power Pack and Mega Power Pack.
            if (i == 1)
            {
                canvasObject.transform.GetChild(0).GetComponent<Text>().text = "x6";
                canvasObject.transform.GetChild(1).GetComponent<Text>().text = "x6";
                canvasObject.transform.GetChild(2).GetComponent<Text>().text = "x2";
            }
            else
            {
                canvasObject.transform.GetChild(0).GetComponent<Text>().text = "x15";
                canvasObject.transform.GetChild(1).GetComponent<Text>().text = "x15";
                canvasObject.transform.GetChild(2).GetComponent<Text>().text = "x5";
            }
        }
    }
}
