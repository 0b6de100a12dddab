/*
 * Builds the items shop list in the cave. Start places three summary rows on ItemsLeftList, and
 * createItemsList marks the shop data as arrived. GUICave.items_btn then calls generateList, which
 * creates a header plus one row for each shop product whose id has "item" as its third
 * dot-separated part. The row counter indexes CaveManager's parallel arrays for multiplier, meat
 * cost and icon. The first two rows get a multipack graphic instead of a single icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemsListGenerator : MonoBehaviour
{
	/// <summary>
	/// Rows created by generateList, in display order.
	/// </summary>
	List<RowScrollViewItems> itemsList;
	CaveCameraScript caveCameraScript;
	public bool shopLoaded;
	public bool isLoaded;
	/// <summary>
	/// Cast to int in generateList, so the default 3.45 places the header at y 3.
	/// </summary>
	public float startYRow = 3.45f;
	public float itemsRowYDiferrence = 3f;
	public float startYLeftRow = 2f;
	public float itemsLeftRowYDiferrence = 1f;
	readonly float itemsSize = CaveManager.itemsListName.Length;
	void Awake ()
	{
		caveCameraScript = Camera.main.GetComponent<CaveCameraScript> ();
		itemsList = new List<RowScrollViewItems>();
	}
	// Use this for initialization
	void Start ()
	{
		loadItemsLeftResources();
	}

	void loadItemsLeftResources() {
		// With the defaults, rows sit at y 2, 1 and 0. Child i shows itemsListCount[i + 2], so
		// entries 2 to 4 are used.
		float y = startYLeftRow;
		for(int i = 0; i < 3; i++) {
			RowLeftViewItems newRow = GameObject.Find ("ItemsLeftList").gameObject.transform.GetChild(i).GetComponent<RowLeftViewItems>();
			newRow.transform.localPosition = new Vector2(0f, y);
			newRow.MultiplierText = CaveManager.itemsListCount[i + 2];
			newRow.update();
			y -= itemsLeftRowYDiferrence;
		}
	}

	/// <summary>
	/// Only records that the shop data is ready. The list is built later, when the panel is opened.
	/// </summary>
	public void createItemsList()
	{
		shopLoaded = true;
	}
	
	public void generateList()
	{
		// Set first, so GUICave.items_btn will not call this again.
		isLoaded = true;
		CaveCameraScript.disableLoadingIcon();
		int y = (int) startYRow;
		//naglowek
		GameObject newHeader = (GameObject)Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
		GameObject Texts = newHeader.transform.Find("CanvasText").gameObject;
		Texts.transform.Find("NameText").gameObject.GetComponent<UnityEngine.UI.Text>().text = "ITEMS";
		newHeader.transform.parent = GameObject.FindGameObjectWithTag("ListContainerItems").transform;
		newHeader.transform.position = new Vector2(-20f, y);
		y -= 3;
		//itemy
		int row = 0;
		// row counts only matching products, so other products leave no gaps in the CaveManager
		// arrays. With the defaults, the header sits at 3 and rows at 0, -3, -6 and so on.
		foreach(Torvotor.Payment.ShopItem item in CaveData.CaveList)
		{
			if(isItems(item.Id)) {
				RowScrollViewItems prefab = Instantiate(Resources.Load<RowScrollViewItems>("CaveScene/Items/ItemsListRow"));
				prefab.MultiplierText = CaveManager.itemsListMultiplier[row];
				prefab.NameText = "" + item.Name;
				prefab.purchaseID = item.Id;
				prefab.PriceMoneyText = item.LocalizedPriceString;

				prefab.rowIndex = row;
				prefab.CostMeat = CaveManager.itemsMeatCost[row]; //cena miesa
				generatePowerPackSprites(prefab, row);
				itemsList.Add(prefab);
				prefab.transform.parent = GameObject.FindGameObjectWithTag("ListContainerItems").transform;
				prefab.transform.position = new Vector2(-20f, y);
				y -= (int) itemsRowYDiferrence;
				row++;
			}
		}
		
		// GUICave.Awake checks this flag to decide whether to disable the shop buttons.
		GameManagerScript.isStoreLoaded = true;
	}
	void generatePowerPackSprites(RowScrollViewItems row, int index) {
		// Rows 0 and 1 are packs: their multiplier text and single icon are cleared and a
		// multipack graphic is added instead. Later rows use itemsIconSprites at the same index.
		if (index > 1) {
			Sprite sprite = CaveManager.Instance.itemsIconSprites[index];
			row.itemsSprite = sprite;
		} else {
			row.MultiplierText = "";
			row.itemsSprite = null;
			generateMultipackSprites(row, index);
		}
	}
	void generateMultipackSprites(RowScrollViewItems row, int index) {
		// Attached to the row, slightly raised. Index 0 labels its three parts x6, x6, x2, and any
		// other index gets x15, x15, x5.
		GameObject newMultipack = (GameObject)Instantiate(Resources.Load("CaveScene/Items/MultipackItemsPack"));
		newMultipack.transform.parent = row.transform;
		newMultipack.transform.localPosition = new Vector3(0, 0.1f, 0);
		GameObject Texts = newMultipack.transform.Find("CanvasText").gameObject;
		if(index == 0) {
			Texts.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "x6";
			Texts.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "x6";
			Texts.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text = "x2";
		} else {
			Texts.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "x15";
			Texts.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = "x15";
			Texts.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text = "x5";
		}
	}
	bool isItems(string itemId)
	{
		char[] delimiter = {'.'};
		// For an id like "a.b.item.c" the third part is "item". An id with fewer than two dots
		// yields too few parts, and the index throws.
		return itemId.Split(delimiter)[2] == "item";
	}
}
