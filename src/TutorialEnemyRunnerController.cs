/*
 * Moves an enemy that runs right by itself in the tutorial. Each enable resets the animator to the
 * Run state. A trigger tagged "HeroHead" spawns blood on the UI layer and plays the death
 * animation. It also sets isDead, after which FixedUpdate stops driving movement.
 */
using UnityEngine;

public class TutorialEnemyRunnerController : MonoBehaviour
{
    public float maxSpeed = 10f;
    public float moveSmoothTime = 0.3f;
    public GameObject BloodFx;

    private bool isKnocked;
    private bool isDead = false;
    public bool grounded { get; private set; }

    protected float move;
    protected float moveVelocity;

    private Animator anim;

    private float randomShift = 0;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        tutorialReset();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "HeroHead")
        {
            isDead = true;
            var effect = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(transform.position.x, transform.position.y, 0));
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
            effect.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
            Hit();
        }
    }

    public void tutorialReset()
    {
        isKnocked = false;
        isDead = false;
        anim.SetBool("Ground", true);
        anim.Play("Run", 0);
    }

    void Hit()
    {
        anim.SetTrigger("Death_1");
        isKnocked = true;
    }

    void FixedUpdate()
    {
        if (!isDead)
        {
            Move(1f, false, false);
            anim.SetFloat("Speed", move);
        }
    }

    void Move(float newMove, bool jump, bool attack)
    {
        // Damps from a fixed 1.1 each step, so move does not build up across frames. The velocity
        // is set from this value before the sine adjustment below.
        move = Mathf.SmoothDamp(1.1f, newMove, ref moveVelocity, moveSmoothTime);
        GetComponent<Rigidbody2D>().velocity = new Vector2(move * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);

        if (!isKnocked)
        {
            // Adds a ±0.25 sine wobble with a period of about 4.2 s. The result only reaches the
            // animator's Speed parameter, because the velocity was already set above.
            float additionalSpeed = Mathf.Sin((Time.time + randomShift) * 1.5f) * 0.25f;
            newMove += additionalSpeed;
            move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
        }
    }
}
