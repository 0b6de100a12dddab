/*
 * Builds the cave shop's product lists from the IAP catalog and applies the effects of a finished
 * purchase. The list properties filter the catalog's products against fixed id sets, keeping
 * catalog order, while AbilitesList just copies the ability level ids. PurchaseSuccesfull maps a
 * product id to grants on the hero's game state, mirrors the change to the cave's item and powerup
 * rows, plays their animations and then saves the hero. Ability purchases are matched by substring
 * and refresh the ability rows through animatePowerups.
 */
using System.Collections.Generic;
using Torvotor.Payment;
using UnityEngine;
using UnityEngine.Purchasing;

public class CaveData : MonoBehaviour
{
	
	/// <summary>
	/// Each list is created once and reused, so every read of a property clears and refills the
	/// same instance that earlier callers still hold.
	/// </summary>
	static List<ShopItem> caveList;
	static List<ShopItem> powerupsList;
	static List<string> abilitesList;
	static Dictionary<string, int> zl;

	public static List<ShopItem> CaveList
	{
		get
		{
			if (caveList == null)
			{
				caveList = new List<ShopItem>();
			}
			caveList.Clear();
			// Rebuilt on every read with fresh ShopItem objects; a catalog product is kept only if
			// its id exactly matches one of caveIds.
			foreach (ProductCatalogItem p in IAP.Instance.AllProductCatalogItems)
			{
				if (isAllowedInCave(p.id))
				{
					caveList.Add(new ShopItem(p));
				}
			}
			return caveList;
		}
	}

	public static List<ShopItem> PowerupsList
	{
		get
		{
			if (powerupsList == null)
			{
				powerupsList = new List<ShopItem>();
			}
			powerupsList.Clear();
			// Products come out in the catalog's order, not in the order of powerupsIds.
			foreach (ProductCatalogItem p in IAP.Instance.AllProductCatalogItems)
			{
				if (isAllowedInPowerups(p.id))
				{
					powerupsList.Add(new ShopItem(p));
				}
			}
			return powerupsList;
		}
	}

	public static List<string> AbilitesList
	{
		get
		{
			if (abilitesList == null)
			{
				abilitesList = new List<string>();
			}
			abilitesList.Clear();
			// Copies the forty ids in order: five abilities with levels 1 to 8 each.
			foreach (string a in abilitesIds)
			{
				abilitesList.Add(a);
			}
			return abilitesList;
		}
	}

	/// <summary>
	/// These id properties build a new array on every access; the match helpers read each one once
	/// per call.
	/// </summary>
	static string[] caveIds
	{
		get
		{
			return new string[]{
				"dino.cave.item.powerspack", "dino.cave.item.megapowerspack", "dino.cave.item.indestructibility","dino.cave.item.super_attack", "dino.cave.item.extra_life"};
		}
	}

	static string[] powerupsIds
	{
		get
		{		
			return new string[]{
				"dino.cave.powerups.power_multipack", "dino.cave.powerups.double_jump", "dino.cave.powerups.tough_skin", "dino.cave.powerups.slowmotion"};
		}
	}

	static string[] abilitesIds
	{
		get
		{
			return new string[]{
				"dino.abilites.meatmagnet.lvl1", "dino.abilites.meatmagnet.lvl2", "dino.abilites.meatmagnet.lvl3", "dino.abilites.meatmagnet.lvl4", "dino.abilites.meatmagnet.lvl5", "dino.abilites.meatmagnet.lvl6", "dino.abilites.meatmagnet.lvl7", "dino.abilites.meatmagnet.lvl8",
				"dino.abilites.scorebooster.lvl1", "dino.abilites.scorebooster.lvl2", "dino.abilites.scorebooster.lvl3", "dino.abilites.scorebooster.lvl4", "dino.abilites.scorebooster.lvl5", "dino.abilites.scorebooster.lvl6", "dino.abilites.scorebooster.lvl7", "dino.abilites.scorebooster.lvl8",
				"dino.abilites.extrapower.lvl1", "dino.abilites.extrapower.lvl2", "dino.abilites.extrapower.lvl3", "dino.abilites.extrapower.lvl4", "dino.abilites.extrapower.lvl5", "dino.abilites.extrapower.lvl6", "dino.abilites.extrapower.lvl7", "dino.abilites.extrapower.lvl8",
				"dino.abilites.fearlesskiller.lvl1", "dino.abilites.fearlesskiller.lvl2", "dino.abilites.fearlesskiller.lvl3", "dino.abilites.fearlesskiller.lvl4", "dino.abilites.fearlesskiller.lvl5", "dino.abilites.fearlesskiller.lvl6", "dino.abilites.fearlesskiller.lvl7", "dino.abilites.fearlesskiller.lvl8",
				"dino.abilites.unbeatablesprinter.lvl1", "dino.abilites.unbeatablesprinter.lvl2", "dino.abilites.unbeatablesprinter.lvl3", "dino.abilites.unbeatablesprinter.lvl4", "dino.abilites.unbeatablesprinter.lvl5", "dino.abilites.unbeatablesprinter.lvl6", "dino.abilites.unbeatablesprinter.lvl7", "dino.abilites.unbeatablesprinter.lvl8"};
		}
	}

	/// <summary>
	/// Expects a CaveManager in the scene, because the cave item cases and the powerup row updates
	/// below call into it.
	/// </summary>
	public static void PurchaseSuccesfull(string itemID)
	{

		CaveManager c = FindObjectOfType<CaveManager>();
		switch (itemID)
		{
			case "dino.cave.item.powerspack":
				// Grants go to the hero state first, then buyItem updates the matching row; for
				// example a powers pack adds 6 indestructibility, 6 super attack and 2 extra
				// lives, and the mega pack adds 15, 15 and 5.
				GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(6);
				GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(6);
				GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
				c.Indestructibility.buyItem(6);
				c.VsPower.buyItem(6);
				c.ExtraLife.buyItem(2);
				animateItem(c.Indestructibility);
				animateItem(c.VsPower);
				animateItem(c.ExtraLife);
				break;

			case "dino.cave.item.megapowerspack":
				GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(15);
				GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(15);
				GameManagerScript.Instance.heroGameState.AddSlotExtraLife(5);
				c.Indestructibility.buyItem(15);
				c.VsPower.buyItem(15);
				c.ExtraLife.buyItem(5);
				animateItem(c.Indestructibility);
				animateItem(c.VsPower);
				animateItem(c.ExtraLife);
				break;

			case "dino.cave.item.indestructibility":
				GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
				c.Indestructibility.buyItem(4);
				animateItem(c.Indestructibility);
				break;

			// Super attack is shown on the VsPower row.
			case "dino.cave.item.super_attack":
				GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
				c.VsPower.buyItem(4);
				animateItem(c.VsPower);
				break;

			case "dino.cave.item.extra_life":
				GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
				c.ExtraLife.buyItem(2);
				animateItem(c.ExtraLife);
				break;

			case "dino.cave.powerups.power_multipack":
				// The multipack switches on all three single powerups in one purchase.
				GameManagerScript.Instance.heroGameState.enableToughSkin();
				GameManagerScript.Instance.heroGameState.enableDoubleJump();
				GameManagerScript.Instance.heroGameState.enableTimeSlow();
				break;

			case "dino.cave.powerups.double_jump":
				GameManagerScript.Instance.heroGameState.enableDoubleJump();
				break;

			case "dino.cave.powerups.tough_skin":
				GameManagerScript.Instance.heroGameState.enableToughSkin();
				break;

			case "dino.cave.powerups.slowmotion":
				GameManagerScript.Instance.heroGameState.enableTimeSlow();
				break;

			default:
				// Any other id lands here and is tested by substring in this order; an ability id
				// raises its level by exactly one whatever level it names, so
				// "dino.abilites.scorebooster.lvl5" only adds one to scoreBoosterLevel. An id that
				// matches none of these changes nothing here but still reaches animatePowerups and
				// the save.
				if (itemID.Contains("meatmagnet"))
				{
					GameManagerScript.Instance.heroGameState.magnetLevel++;
				}
				else if (itemID.Contains("scorebooster"))
				{
					GameManagerScript.Instance.heroGameState.scoreBoosterLevel++;
				}
				else if (itemID.Contains("extrapower"))
				{
					GameManagerScript.Instance.heroGameState.vsPowerLevel++;
				}
				else if (itemID.Contains("fearlesskiller"))
				{
					GameManagerScript.Instance.heroGameState.fearlessKillerLevel++;
				}
				else if (itemID.Contains("unbeatablesprinter"))
				{
					GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel++;
				}
				// Runs after the increment, so rows are refreshed with the new level.
				animatePowerups(itemID);
		
				break;
		}

		// Powerup rows are matched by their displayed label plus the purchased id, so a label
		// change stops that row from updating.
		RowScrollViewPowerups[] objs = FindObjectsOfType<RowScrollViewPowerups>();
        
		foreach (RowScrollViewPowerups t in objs)
		{
			// This branch does not break, so each row labelled Power Multipack is updated and each
			// one also calls buyMultipackPowerups; the single powerups stop at their first
			// matching row.
			if (t.NameObject.text == "Power Multipack" && itemID == "dino.cave.powerups.power_multipack")
			{
				t.buyMultipack();
				c.buyMultipackPowerups();
			}
			else if (t.NameObject.text == "Tough Skin" && itemID == "dino.cave.powerups.tough_skin")
			{
				t.buyPowerup();
				c.buyToughSkin();
				break;
			}
			else if (t.NameObject.text == "Slow Motion" && itemID == "dino.cave.powerups.slowmotion")
			{   
				t.buyPowerup();
				c.buySlowMotion();
				break;
			}
			else if (t.NameObject.text == "Double Jump" && itemID == "dino.cave.powerups.double_jump")
			{           
				t.buyPowerup();
				c.buyDoubleJump();
				break;
			}
		}
		// Saved after every purchase, including ids that matched nothing.
		GameManagerScript.Instance.SaveHero();
	}

	/// <summary>
	/// Exact, case-sensitive comparison with a linear scan of the id set.
	/// </summary>
	static bool isAllowedInCave(string id)
	{
		foreach (var c in caveIds)
		{
			if (id == c)
			{
				return true;
			}
		}
		return false;
	}

	static bool isAllowedInPowerups(string id)
	{
		foreach (var c in powerupsIds)
		{
			if (id == c)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every ability row is refreshed on any ability purchase, each with its own current level and
	/// the purchased id; rows whose parent has no AbilitiesListGenerator are skipped.
	/// </summary>
	static void animatePowerups(string itemID)
	{
		RowScrollViewAbilities[] abilities = FindObjectsOfType<RowScrollViewAbilities>();
		foreach (RowScrollViewAbilities t in abilities)
		{
			if (t.NameObject.text == "Meat Magnet")
			{        
				AbilitiesListGenerator p = t.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
				int level = GameManagerScript.Instance.heroGameState.magnetLevel;
				string type = "meatmagnet";
				if(p != null){
					p.updateLevel(t, itemID, type, level);
				}

			}
			else if (t.NameObject.text == "Score Booster")
			{        
				AbilitiesListGenerator p = t.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
				int level = GameManagerScript.Instance.heroGameState.scoreBoosterLevel;
				string type = "scorebooster";
				if(p != null){
					p.updateLevel(t, itemID, type, level);
				}

			}
			else if (t.NameObject.text == "Extra Power")
			{        
				AbilitiesListGenerator p = t.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
				int level = GameManagerScript.Instance.heroGameState.vsPowerLevel;
				string type = "extrapower";
				if(p != null){
					p.updateLevel(t, itemID, type, level);
				}

			}
			else if (t.NameObject.text == "Fearless Killer")
			{        
				AbilitiesListGenerator p = t.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
				int level = GameManagerScript.Instance.heroGameState.fearlessKillerLevel;
				string type = "fearlesskiller";
				if(p != null){
					p.updateLevel(t, itemID, type, level);
				}

			}
			else if (t.NameObject.text == "Unbeatable Sprinter")
			{         
				AbilitiesListGenerator p = t.transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();
				int level = GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel;
				string type = "unbeatablesprinter";
				if(p != null){
					p.updateLevel(t, itemID, type, level);
				}
			}
		}

	}

    /// <summary>
    /// Plays the row's item animation by state name, so the row needs an Animator with a state
    /// called itemsLeftAnimation.
    /// </summary>
    public static void animateItem(RowLeftViewItems i){
        i.GetComponent<Animator>().Play("itemsLeftAnimation");
    }
}
