using UnityEngine;

/// <summary>
/// The hero's VS power: it lasts while the hero has super attacks, and each use spends one and
/// saves the hero at once.
/// </summary>
public class VSPowerController : MonoBehaviour
{
    public bool IsLeftVSPower()
    {
        return GameManagerScript.Instance.heroGameState.superAttackCount > 0;
    }

    public void UseVSPower()
    {
        GameManagerScript.Instance.heroGameState.DecreaseSlotSuperAttack();
        GameManagerScript.Instance.SaveHero();
    }
}
