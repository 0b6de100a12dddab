/*
 * Drives a small running enemy. Once enabled it waits, checking the hero's position every 0.2 s,
 * and when the hero is close it runs right at a wobbling speed, jumping at jump triggers and
 * dropping through one-way floors. Touching the hero's head while the hero attacks kills it: it
 * spawns blood and an eat effect, awards meat and reports the kill to the game manager.
 * FixedUpdate reads physics into grounded, which Move, the jump trigger and a 0.05 s animator loop
 * all read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyRunnerController : MonoBehaviour
{
    public enum RunTypes
    {
        chasing,
        fleeing,
    }

    public RunTypes RunType = RunTypes.fleeing;

    private bool oneWayPlatform;
    [SerializeField]
    private LayerMask whatIsGround;
    private Transform groundCheck;                          // A position marking where to check if the player is grounded.
    public bool grounded { get; private set; }            // Whether or not the player is grounded.
    private bool downTrigger;
    private bool isKnocked;
    private bool isDead;
    private bool isHitSlow;
    private bool facingRight = true;
    
    public float maxSpeed = 10f;                            // The fastest the player can travel in the x axis.
    
    protected float move;
    protected float moveVelocity;

    private float jumpForce = 22f;                          // Amount of force added when the player jumps.
    
    private Animator anim;                                  // Reference to the player's animator component.
    private CircleCollider2D floorCollider;
    private Camera mainCamera;
    private float groundedRadius = .02f;        
    /// <summary>
    /// Phase offset in seconds, set once in Awake within -2..2, so enemies running side by side
    /// wobble out of step.
    /// </summary>
    private float randomShift = 0f;
    private Vector3 worldPosition;
    private float heroDistance = 0f;
    private GameObject hero;
    private bool bloodSpawned = false;
    /// <summary>
    /// Time of the last jump; jump triggers are ignored for 0.5 s after it.
    /// </summary>
    private float lastJump = 0f;
    private PlatformerCharacter2D platformer;
    private GameObject eatEnemyFx;

    public float moveSmoothTime = 0.3f;
    private bool isWait = true;
    /// <summary>
    /// True for the first 2 seconds after startRun, while Move ramps from a fixed start value
    /// instead of wobbling.
    /// </summary>
    private bool isStarting = true;
    public float animSpeedRate = 1f;

    void Awake()
    {
        // Setting up references.
        groundCheck = transform.Find("GroundCheck");
        anim = GetComponent<Animator>();
        floorCollider = GetComponent<CircleCollider2D>();
        mainCamera = Camera.main;
        randomShift = UnityEngine.Random.Range(-2f, 2f);
        hero = GameObject.FindGameObjectWithTag("Hero");
        eatEnemyFx = ObjectPool.findPrefabByName("EatEnemyEffect");

        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Resets the per-life flags each time the object is enabled, after Awake has cached anim, and
    /// starts polling for the hero; running begins only when CheckHeroPos calls startRun.
    /// </summary>
    void Init()
    {
        bloodSpawned = false;
        isDead = false;
        isWait = true;
        grounded = true;
        anim.SetBool("Ground", grounded);
        StartCoroutine(CheckHeroPos(0.2f));
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!isDead && !bloodSpawned && coll.gameObject.tag == "HeroHead")
        {
            if (GetPlatformer(coll).getIsAttack())
            {
                GetHit();
            }
        }
        else if (!isDead && coll.gameObject.tag == "JumpTrigger")
        {
            // A jump needs ground contact and 0.5 s since the last one, so a trigger touched over
            // several frames fires once; grounded is cleared right away rather than waiting for
            // FixedUpdate.
            if(grounded && Time.time - lastJump > 0.5f)
            {
                lastJump = Time.time;
                grounded = false;
                _rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
            }
        }
    }

    private void GetHit() {
        // Both flags are set first so OnTriggerStay2D, which fires every frame while overlapping,
        // cannot run the kill twice.
        isDead = true;
        bloodSpawned = true;
        Hit();

        // Blood appears at a random point up to one unit from the enemy.
        Vector2 bloodSpawnPosition = new Vector2(transform.position.x, transform.position.y) + UnityEngine.Random.insideUnitCircle;
        GameObject bloodObject = ObjectPool.instance.startupPools[5].prefab.Spawn(bloodSpawnPosition);

        Vector2 effectEatEnemyPosition = new Vector2(transform.position.x - 1f, transform.position.y + 2f);
        GameObject eatEnemyObject = eatEnemyFx.Spawn(effectEatEnemyPosition);
        // Effects are parented to the camera so they stay in view as it scrolls.
        eatEnemyObject.transform.parent = Camera.main.transform;

        GameManagerScript.Instance.heroGameState.collectMeats(20);

        bloodObject.transform.parent = Camera.main.transform;
        bloodObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Foreground";
        bloodObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 1000;

        GameManagerScript.Instance.EventEatSmallDino();
    }

    IEnumerator CheckStates()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.05f);

            anim.SetBool("Ground", grounded);
            if (!grounded)
            {
                anim.SetFloat("vSpeed", _rigidbody2D.velocity.y);
            } else
            {
                anim.SetFloat("vSpeed", 0);
            }
         }
    }

    void Update()
    {
        if (!isDead && !isWait)
        {
            Move(1, false);
        }
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "HeroHead" && !bloodSpawned && !isDead) {
            if (GetPlatformer(coll).getIsAttack())
            {
                GetHit();
            }
        }
    }

    private PlatformerCharacter2D GetPlatformer(Collider2D coll)
    {
        // Caches the first PlatformerCharacter2D found above the colliding object and reuses it
        // for later contacts.
        if (!platformer)
        {
            platformer = coll.gameObject.GetComponentInParent<PlatformerCharacter2D>();
        }
        return platformer;
    }

    private Vector2 velVector;
    private Rigidbody2D _rigidbody2D;
    void FixedUpdate()
    {
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
        // Rising faster than 5 counts as airborne even when the check circle touches ground, and
        // while airborne the floor collider is off so the enemy passes up through one-way
        // platforms; falling faster than 10, e.g. velocity.y -12, turns it back on so it lands.
        if (!grounded || _rigidbody2D.velocity.y > 5)
        {
            oneWayPlatform = true;
            grounded = false;
        }
        else oneWayPlatform = false;


        if (_rigidbody2D.velocity.y < -10) {
            oneWayPlatform = false;
        }

        floorCollider.enabled = !oneWayPlatform;
    }

    public void startRun()
    {
        isWait = false;
        // After 2 s cancelIsStarting ends the start phase; the animator loop starts only here.
        Invoke("cancelIsStarting", 2);
        StartCoroutine(CheckStates());
    }

    public bool isDinoKnocked()
    {
        return isKnocked;
    }

    public void Hit()
    {
        anim.SetTrigger("Death_1");
        // For the 1.3 s that isKnocked is true, Move keeps the current speed or, after
        // SetIsHitSlow, eases toward 0.4.
        isKnocked = true;
        Invoke("ResetKnocked", 1.3f);
    }

    public void SetIsHitSlow()
    {
        isHitSlow = true;
    }

    private void ResetKnocked()
    {
        isKnocked = false;
        isHitSlow = false;
        isDead = true;
        anim.SetBool("isDead", isDead);
    }

    public virtual void Move(float newMove, bool attack)
    {
        if (isStarting)
        {
            // Each call starts from a fixed 1.1 rather than from the current move.
            move = Mathf.SmoothDamp(1.1f, newMove, ref moveVelocity, moveSmoothTime);
        }
        else if (!isKnocked)
        {
            // Sine wobble of amplitude 0.25 and period about 4.2 s: with newMove 1 and maxSpeed 10
            // the target x speed swings between 7.5 and 12.5.
            float target = Mathf.Sin((Time.time + randomShift) * 1.5f) * 0.25f;
            newMove += target;
            move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
        } else if (isHitSlow)
        {
            move = Mathf.SmoothDamp(move, 0.4f, ref moveVelocity, moveSmoothTime);
        }

        // X velocity is written only on the ground, so a jump keeps its take-off speed.
        if (grounded)
        {
            anim.SetFloat("Speed", Mathf.Abs(move * animSpeedRate));

            velVector = _rigidbody2D.velocity;
            velVector.x = move * maxSpeed;
            _rigidbody2D.velocity = velVector;
        }
    }

    private void cancelIsStarting()
    {
        isStarting = false;
    }

    IEnumerator CheckHeroPos(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Positive when the enemy is right of the hero; running starts once the gap drops under 9,
        // and any position behind the hero also qualifies.
        heroDistance = transform.position.x - hero.transform.position.x;
        if (heroDistance < 9){
            startRun();
        } else
        {
            // Not close yet: check again after another waitTime in a fresh coroutine.
            StartCoroutine(CheckHeroPos(waitTime));
        }
    }
}
