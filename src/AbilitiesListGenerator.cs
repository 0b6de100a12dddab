/*
 * Builds the abilities shop list once. createAbilitiesList places a header and then one row per
 * ability, in a fixed order, under the object tagged ListContainerAbilities. For each ability it
 * picks the id in CaveData.AbilitesList whose level segment matches the player's level from
 * CaveManager.abilitiesListLevel. The rowIndex field is shared state: it selects the level, the
 * icon and the row number, so fillRowAbilities must run before rowIndex advances. updateLevel
 * later refreshes one row after its level changes. Ids are dot-separated, with the ability key in
 * the third segment and the level name in the fourth.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AbilitiesListGenerator : MonoBehaviour {
	
	List<RowScrollViewAbilities> abilitiesList;
	
	private int rowIndex = 0;
	
	/// <summary>
	/// Header Y; it is truncated to an int, so 3.45 puts the header at 3.
	/// </summary>
	public float startYRow = 3.45f;
	/// <summary>
	/// Row spacing, also truncated to an int when used, so 3.45 gives 3-unit steps.
	/// </summary>
	public float abilitiesRowYDiferrence = 3.45f;
	
	private readonly float abilitiesSize = CaveManager.abilitiesListName.Length; 
	public bool shopLoaded = false;
	
	/// <summary>
	/// Set only once the fifth row is built; until then a later call runs the whole build again.
	/// </summary>
	private bool listGenerated = false;

	void Awake()
	{
		abilitiesList = new List<RowScrollViewAbilities>();
	}
	
	public void createAbilitiesList()
	{
		if (!listGenerated)
		{
			shopLoaded = true;
			CaveCameraScript.disableLoadingIcon();
			// Positions are whole numbers: with the defaults the header sits at 3 and the rows at
			// 0, -3, -6, -9 and -12.
			int actualY = (int)startYRow;
			GameObject header = (GameObject)Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
			GameObject canvasText = header.transform.Find("CanvasText").gameObject;
			canvasText.transform.Find("NameText").gameObject.GetComponent<Text>().text = "ABILITIES";
			header.transform.parent = GameObject.FindGameObjectWithTag ("ListContainerAbilities").transform;
			header.transform.position = new Vector2(-20, actualY);
			actualY -= 3;
			
			// An ability is matched only while rowIndex points at it, so its ids must come after
			// the previous ability's matched id in the list; rowIndex also picks the level read
			// from abilitiesListLevel.
			foreach (string itemId in CaveData.AbilitesList)
			{
				var actualLevel = CaveManager.abilitiesListLevel[rowIndex];
				if (isAbilities(itemId, "meatmagnet") && rowIndex == 0)
				{
					if (getItemByLevel(itemId, actualLevel))
					{
						createAbiltiesRow(itemId, actualY, actualLevel);		
						actualY -= (int)abilitiesRowYDiferrence;
						rowIndex++;
					}
				}
				if (isAbilities(itemId, "scorebooster") && rowIndex == 1)
				{
					if (getItemByLevel(itemId, actualLevel))
					{
						createAbiltiesRow(itemId, actualY, actualLevel);		
						actualY -= (int)abilitiesRowYDiferrence;
						rowIndex++;
					}
				}
				if (isAbilities(itemId, "extrapower") && rowIndex == 2)
				{
					if (getItemByLevel(itemId, actualLevel))
					{
						createAbiltiesRow(itemId, actualY, actualLevel);		
						actualY -= (int)abilitiesRowYDiferrence;
						rowIndex++;
					}
				}
				
				if (isAbilities(itemId, "fearlesskiller") && rowIndex == 3)
				{
					if (getItemByLevel(itemId, actualLevel))
					{
						createAbiltiesRow(itemId, actualY, actualLevel);		
						actualY -= (int)abilitiesRowYDiferrence;
						rowIndex++;
					}
				}
				
				if (isAbilities(itemId, "unbeatablesprinter") && rowIndex == 4)
				{
					if (getItemByLevel(itemId, actualLevel))
					{
						createAbiltiesRow(itemId, actualY, actualLevel);		
						actualY -= (int)abilitiesRowYDiferrence;
						// The fifth ability marks the list as built and leaves the loop.
						listGenerated = true;
						break;
					}
				}
			}

			// Set even when fewer than five rows were found.
			GameManagerScript.isStoreLoaded = true;
		}
	}
	
	/// <summary>
	/// Loads the row prefab, fills it, adds it to abilitiesList, and parents and places it at y.
	/// </summary>
	private void createAbiltiesRow(string item, int y, int actualLevel)
	{
		RowScrollViewAbilities rowScrollItem = (RowScrollViewAbilities)Instantiate(Resources.Load<RowScrollViewAbilities>("CaveScene/Abilities/AbilitiesListRow"));
		fillRowAbilities(rowScrollItem, actualLevel, item);
		abilitiesList.Add(rowScrollItem);
		rowScrollItem.transform.parent = GameObject.FindGameObjectWithTag ("ListContainerAbilities").transform;
		rowScrollItem.transform.position = new Vector2(-20, y);
		y -= (int)abilitiesRowYDiferrence;
	}
	
	private void fillRowAbilities(RowScrollViewAbilities row, int actualLevel, string item)
	{
		row.LevelText = "LV " + actualLevel;
		row.NameText = string.Empty + GetName(item);
		row.purchaseID = item;
		// The cost table is indexed by the ability's current level.
		row.CostMeat =  CaveManager.abilitiesListLevelCost[actualLevel];
		// The icon comes from the current rowIndex, which the caller increments only after this
		// returns.
		var _sprite = CaveManager.Instance.abilitiesIconSprites[rowIndex];
		row.AbilitiesSprite = _sprite;
		
		// The speed icon is shown at 0.2 scale.
		if(_sprite.name.Equals("vs_speed")) {
			row.transform.Find("abilities_icon").gameObject.transform.localScale = new Vector2(0.2f, 0.2f);
		}
		// Row numbers shown on the row are 1-based.
		row.rowIndex = (rowIndex+1);
		// 12.5 per level, so level 8 fills the bar to 100.
		row.levelBarValue = actualLevel * 12.5f;
		// The roar sprite is always the first entry of abilitiesRoarOnOff.
		_sprite = Resources.Load< Sprite >(CaveManager.abilitiesRoarOnOff[0]);
		row.RoarSprite = _sprite;
	}
	
	/// <summary>
	/// Finds the id of ability name at actualLevel, then rewrites the row's level text, purchase
	/// id, cost and bar and calls updateData; if no id matches, the row is left as it was.
	/// </summary>
	public void updateLevel(RowScrollViewAbilities row, string itemId, string name, int actualLevel)
	{
		foreach (string item in CaveData.AbilitesList)
		{
			// The id of this ability whose level segment matches supplies purchaseID.
			if (isAbilities(item, name) && getItemByLevel(item, actualLevel)) 
			{
				row.LevelText = "LV " + actualLevel;
				row.purchaseID = item;
				row.CostMeat = CaveManager.abilitiesListLevelCost[actualLevel];
				row.levelBarValue = actualLevel * 12.5f;
				row.updateData();
				break;
			}
		}
	}

	/// <summary>
	/// Maps an id to a display name by substring; an id matching none of the five throws.
	/// </summary>
	string GetName(string abilityId){
		if (abilityId.Contains("meatmagnet")) {
			return "Meat Magnet";
		}
		if (abilityId.Contains("scorebooster")) {
			return "Score Booster";
		}
		if (abilityId.Contains("extrapower")) {
			return "Extra Power";
		}
		if (abilityId.Contains("fearlesskiller")) {
			return "Fearless Killer";
		}
		if (abilityId.Contains("unbeatablesprinter")) {
			return "Unbeatable Sprinter";
		}

		throw new System.Exception();
	}
	
	/// <summary>
	/// Levels 0 to 7 map to lvl1 to lvl8, and level 8 also maps to lvl8; any other level leaves the
	/// name unset. For example, level 2 matches an id whose fourth segment is lvl3. Ids with fewer
	/// than four segments throw IndexOutOfRangeException.
	/// </summary>
	private bool getItemByLevel(string itemId, int actualLevel)
	{
		char[] charDelimiter = {'.'};
		string lvlName = string.Empty;
		switch(actualLevel)
		{
		case 0:
			lvlName = "lvl1";
			break;
		case 1:
			lvlName = "lvl2";
			break;
		case 2:
			lvlName = "lvl3";
			break;
		case 3:
			lvlName = "lvl4";
			break;
		case 4:
			lvlName = "lvl5";
			break;
		case 5:
			lvlName = "lvl6";
			break;
		case 6:
			lvlName = "lvl7";
			break;
		case 7:
			lvlName = "lvl8";
			break;
		case 8:
			lvlName = "lvl8";
			break;
		}
		return (itemId.Split(charDelimiter)[3] == lvlName);
	}
	
	/// <summary>
	/// Compares the third dot-separated segment exactly with key.
	/// </summary>
	private bool isAbilities(string itemId, string key)
	{
		char[] charDelimiter = {'.'};
		return (itemId.Split(charDelimiter)[2] == key);
	}
}
