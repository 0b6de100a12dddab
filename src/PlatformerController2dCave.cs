/*
 * Moves a cave dino according to its RunStatus. The state setter handles facing and lock display,
 * and Update moves the dino each frame until it reaches a stop point. RUN_LEFT_MID, RUN_RIGHT_MID
 * and GO_IN bring it to the middle. RUN_MID_RIGHT, GO_OUT and RUN_MID_LEFT run it off screen and
 * deactivate it. On arrival, Update writes _state straight to IDLE, skipping the setter, and calls
 * the camera's CheckDinoTap. A locked dino is drawn black with the padlock shown; setting
 * unlockDino makes the next idle frame unlock it.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class PlatformerController2dCave : PlatformerCharacter2D
{
    public enum RunStatus
    {
        RUN_LEFT_MID = 0,
        RUN_MID_RIGHT = 1,
        RUN_RIGHT_MID = 2,
        RUN_MID_LEFT = 3,
        IDLE = 4,
        GO_OUT = 5,
        GO_IN = 6,
    }

    public enum ActveStatus
    {
        LOCKED = 0,
        UNLOCKED = 1,
    }

    private RunStatus _state;
    public RunStatus beforeState;
    /// <summary>
    /// Read by the state setter and by GUICave's tap handler. Within this class, only unlock() sets
    /// it to UNLOCKED.
    /// </summary>
    public ActveStatus stateLocked { get; set; }
    CaveCameraScript camera;
    /// <summary>
    /// True while a run state moves the dino, false once idle.
    /// </summary>
    public bool isActive;
    /// <summary>
    /// Request flag, consumed on the next IDLE frame in Update.
    /// </summary>
    public bool unlockDino;

    /// <summary>
    /// The setter negates scale x to face left for RUN_MID_LEFT, RUN_RIGHT_MID and GO_IN, and faces
    /// right otherwise. Entering from either side applies the padlock and tint according to
    /// stateLocked. beforeState keeps the last value set here, not the IDLE written directly by
    /// Update.
    /// </summary>
    public RunStatus state
    {
        get { return _state; }
        set
        {
            _state = value;
            if (_state == RunStatus.RUN_MID_LEFT || state == RunStatus.RUN_RIGHT_MID || state == RunStatus.GO_IN) transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
            else 
            {
                transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                if(state == RunStatus.GO_OUT) {
                    hideLockIcon();
                }
            }

            if (_state == RunStatus.RUN_LEFT_MID || _state == RunStatus.RUN_RIGHT_MID || _state == RunStatus.GO_IN) {
                if(stateLocked == ActveStatus.LOCKED) {
                    showLockIcon();
                    lockDinoDisplay(true);
                } else {
                    hideLockIcon();
                    lockDinoDisplay(false);
                }
            }
            beforeState = _state;
        }
    }

    /// <summary>
    /// Tints every child sprite black when locked, otherwise white.
    /// </summary>
    void lockDinoDisplay(bool locked) {
        foreach(SpriteRenderer sprite in GetComponentsInChildren <SpriteRenderer>()) {
            if(locked) {
                sprite.color = new Color(0f, 0f, 0f, 1f);
            } else {
                sprite.color = new Color(255f, 255f, 255f, 1f);
            }
        }
    }

    /// <summary>
    /// Resets to IDLE. If this object's name matches the camera's current hero, it starts walking
    /// in from the left; any other dino disables itself. With no hero set yet, it just stays idle.
    /// </summary>
    void OnEnable()
    {
        camera = Camera.main.GetComponent<CaveCameraScript>();
        beforeState = state = RunStatus.IDLE;
        if (camera.actualHero != null) {
            if(this.gameObject.name == camera.actualHero.name) {
                state = RunStatus.RUN_LEFT_MID;
	            // Stopping by name first keeps a re-enabled dino from running two copies of each
	            // coroutine.
	            StopCoroutine ("AutoRoar");
	            StopCoroutine ("Blink");
	            StartCoroutine ("AutoRoar");
	            StartCoroutine ("Blink");
            } else {
                this.gameObject.SetActive(false);
            }
        }
    }
    
    void FixedUpdate()            
    {
        base.FixedUpdate();
    }
	/// <summary>
	/// For RUN_LEFT_MID the dino moves at 0.4. From x -4 a second Move with 0.05 also runs each
	/// frame, and at x -1.5 it stops. Coming from the right mirrors this at 4 and 1.5. Exits
	/// deactivate the dino past x 15 or x -13.
	/// </summary>
	void Update()
	{
	    if (_state == RunStatus.RUN_LEFT_MID)
	    {
	        Move(0.4f, false, false, false, false, false);
            isActive = true;
            offOnParticle(true);
	        if (transform.position.x >= -4f)
	        {
	            Move(0.05f, false, false, false, false, false);
	        }
	        if (transform.position.x >= -1.5) {
	            _state = RunStatus.IDLE;
	            camera.CheckDinoTap();
	        }
	    }
		else if (_state == RunStatus.RUN_MID_RIGHT || _state == RunStatus.GO_OUT)
	    {
	        Move(0.4f, false, false, false, false, false);
            isActive = true;
            offOnParticle(true);
	        if (transform.position.x >= 15f)
	        {
	            this.gameObject.SetActive(false);
	            _state = RunStatus.IDLE;
	            camera.CheckDinoTap();
            }
	    }
        else if (_state == RunStatus.RUN_RIGHT_MID || _state == RunStatus.GO_IN)
        {
            Move(-0.4f, false, false, false, false, false);
            isActive = true;
            offOnParticle(true);
            if (transform.position.x <= 4f)
            {
                Move(-0.05f, false, false, false, false, false);
            }
            if (transform.position.x <= 1.5f) {
                _state = RunStatus.IDLE;
                camera.CheckDinoTap();
            }
        }
        else if (_state == RunStatus.RUN_MID_LEFT)
        {
            Move(-0.4f, false, false, false, false, false);
            isActive = true;
            offOnParticle(true);
            if (transform.position.x <= -13f)
            {
                this.gameObject.SetActive(false);
                _state = RunStatus.IDLE;
                camera.CheckDinoTap();
            }
        }
        else if (_state == RunStatus.IDLE)
        {
            // A pending unlock runs here, so its animation plays only after the dino has stopped.
            if(unlockDino) {
                unlock();
            }
            unlockDino = false;
        	Move(0f, false, false, false, false, false);
            offOnParticle(false);
            isActive = false;
            camera.CheckDinoTap();
        }
	}
    private void showLockIcon() {
        // The padlock is one scene object named klodka, shared by all dinos and driven by its
        // Animator "show" bool.
        GameObject klodka = GameObject.Find("klodka").gameObject;
        klodka.GetComponent<Animator>().SetBool("show", true);
    }
    private void hideLockIcon(bool unlocked = false) {
        GameObject klodka = GameObject.Find("klodka").gameObject;
        klodka.GetComponent<Animator>().SetBool("show", false);
    }
    void unlockLockAnimation()
    {
        // Fires the unlock trigger, activates the padlock's first child, hides the padlock and
        // plays the fanfare.
        GameObject klodka = GameObject.Find("klodka").gameObject;
        klodka.GetComponent<Animator>().SetTrigger("unlock");
        klodka.transform.GetChild(0).gameObject.SetActive(true);
        klodka.GetComponent<Animator>().SetBool("show", false);
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
    }
    public void landEffect() {
        // The landing sound plays only between x -4 and 4, near the middle of the screen.
        if (transform.position.x >= -4f)
        {
            if (transform.position.x <= 4f)
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.DinoJump);
            }
        }
    }
	public void AnimatorStepSoundCave()
	{
		// No step sounds while running off screen to the left or right.
		if(_state != RunStatus.RUN_MID_RIGHT && _state != RunStatus.RUN_MID_LEFT) {
			AnimatorStepSound();
		}
	}
	public void AnimatorDinoHit ()
	{
		GameManagerScript.Instance.PlayDinoSound(SoundNames.Poof);
	}
    private void unlock() {
        unlockLockAnimation();
        stateLocked = ActveStatus.UNLOCKED;
        foreach (SpriteRenderer sprite in GetComponentsInChildren <SpriteRenderer>())
        {
            sprite.color = new Color(255f, 255f, 255f, 1f);
        }
    }
    void offOnParticle(bool on) {
        // The run dust is a single shared scene effect, switched by whichever dino is moving or
        // idle.
        GameObject.Find("RunDustEffect").GetComponent<ParticleSystem>().enableEmission = on;
    }
    /// <summary>
    /// After 3 s, sends the dino back toward the middle if it has crossed x 0 from the side
    /// beforeState says it entered from.
    /// </summary>
    IEnumerator checkPosition()
    {
        yield return new WaitForSeconds(3f);
        if (transform.position.x > 0f && beforeState == RunStatus.RUN_LEFT_MID) {
            state = RunStatus.RUN_RIGHT_MID;
        }
        if (transform.position.x < 0f && beforeState == RunStatus.RUN_RIGHT_MID) {
            state = RunStatus.RUN_LEFT_MID;
        }
    }
}
