/*
 * Builds the powerups shop list: it hides the loading icon, then spawns a header and one row
 * prefab per shop item. The rows stack downward under the object tagged ListContainerPowerups.
 * Each row is filled from its shop item and from CaveManager arrays that share its index. The
 * first row gets the multipack preview prefab instead of an icon sprite. generateList marks both
 * the list and the store as loaded, while createPowerupsList only sets shopLoaded.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
public class PowerupsListGenerator : MonoBehaviour
{
    List<RowScrollViewPowerups> powerupsList;
    private CaveCameraScript caveCameraScript;
    public bool shopLoaded = false;
    public bool isLoaded;
    public float startYRow = 3.45f;
    public float powerupsRowYDiferrence = 2.6f;
    private readonly float powerupsSize = CaveManager.powerupsListName.Length;


    void Awake()
    {
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
        powerupsList = new List<RowScrollViewPowerups>();
    }

    public void createPowerupsList()
    {
        shopLoaded = true;
    }

    public void generateList()
    {
        isLoaded = true;
        CaveCameraScript.disableLoadingIcon();
        // The float start is truncated, so 3.45 puts the header at y 3. The 2.6 spacing is
        // truncated to 2 as well, so rows follow at 0, -2, -4 and so on.
        int startYPositionRow = (int)startYRow;

        GameObject powerupsHeader = (GameObject)Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
        GameObject canvasObject = powerupsHeader.transform.Find("CanvasText").gameObject;
        GameObject titleGo = canvasObject.transform.Find("NameText").gameObject;
        titleGo.GetComponent<Text>().text = "POWERUPS";
        powerupsHeader.transform.parent = GameObject.FindGameObjectWithTag("ListContainerPowerups").transform;
        powerupsHeader.transform.position = new Vector2(-20f, startYPositionRow);

        startYPositionRow -= 3;
        int powerupsIndex = 0;

        // The loop index also reads the meat cost and sprite arrays, so those arrays must hold an
        // entry for every shop item in the same order.
        foreach (Torvotor.Payment.ShopItem powerupsItem in CaveData.PowerupsList)
        {  
            RowScrollViewPowerups powerupsRowScrollView;

            powerupsRowScrollView = Instantiate(Resources.Load<RowScrollViewPowerups>("CaveScene/Powerups/PowerupsListRow"));
            powerupsRowScrollView.NameText = powerupsItem.Name;
            powerupsRowScrollView.PriceMoneyText = powerupsItem.LocalizedPriceString;
            powerupsRowScrollView.CostMeat = CaveManager.powerupsMeatCost[powerupsIndex];
            powerupsRowScrollView.rowIndex = powerupsIndex;
            powerupsRowScrollView.purchaseID = powerupsItem.Id;

            generatePowerPackSprites(powerupsRowScrollView, powerupsIndex);

            powerupsList.Add(powerupsRowScrollView);

            powerupsRowScrollView.transform.parent = GameObject.FindGameObjectWithTag("ListContainerPowerups").transform;
            powerupsRowScrollView.transform.position = new Vector2(-20f, startYPositionRow);

            startYPositionRow -= (int)powerupsRowYDiferrence;
            powerupsIndex++;
        }
        GameManagerScript.isStoreLoaded = true;
    }
    /// <summary>
    /// Index 0 is the multipack row: it gets the multipack prefab as a child instead of an icon
    /// sprite.
    /// </summary>
    void generatePowerPackSprites(RowScrollViewPowerups row, int index)
    {
        if (index != 0)
        {
            Sprite powerupSpriteTemp = CaveManager.Instance.powerupsIconSprites[index];
            row.powerupsSprite = powerupSpriteTemp;
        }
        else
        {
            generateMultipackSprites(row);
        }
    }

    void generateMultipackSprites(RowScrollViewPowerups row)
    {
        GameObject multipackItemsPack = (GameObject)Instantiate(Resources.Load("CaveScene/Powerups/MultipackPowerupsPrefab"));
        multipackItemsPack.transform.parent = row.transform;

        // The offset is local, so the preview keeps the same spot relative to its row wherever the
        // row is placed.
        multipackItemsPack.transform.localPosition = new Vector3(-0.23f, 0.2f, 0);
    }

    bool isPowerups(string itemId)
    {
        var separators = new char[] { '.' };
        var splt = itemId.Split(separators);
        return splt[2] == "powerups";

    }

}
