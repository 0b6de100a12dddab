/*
 * Drives a 2D runner hero through a Rigidbody2D. Callers pass input to Move, which smooths it into
 * move, starts ground jumps, double jumps, drop-throughs and mid-air downward pushes, and sets
 * Animator parameters. FixedUpdate then checks for ground, turns move into horizontal velocity,
 * clamps vertical speed and switches the floor collider off for one-way platforms. Flags such as
 * downTrigger, jumpReset, isDownForce and isKnocked are set by Move or the hit methods and cleared
 * later by coroutines or Invoke calls. Multiplayer hits and speed-ups change maxSpeed and pin the
 * hero in place through coroutines that guard against running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;

public class PlatformerCharacter2D : MonoBehaviour
{
    /// <summary>
    /// Scales move into horizontal velocity in FixedUpdate. ResetState, which OnEnable calls,
    /// overwrites it with 10 or 9.5, and SpeedUp, SuperSpeed and the multiplayer methods change it
    /// later.
    /// </summary>
    [SerializeField] protected float maxSpeed = 20f;
    /// <summary>
    /// Impulse for ground and double jumps; a quarter of it, pointing down, is the mid-air downward
    /// push.
    /// </summary>
    protected float jumpForce = 85f;
    protected float crouchSpeed = 0.5f;

    /// <summary>
    /// While true, FixedUpdate disables floorCollider so the hero passes through floors.
    /// </summary>
    protected bool  oneWayPlatform;

    [SerializeField] private LayerMask whatIsGround;

    protected Transform groundCheck;
    private float groundedRadius = 0.5f;

    /// <summary>
    /// Set by a grounded down input and cleared 0.4 s later by cancelDownTrigger. While it is set
    /// and the hero is above y=-2, FixedUpdate treats the hero as airborne so it drops through.
    /// </summary>
    protected bool downTrigger = false;

    /// <summary>
    /// Blocks a second mid-air downward push until CancelIsDownForce clears it 0.3 s later.
    /// </summary>
    private bool isDownForce = false;

    /// <summary>
    /// Set by Hit for 1.3 s; while it is set, Move ignores steering, jumps and attacks.
    /// </summary>
    protected bool isKnocked = false;
    /// <summary>
    /// While knocked, makes Move ease move toward 0.4 instead of leaving it unchanged; ResetKnocked
    /// clears it.
    /// </summary>
    protected bool isHitSlow = false;

    /// <summary>
    /// AutoRoar plays one roar clip for state 1 and the default roar for any other value.
    /// </summary>
    public int heroState = 1;

    private Transform ceilingCheck;
    private float ceilingRadius = 0.01f;

    protected float move;
    /// <summary>
    /// SmoothDamp state that has to persist between Move calls for the smoothing to stay
    /// continuous.
    /// </summary>
    protected float moveVelocity;

    public float moveSmoothTime = 0.3f;

    public Rigidbody2D rigBody;
    public Animator anim;

    protected CircleCollider2D floorCollider;

    private bool isAttack = false;

    protected bool isCrouch = false;

    public bool isSwamp = false;
    public bool isLava = false;

    protected bool doubleJump = false;
    protected bool doubleJumpEnabled = false;

    protected HeroGameState heroGameState;
    protected GameManagerScript gameMangerScript;
    protected bool isFirstStep = false;

    public ParticleSystem DoubleJumpFx;

    public float roarFrequency = 15.0f;

    /// <summary>
    /// Scratch copy of the velocity; Rigidbody2D.velocity returns a copy, so edits must be written
    /// back.
    /// </summary>
    protected Vector2 velVector = new Vector2();

    /// <summary>
    /// Falling faster than -22 is clamped to -22; rising faster than 18 scales the whole velocity
    /// by 0.7 each physics step.
    /// </summary>
    protected float maxVelocityY = 18f;
    protected float minVelocityY = -22f;

    protected float swampFactor = 0.5f;

    /// <summary>
    /// Cleared by a ground jump and restored by resetJump 0.11 s later, so a held jump cannot fire
    /// again while the ground circle still overlaps.
    /// </summary>
    protected bool jumpReset = true;

    protected float blinkTime = 5f;

    protected Vector2 rigidBodySpeedLimit = new Vector2();
    /// <summary>
    /// Velocity forced on every physics step once the hero is below y=-4, overriding input and
    /// gravity.
    /// </summary>
    private Vector2 fallDown = new Vector2(8f, -8f);

    [System.NonSerialized] protected Transform zw;

    public bool grounded { get; protected set; }

    public ParticleSystem dustSystem;

    /// <summary>
    /// Keep one MultiplayerHit and one MultiplayerSpeed coroutine at a time; later calls only
    /// change freezeTime or maxSpeed, and the running loop reads them.
    /// </summary>
    bool multiplayerHitWorking = false;
    bool multiplayerSpeedUpWorking = false;

    /// <summary>
    /// Seconds during which MultiplayerHit pins the hero at freezePosition; zero or less means not
    /// frozen.
    /// </summary>
    private float freezeTime = 0f;
    private Vector3 freezePosition;

    private void Awake()
    {
        zw = transform;

        // FixedUpdate reads groundCheck.position every step, so a GroundCheck child must exist.
        groundCheck = zw.Find("GroundCheck");
        ceilingCheck = zw.Find("dino_upper_body/dino_head/CeilingCheck");

        anim = GetComponent<Animator>();
        floorCollider = GetComponent<CircleCollider2D>();
        rigBody = GetComponent<Rigidbody2D>();

        // Started by name so that StopCoroutine with the same name in Dead and ResetState can stop
        // them.
        StartCoroutine("AutoRoar");
        StartCoroutine("Blink");

        // Without an Inspector value, the effect falls back to the poof child and then to the run
        // dust child, so Move has something to play.
        if (!DoubleJumpFx)
        {
            if (zw.Find("GroundCheck/DoubleJumpPoofFx"))
                DoubleJumpFx = zw.Find("GroundCheck/DoubleJumpPoofFx").gameObject.GetComponent<ParticleSystem>();
            else
                DoubleJumpFx = zw.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
                

        }

        dustSystem = transform.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();

    }

    private void Start()
    {
        gameMangerScript = GameManagerScript.Instance;

        heroGameState = gameMangerScript.heroGameState;
    }

    public void SetDoubleJump(bool value)
    {
        doubleJumpEnabled = value;
    }

    protected void FixedUpdate()
    {
        // During a drop-through the hero is forced airborne with its collider off, unless it is
        // already at or below y=-2, where the ground check applies again.
        if (downTrigger && zw.position.y > -2f)
        {
            grounded = false;
            oneWayPlatform = true;
        }
        else
        {
            grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

            // Rising faster than 5 still counts as airborne, so a jump that starts inside the
            // ground circle does not re-ground the hero or bring the collider back.
            if (!grounded || rigBody.velocity.y > 5f)
            {
                oneWayPlatform = true;
                grounded = false;

            }
            else
            {
                oneWayPlatform = false;
            }
        }

        anim.SetFloat("Speed", Mathf.Abs(move));

       
        // Only x is replaced and gravity's y is kept; for example, move 0.5 with maxSpeed 10 gives
        // x = 5.
        velVector = rigBody.velocity;
        velVector.x = move * maxSpeed;
        rigBody.velocity = zw.position.y > -4f ? velVector : fallDown;


        // Example: (5, -30) becomes (5, -22), and (5, 20) becomes (3.5, 14), so x is damped as
        // well.
        if (rigBody.velocity.y < minVelocityY)
        {
            rigidBodySpeedLimit.x = rigBody.velocity.x;
            rigidBodySpeedLimit.y = minVelocityY;
            rigBody.velocity = rigidBodySpeedLimit;
        }
        else if (rigBody.velocity.y > maxVelocityY){
            rigBody.velocity *= 0.7f;
        }

        // The collider returns once the hero falls faster than 3 without a drop-through, or falls
        // at all below y=-1.35, so it can land on the next floor.
        if ((rigBody.velocity.y < -3f && !downTrigger) || (rigBody.velocity.y < 0f && zw.position.y < -1.35f))
            oneWayPlatform = false;
        floorCollider.enabled = !oneWayPlatform;

        if (grounded)
        {
            anim.SetFloat("vSpeed", 0f);
        }
        else
        {
            // Leaving the ground clears isSwamp, so swamp movement lasts only while SetIsSwamp
            // keeps setting it.
            isSwamp = false;
            anim.SetFloat("vSpeed", rigBody.velocity.y);
        }
        anim.SetBool("Ground", grounded);
    }

    private void OnEnable()
    {
        // Deactivation stopped the coroutines that clear these flags.
        jumpReset = true;
        // Coroutine guards are cleared along with the flags those coroutines would have reset.
        isDownForce = multiplayerHitWorking = multiplayerSpeedUpWorking = false;
        freezeTime = 0f;
        ResetState();
    }

    public bool getIsAttack()
    {
        return isAttack;
    }

    //isAttack = 0 - сбрасываем, 1 - ставим 
    public void setIsAttack(int value)
    {
        // Values other than 0 or 1 leave isAttack unchanged; setting it also plays the jaw snap
        // sound.
        switch (value)
        {
            case 0:
                isAttack = false;
                break;
            case 1:
                isAttack = true;
                GameManagerScript.Instance.PlayDinoSound(SoundNames.JawSnap);
                break;
        }
    }

    public void Hit()
    {
        // Only a grounded hero that is not already knocked reacts; hits during the 1.3 s window
        // are ignored.
        if (!isKnocked && grounded)
        {
            anim.SetTrigger("Hit2");
            isKnocked = true;
            Invoke("ResetKnocked", 1.3f);
        }
    }

    public void Dead()
    {
        // Ends the idle roar and blink loops, which otherwise restart themselves forever.
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        anim.SetBool("Death", true);
    }

    public void SetIsHitSlow()
    {
        isHitSlow = true;
    }

    private void ResetKnocked()
    {
        isKnocked = false;
        isHitSlow = false;
    }

    public void Move(float newMove, bool crouch, bool jump, bool attack, bool down, bool isTutorial = false)
    {

        if (!isKnocked)
        {
            // Crouching scales the input before any smoothing; for example, 1 becomes 0.5.
            newMove = crouch ? newMove * crouchSpeed : newMove;
            // In swamp, move jumps straight to half the input with no smoothing. Elsewhere
            // SmoothDamp eases toward the input over roughly moveSmoothTime, and tutorial mode
            // applies the input directly.
            if (!isTutorial)
                move = isSwamp ? newMove * swampFactor : Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
            else
                move = newMove;

            // A grounded down press starts a drop-through and cancels crouch. In the air it zeroes
            // vertical speed and pushes down by jumpForce/4 (21.25 at the default 85), at most
            // once per 0.3 s.
            if (down && grounded)
            {
                setDownTrigger(true);
                crouch = false;
            }

            else if (down && !grounded && !isDownForce)
            {
                velVector = rigBody.velocity;
                velVector.y = 0f;
                rigBody.velocity = velVector;
                rigBody.AddForce(new Vector2(0f, -jumpForce / 4), ForceMode2D.Impulse);
                isDownForce = true;
                StartCoroutine("CancelIsDownForce");
            }





                // The stored crouch is false whenever down started a drop-through in this call.
                isCrouch = crouch;
            anim.SetBool("Crouch", crouch);
        }
        else
        {
            // A knocked hero keeps its last move unless isHitSlow is set, which eases it toward
            // 0.4.
            if (isHitSlow)
                move = Mathf.SmoothDamp(move, 0.4f, ref moveVelocity, moveSmoothTime);
        }

        // A ground jump needs ground, the collider on, no knock and the 0.11 s jumpReset window
        // over.
        if (grounded && jump && !oneWayPlatform && !isKnocked && jumpReset)
        {
            jumpReset = false;
            DoubleJumpFx.Play();
            StartCoroutine(resetJump(0.11f));
            anim.SetTrigger("Jump");
            // Ground is set false at once so the animator leaves the grounded state before the
            // next FixedUpdate overwrites it.
            anim.SetBool("Ground", false);

            if (isSwamp)
                rigBody.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            else
                rigBody.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }

        if (doubleJumpEnabled)
        {
            // Any Move call with jump set while airborne spends the double jump; it is re-armed
            // only by a Move call that sees grounded.
            if (!grounded && jump && !doubleJump && !isKnocked)
            {
                rigBody.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
                doubleJump = true;
                DoubleJumpFx.Play();
                gameMangerScript.PlayDinoSound(SoundNames.DinoJump);
            }
            if (grounded)
            {
                doubleJump = false;
            }
        }

        if (attack && !isKnocked)
        {
            anim.SetTrigger("Attack");
        }
    }

    public void SpeedUp()
    {
        // Each call adds 0.33, capped at 12; MultiplayerSpeed then brings it back toward 10 at 0.1
        // per second, so from 12 it takes 20 s.
        maxSpeed = Mathf.Min(maxSpeed + 0.33f, 12f);

        if (!multiplayerSpeedUpWorking)
        {
            StartCoroutine(MultiplayerSpeed());
        }
    }

    public void MultiplayerFallout() // вылет над полем
    {
        // One-second freeze 10 units higher; 9.5 is also the lowest speed GetMultiplayerHit
        // leaves.
        freezeTime = 1f;

        transform.position += Vector3.up * 10;
        freezePosition = transform.position;
        maxSpeed = 9.5f;

        if (!multiplayerHitWorking)
        {
            StartCoroutine(MultiplayerHit());
        }
    }

    private IEnumerator MultiplayerHit()
    {
        multiplayerHitWorking = true;

        // The position captured at start is reapplied every frame until freezeTime runs out; a
        // later fallout moves the pin point up with the hero.
        freezePosition = transform.position;

        while (freezeTime > 0f)
        {
            yield return null;

            freezeTime -= Time.deltaTime;
            transform.position = freezePosition;
        }

        // The loop can leave freezeTime slightly negative; setting it to zero makes the next
        // GetMultiplayerHit start from a clean value.
        freezeTime = 0f;
        multiplayerHitWorking = false;
    }

    public void GetMultiplayerHit(bool hard = false)
    {
        // Hits during a freeze are ignored. Otherwise the hero freezes for 0.75 s (hard) or 0.5 s,
        // and maxSpeed drops by 1 but not below 9.5; for example, 10 becomes 9.5.
        if (freezeTime <= 0f)
        {
            freezeTime = hard ? 0.75f : 0.5f;
            maxSpeed = Mathf.Max(9.5f, maxSpeed - 1f);

            if (!multiplayerHitWorking)
            {
                StartCoroutine(MultiplayerHit());
            }
        }
    }

    private IEnumerator MultiplayerSpeed()
    {
        multiplayerSpeedUpWorking = true;

        // Speeds at or below 10 end the loop at once, and it never lowers the speed below 10.
        while (maxSpeed > 10f)
        {
            yield return null;

            maxSpeed = Mathf.Max(10f, maxSpeed - Time.deltaTime * 0.1f);
        }

        multiplayerSpeedUpWorking = false;
    }


    private IEnumerator CancelIsDownForce()
    {
        yield return new WaitForSeconds(0.3f);
        isDownForce = false;
    }

    protected IEnumerator resetJump(float time)
    {
        yield return new WaitForSeconds(time);
        jumpReset = true;
    }

    protected void setDownTrigger(bool value)
    {
        if (value)
        {
            // Repeated true calls while the trigger is set do not extend the 0.4 s window.
            if (!downTrigger)
            { downTrigger = true;
                Invoke("cancelDownTrigger", 0.4f);
            }
            
        }
        else
        {
            downTrigger = false;
        }
    }

    private void cancelDownTrigger()
    {
        downTrigger = false;
    }

    IEnumerator AutoRoar()
    {
        yield return new WaitForSeconds(roarFrequency);
        switch(heroState){
            case 1:
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoS1Roar_1);
            break;
        default:
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoRoar);
            break;
        }
        anim.SetTrigger("Roar");
        // Restarts itself by name, so the loop is a chain of coroutines that
        // StopCoroutine("AutoRoar") breaks during the next wait.
        StartCoroutine("AutoRoar");

    }

    public void SetIsSwamp(bool value)
    {
        isSwamp = value;
    }

    public void SetIsLava(bool value)
    {
        isLava = value;
    }

    public void EndChase()
    {
        isHitSlow = true;
    }

    public void ChaseKill()
    {
    }

    public void LyingDead()
    {
        anim.SetTrigger("Hit2");
        isHitSlow = true;
    }

    IEnumerator Blink()
    {
        yield return new WaitForSeconds(blinkTime);
        // Blinks only while the hero is alive, but the loop keeps running in every state.
        if (GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive)
        {
            anim.SetTrigger("Blink");
        }
        StartCoroutine("Blink");
    }

    public void AnimatorStepSound()
    {
        if (!isSwamp){
            GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoStep);
        }
        else
        {
            GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
        }
        // Every step clears swamp and lava, so they must be set again before the next step event
        // for the swamp sound to repeat.
        SetIsSwamp(false);
        SetIsLava(false);
    }

    public void AnimatorStepSwampSound()
    {
        // Both branches alternate two swamp clips through isFirstStep; without isSwamp, nothing
        // plays and the flags stay as they are.
        if (isSwamp && !isLava)
        {
            if (isFirstStep)
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
            else
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2);

            isFirstStep = !isFirstStep;
            SetIsSwamp(false);
            SetIsLava(false);
        }
        else if (isSwamp && isLava)
        {
            if (isFirstStep)
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
            else
                GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2);

            isFirstStep = !isFirstStep;
            SetIsSwamp(false);
            SetIsLava(false);
        }
    }

    public void AnimatorRoarSound()
    {
    }

    public virtual void ResetState()
    {
        anim.SetBool("Death", false);
        // Forces layer 0 and layer 1 of the animator back to their idle states.
        anim.Play("Idle", 0);
        anim.Play("IdleAttack", 1);
        isKnocked = false;
        SetIsSwamp(false);
        SetIsLava(false);

        // Multiplayer starts at 9.5, the same floor that GetMultiplayerHit keeps.
        if (DinoRunner.Model.GAME_STATE != DinoRunner.Model.GameStates.State_Multiplayer)
            maxSpeed = 10;
        else
            maxSpeed = 9.5f;

        // Stopping before starting keeps just one AutoRoar and one Blink loop running.
        StopCoroutine("AutoRoar");
        StopCoroutine("Blink");
        StartCoroutine("AutoRoar");
        StartCoroutine("Blink");
    }

    public void SuperSpeed(bool on)
    {
        // Turning it off returns the speed to 10, whatever the game mode.
        if (on)
            maxSpeed = 15f;
        else
            maxSpeed = 10f;
    }
}
