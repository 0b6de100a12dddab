/*
 * Toggles the hero's pattern-collecting state when a collider first enters this trigger, with the
 * behaviour chosen by the inspector-set type. Each trigger fires once per enable: OnEnable clears
 * the flag, and OnTriggerEnter2D sets it before acting. The game controller, character and bonus
 * icon are found in the scene on first use and then cached. An endMultiplayer trigger also
 * registers itself with the scene's GhostObject as soon as it is enabled, before any collision.
 */
using UnityEngine;

public class PatternsTrigger : MonoBehaviour
{
    public enum TriggersPatternTypes
    {
        startCollect,
        stopCollect,
        startEndless,
        endMultiplayer
    }
    public TriggersPatternTypes type;
    PlatformerCharacter2D platformerCharacter2D;
    BonusIconScript bonusIconScript;
    RunnerGameController runnerGameController;

    /// <summary>
    /// Set on the first entry, so later entries do nothing until the object is enabled again.
    /// </summary>
    bool triggerred = false;

    /// <summary>
    /// Lazy lookup. The Unity boolean test also treats a destroyed controller as missing, so a
    /// fresh search is made in that case.
    /// </summary>
    public RunnerGameController RunnerGameController
    {
        get
        {
            if (!runnerGameController)
            {
                runnerGameController = FindObjectOfType<RunnerGameController>();
            }
            return runnerGameController;
        }
    }

    void OnEnable()
    {
        // Reset here so a pooled or re-enabled trigger can fire again.
        triggerred = false;
        if (type == TriggersPatternTypes.endMultiplayer)
        {
            FindObjectOfType<GhostObject>().EndGameTrigger(this);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!triggerred)
        {
            // Any collider counts, not only the hero's. The flag is set before the switch so the
            // action runs once.
            triggerred = true;
            switch (type)
            {
                case TriggersPatternTypes.startCollect:
                    GameManagerScript.Instance.heroGameState.collectPattern = true;
                    getBonusIconScript().PatternTrigger(true);
                    // Super speed is switched on only when the last bonus activated was
                    // UnbeatableSprinter, but stopCollect switches it off in every case.
                    if (RunnerGameController.lastBonusActivated == BonusCollectScript.Bonuses.UnbeatableSprinter)
                    {
                        getPlatformerCharacter2D().SuperSpeed(true);
                    }
                    break;
                case TriggersPatternTypes.stopCollect:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    getPlatformerCharacter2D().SuperSpeed(false);
                    getBonusIconScript().PatternTrigger(false);
                    break;
                case TriggersPatternTypes.startEndless:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    break;
                case TriggersPatternTypes.endMultiplayer:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    GameManagerScript.Instance.heroGameState.EndMultiplayer();
                    break;
                default:
                    GameManagerScript.Instance.heroGameState.collectPattern = false;
                    break;
            }
        }
    }

    /// <summary>
    /// FindObjectOfType scans the whole scene, so the result is cached after the first search.
    /// </summary>
    PlatformerCharacter2D getPlatformerCharacter2D()
    {
        if (platformerCharacter2D == null)
        {
            platformerCharacter2D = FindObjectOfType<PlatformerCharacter2D>();
        }
        return platformerCharacter2D;
    }

    BonusIconScript getBonusIconScript()
    {
        if (bonusIconScript == null)
        {
            bonusIconScript = FindObjectOfType<BonusIconScript>();
        }
        return bonusIconScript;
    }
}
