/*
 * Hero variant whose visuals come from a prefab chosen by state number. The prefab loaded from
 * Resources is parented as a child, the inherited ground check, animator, collider and effects are
 * bound to it, and then the old child is destroyed.
 */
using UnityEngine;
using DinoRunner;

public class PlatformerMultipleCharacter2D : PlatformerCharacter2D {


    private GameObject currentCharacter;

    /// <summary>
    /// Hides the base Awake; only the rigidbody comes from this object, and everything else is
    /// bound from the loaded child.
    /// </summary>
    private void Awake()
    {
        rigBody = GetComponent<Rigidbody2D>();

        LoadHeroState(GameObject.FindObjectOfType<SpawnerManager>().HeroState);

    }

    public void LoadHeroState(int state = 1)
    {
        heroState = state;

        // Renamed first so the CurrentCharacter paths below find the new child, because the old
        // one is destroyed only at the end.
        if (currentCharacter != null)
            currentCharacter.name = "OldCharacter";

        GameObject newCharacter = (GameObject)Instantiate((GameObject)Resources.Load("HeroStates/HeroDynamic" + heroState));

        newCharacter.transform.parent = transform;
        newCharacter.transform.localPosition = Vector3.zero;

        newCharacter.name = "CurrentCharacter";

        zw = transform;

        groundCheck = newCharacter.transform.Find("GroundCheck");
        anim = newCharacter.GetComponent<Animator>();
        floorCollider = newCharacter.GetComponent<CircleCollider2D>();

        StartCoroutine("AutoRoar");
        StartCoroutine("Blink");

        if (zw.Find("CurrentCharacter/GroundCheck/DoubleJumpPoofFx"))
            DoubleJumpFx = zw.Find("CurrentCharacter/GroundCheck/DoubleJumpPoofFx").gameObject.GetComponent<ParticleSystem>();
        else
            DoubleJumpFx = zw.Find("CurrentCharacter/GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();


        dustSystem = transform.Find("CurrentCharacter/GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();

        // Notifies CharacterBehaviourScript only after the new child's components are bound.
        GetComponent<CharacterBehaviourScript>().UpdateHeroState();

        if (currentCharacter != null)
            Destroy(currentCharacter);

        currentCharacter = newCharacter;
     
    }
  
    
}
