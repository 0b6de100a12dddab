using UnityEngine;

/// <summary>
/// The runner hero's root: reports the run to the hero state (distance and speed as the hero
/// moves, meat picked up, hazards hit) and puts the hero back at the start on a restart or a
/// resurrection.
/// </summary>
public class CharacterBehaviourScript : MonoBehaviour
{
    private PlatformerCharacter2D character;
    private Vector3 startPosition;
    private float lastPositionX;

    void Awake()
    {
        character = GetComponent<PlatformerCharacter2D>();
        startPosition = transform.position;
        lastPositionX = startPosition.x;
    }

    private HeroGameState heroGameState
    {
        get { return GameManagerScript.Instance.heroGameState; }
    }

    void Update()
    {
        float distance = transform.position.x - lastPositionX;
        lastPositionX = transform.position.x;
        if (distance > 0 && Time.deltaTime > 0)
        {
            heroGameState.AddDistance(distance, distance / Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        string tag = other.tag;
        if (tag == "BoneCollect")
        {
            // A bone is meat, and it fills the mode's bar.
            heroGameState.GetHit(tag);
            heroGameState.collectMeats();
            other.gameObject.Recycle();
        }
        else if (tag == "Enemy" && !character.getIsAttack() || tag == "Stone" || tag == "PoisonedBushes" || tag.Contains("Lava"))
        {
            // An attacking hero eats the small dino instead (EnemyRunnerController).
            int lifePoints = heroGameState.currentLifePoints;
            heroGameState.GetHit(tag);
            // Indestructibility and tough skin take the hit without knocking the hero down.
            if (heroGameState.currentLifePoints < lifePoints)
                character.Hit();
            if (tag == "Stone")
                other.GetComponent<StoneScript>().Explode();
        }
    }

    public void UpdateHeroState()
    {
        GameManagerScript.Instance.currentHeroState = GetComponent<PlatformerCharacter2D>().heroState;
    }

    public void Death()
    {
        character.Dead();
    }

    public void EndChase()
    {
        character.EndChase();
    }

    public void RestartCharacter()
    {
        transform.position = startPosition;
        lastPositionX = startPosition.x;
        character.rigBody.velocity = Vector2.zero;
        character.ResetState();
    }

    public void ResurrectCharacter()
    {
        heroGameState.Resurrect();
        RestartCharacter();
    }
}
