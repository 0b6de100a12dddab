/*
 * Drives one row of the abilities shop, where each ability has eight levels kept as a bar value in
 * steps of 12.5. A full bar of 100 means level 8, and the row then switches to a MAX state. A meat
 * buy charges CaveManager first and then runs buyItem; the money path only opens the store
 * purchase, and buyingSuccess runs the same buyItem. buyItem raises the level and animates the
 * bar. It then tells CaveManager and the parent AbilitiesListGenerator which ability rose, picked
 * by the displayed name, and calls markManage. showInfo fills the shared info dialog for a 1-based
 * ability index.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class RowScrollViewAbilities : MonoBehaviour
{
    GameObject popup;
    private CaveManager caveManager;
    private CaveCameraScript caveCameraScript;
    SpriteRenderer RoarObject;
    SpriteRenderer AbilitiesObject;
    Text LevelNameObject;
    Text CostMeatObject;
    public Text NameObject;
    BarScript BarObject;
    public Sprite RoarSprite;
    public Sprite AbilitiesSprite;
    public string LevelText;
    public string NameText;
    public string PriceMoneyText;
    public int CostMeat;
    public float levelBarValue;
    public int rowIndex;
    private float actualLevel;
    public string purchaseID;
    public bool reachedMax = false;

    void Awake()
    {
        caveManager = Camera.main.GetComponent<CaveManager>();
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();

        GameObject canvasText = transform.Find("CanvasText").gameObject;
        LevelNameObject = canvasText.transform.Find("LevelName").gameObject.GetComponent<Text>();
        CostMeatObject = gameObject.transform.Find("buyMeat").transform.Find("CanvasText").gameObject.transform.Find("buyText").GetComponent<Text>();
        NameObject = canvasText.transform.Find("NameText").gameObject.GetComponent<Text>();

        GameObject RoarGameObject = transform.Find("abilitiesObject").gameObject;
        RoarObject = RoarGameObject.GetComponent<SpriteRenderer>();
        GameObject AbilitiesGameObject = transform.Find("abilities_icon").gameObject;
        AbilitiesObject = AbilitiesGameObject.GetComponent<SpriteRenderer>();
        GameObject BarGameObject = transform.Find("LoadingBar").gameObject;
        BarObject = BarGameObject.GetComponent<BarScript>();
    }

    void Start()
    {
		// GameObject.Find only finds active objects, so InfoDialog must be active, while its first
		// child, the dialog, may be hidden. showInfo relies on this reference being set here.
		popup = GameObject.Find ("InfoDialog").transform.GetChild (0).gameObject;
        caveManager = Camera.main.GetComponent<CaveManager>();
        LevelNameObject.text = LevelText;
        BarObject.CurrentValue = levelBarValue;
        // The level comes from the bar value: 37.5 / 12.5 gives level 3. A value of 100 or more
        // gives 8 or higher and shows MAX.
        actualLevel = BarObject.CurrentValue / 12.5f;

        if (actualLevel < 8)
        {
            CostMeatObject.text = String.Format("{0:n0}", CostMeat);
        }
        else
        {
            abilitiesReachedMax();
        }

        NameObject.text = NameText;

        
        RoarObject.sprite = RoarSprite;
        AbilitiesObject.sprite = AbilitiesSprite;
        // Only the row whose rowIndex equals the number of ability names calls markManage at
        // start.
        if (rowIndex == CaveManager.abilitiesListName.Length)
        {
            markManage();
        }



    }

    void abilitiesReachedMax()
    {
        CostMeatObject.text = "MAX";
        // Zeroing the cost and setting reachedMax blocks both buy paths for this row.
        CostMeat = 0;
        reachedMax = true;
        GameObject meatButton = gameObject.transform.Find("buyMeat").gameObject;
        meatButton.SetActive(false);
        GameObject fullIcon = gameObject.transform.Find("fullIcon").gameObject;
        fullIcon.SetActive(true);

    }

    void markManage()
    {
        caveManager.markManageAbilities();
    }

    public void startBuyingForMeats()
    {
        if (!reachedMax)
        {
            int payCost = CostMeat;
            bool payment = caveManager.buyForMeats(payCost);
            if (payment)
            {
                buyItem();
            }
            else
            {
                CaveManager.noMoney();
            }
        } else {
            return;
        }
        
    }

    public void buyItem()
    {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);
        actualLevel++;
        // Stops an earlier bar fill so two coroutines don't raise the same bar at once. This also
        // stops any other coroutine running on this component.
        StopAllCoroutines();
        StartCoroutine(upBarLevel(actualLevel * 12.5f));
        if (actualLevel == 8)
        {
            abilitiesReachedMax();
        }

        gameObject.GetComponent<Animator>().SetTrigger("buy");
        // The row must be a child of the object holding AbilitiesListGenerator. The name switch
        // below picks which CaveManager level rises and the key passed to updateLevel; a name not
        // listed changes neither.
        AbilitiesListGenerator listGenerator = gameObject.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
        switch (NameObject.text)
        {
            case "Meat Magnet":
                caveManager.increaseMeatMagnetLevel();
                listGenerator.updateLevel(this, purchaseID, "meatmagnet", (int)actualLevel);
                break;
            case "Score Booster":
                caveManager.increaseScoreBoosterLevel();
                listGenerator.updateLevel(this, purchaseID, "scorebooster", (int)actualLevel);
                break;
            case "Extra Power":
                caveManager.increaseVSPowerLevel();
                listGenerator.updateLevel(this, purchaseID, "extrapower", (int)actualLevel);
                break;
            case "Fearless Killer":
                caveManager.increaseFearlessLevel();
                listGenerator.updateLevel(this, purchaseID, "fearlesskiller", (int)actualLevel);
                break;
            case "Unbeatable Sprinter":
                caveManager.increaseUnbeatableSprinterLevel();
                listGenerator.updateLevel(this, purchaseID, "unbeatablesprinter", (int)actualLevel);
                break;
        }
        markManage();
    }
    /// <summary>
    /// Reapplies LevelText, levelBarValue and CostMeat after they were set from outside, using the
    /// same level rule as Start.
    /// </summary>
    public void updateData()
    {
        LevelNameObject.text = LevelText;
        BarObject.CurrentValue = levelBarValue;
        actualLevel = BarObject.CurrentValue / 12.5f;
        if (actualLevel < 8)
        {
            CostMeatObject.text = String.Format("{0:n0}", CostMeat);
        }
        else
        {
            abilitiesReachedMax();
        }

    }

    public void startBuyingForMoney()
    {
        if (!reachedMax)
        {
            // Locks the UI before the store call. This method does not raise the level;
            // buyingSuccess does.
            caveCameraScript.lockUIPurchase(20);
            IAP.Instance.Buy(purchaseID);

        }
    }

    public void buyingSuccess()
    {
        buyItem();
    }

    /// <summary>
    /// Adds 1 every 0.01 seconds and restarts itself until the bar value reaches or passes the
    /// target. For example, from 37.5 toward 50 it steps 38.5, 39.5 and stops at 50.5.
    /// </summary>
    IEnumerator upBarLevel(float level)
    {
        yield return new WaitForSeconds(0.01f);

        BarObject.CurrentValue += 1;
        if (BarObject.CurrentValue < level)
        {
            StartCoroutine(upBarLevel(level));
        }
    }

    public void showInfo(int i)
    {
        // Removes a multipack preview left in the shared dialog by an items or powerups row and
        // restores the plain icon. Unity names instances with the (Clone) suffix.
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

        GameObject titleText = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
        GameObject descriptionText = popup.transform.Find("Texts").gameObject.transform.Find("DescriptionText").gameObject;
        GameObject eatButton = popup.transform.Find("buttonEatObject").gameObject.transform.GetChild(0).gameObject;
        titleText.transform.localPosition = new Vector3(-2.79f, 2.57f, 0);
        // i is 1-based, so i = 1 reads entry 0 of the ability icon, name and description arrays.
        popup.GetComponent<PopupWindow>().iconSprite = CaveManager.Instance.abilitiesIconSprites[i - 1];
        popup.GetComponent<PopupWindow>().titleText = CaveManager.abilitiesListName[i - 1];
        popup.GetComponent<PopupWindow>().descriptionText = CaveManager.abilitiesListDescription[i - 1];
        popup.SetActive(true);
        // Only the fourth ability shows the eat button, with a smaller description size.
        if (i == 4)
        {
			descriptionText.GetComponent<TypogenicText> ().Size = 5;
            eatButton.SetActive(true);
        }
        else
        {
			descriptionText.GetComponent<TypogenicText> ().Size = 6;
            eatButton.SetActive(false);
        }
        caveCameraScript.lockUIInfo(8);
    }
}
