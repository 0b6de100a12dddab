using UnityEngine;

/// <summary>
/// Sits on the VS controller. On Start it rates the fight from the enemy, the boss flag and the
/// hero's levels, and fills VSModel for it; the fight itself starts 3 s later.
/// </summary>
public class VSDifficultLevel : MonoBehaviour
{
    public enum gamesDifficultLevel { veryEasy, easy, normal, hard, veryHard, impossible }

    public static gamesDifficultLevel VS_DIFFICULT_LVL;

    /// <summary>
    /// Enemies come about two per hero state, so an enemy of the hero's own stage rates easy or
    /// normal and its boss one step harder; an older hero or every third Extra Power level makes it
    /// easier. For example enemy 3 as a boss against hero state 1 with no Extra Power: 2 + 3 - 2 + 1
    /// = 4, veryHard.
    /// </summary>
    void Start()
    {
        HeroGameState hero = GameManagerScript.Instance.heroGameState;
        int level = 2 + GameManagerScript.CURRENT_VS_ENEMY - 2 * GameManagerScript.Instance.currentHeroState - hero.vsPowerLevel / 3;
        if (GameManagerScript.BOSS_VS != 0)
        {
            level++;
        }
        VS_DIFFICULT_LVL = (gamesDifficultLevel)Mathf.Clamp(level, 0, 5);
        VSModel.SetFight(VS_DIFFICULT_LVL, hero.vsPowerLevel);
    }
}
