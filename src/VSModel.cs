/// <summary>
/// The values of one VS fight. SetFight fills them when the fight starts; after that only the
/// rounds change the lives and the mini-games the hero's attack effectiveness.
/// </summary>
public static class VSModel
{
    public static float LIFE_HERO;
    public static float LIFE_ENEMY;
    public static float ATTACK_POWER_HERO;
    public static float ATTACK_EFFECTIVNESS_HERO;
    public static float DEF_HERO;
    public static float DEF_ENEMY;
    public static float CRITIC_CHANCE_HERO = 0.15f;
    public static float CRITIC_CHANCE_ENEMY;
    public static float CRITIC_POW_HERO = 0.5f;
    public static float CRITIC_POW_ENEMY = 0.5f;
    public static float MISS_CHANCE_HERO = 0.1f;
    public static float MISS_CHANCE_ENEMY;

    /// <summary>
    /// Both sides start with 100 life. Each Extra Power level adds 2 to the hero's attack power of
    /// 20. The defences are shares of that power: level 0 (veryEasy) gives the enemy none and the
    /// hero half of it, level 5 (impossible) the other way round, so neither hit drops below 0.
    /// A harder enemy also hits critically more often and misses less.
    /// </summary>
    public static void SetFight(VSDifficultLevel.gamesDifficultLevel difficultLevel, int vsPowerLevel)
    {
        int level = (int)difficultLevel;
        LIFE_HERO = 100;
        LIFE_ENEMY = 100;
        ATTACK_POWER_HERO = 20 + 2 * vsPowerLevel;
        ATTACK_EFFECTIVNESS_HERO = 1;
        DEF_ENEMY = ATTACK_POWER_HERO * 0.1f * level;
        DEF_HERO = ATTACK_POWER_HERO * 0.1f * (5 - level);
        CRITIC_CHANCE_ENEMY = 0.05f * (level + 1);
        MISS_CHANCE_ENEMY = 0.05f * (5 - level);
    }
}
