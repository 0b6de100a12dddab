using UnityEngine;

/// <summary>
/// A bonus lying on the track; the hero picks it up by running into it. The life point (heart)
/// shows up at most once per run.
/// </summary>
public class BonusCollectScript : MonoBehaviour
{
    public enum Bonuses
    {
        Magnet,
        ScoreBooster,
        FearlessKiller,
        UnbeatableSprinter,
        LifePoint
    }

    /// <summary>
    /// Set when a heart has shown up in this run; a fresh run clears it.
    /// </summary>
    public static bool HeartSpawned;

    public Bonuses bonus;

    void OnEnable()
    {
        if (bonus == Bonuses.LifePoint)
        {
            if (HeartSpawned)
                gameObject.SetActive(false);
            HeartSpawned = true;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponentInParent<CharacterBehaviourScript>())
        {
            FindObjectOfType<RunnerGameController>().EatBonus(bonus);
            gameObject.Recycle();
        }
    }
}
