/// <summary>
/// Tells whether the hero's meat is enough to buy something in the cave: the next level of an
/// ability, an item, or a power-up not yet owned.
/// </summary>
public class EnoughMeatsToBuy
{
    private HeroGameState hero = GameManagerScript.Instance.heroGameState;

    public bool checkForAll()
    {
        int[] abilitiesLevels = { hero.magnetLevel, hero.scoreBoosterLevel, hero.vsPowerLevel, hero.fearlessKillerLevel, hero.unbeatableSprinterLevel };
        foreach (int level in abilitiesLevels)
        {
            // Level 8 is the last one.
            if (level < 8 && CanBuy(CaveManager.abilitiesListLevelCost[level]))
                return true;
        }

        foreach (int cost in CaveManager.itemsMeatCost)
        {
            if (CanBuy(cost))
                return true;
        }

        HeroGameState.PowerUpState[] powerups = { hero.doubleJumpState, hero.toughSkinState, hero.timeSlowState };
        for (int i = 0; i < powerups.Length; i++)
        {
            // powerupsMeatCost[0] is the multipack; the single power-ups follow in this order.
            if (powerups[i] != HeroGameState.PowerUpState.unlimited && CanBuy(CaveManager.powerupsMeatCost[i + 1]))
                return true;
        }
        return false;
    }

    private bool CanBuy(int cost)
    {
        return hero.currentMeatsCollected >= cost;
    }
}
