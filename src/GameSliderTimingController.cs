/*
 * Runs a timing minigame on the scene's SliderTiming object, where the first touch within
 * timeLimit seconds stops the slider. The slider's verdict and effectiveness then choose a super
 * attack, a normal attack or a miss. Enabling plays the show animation, and half a second later
 * InitGame resets the timer, starts the sound and starts the slider. Running out of time counts as
 * a miss. Every outcome hides the container, and after the one-second wait the slider is reset and
 * this object is disabled.
 */
using UnityEngine;
using System.Collections;

public class GameSliderTimingController : Game {

    private SliderTiming slider;
    private float timeLimit = 5;
    private float superAttackLevel = 0.90f;
    
    private bool isRun = false;
    private float timer = 0;

    float basePosY;

    Animator animContainer;
    GameVSController controller;
	
	private bool isHide = true;

    void Start()
    {
        slider = GameObject.Find("SliderTiming").GetComponent<SliderTiming>();
        animContainer = transform.parent.GetComponent<Animator>();
        
        controller = FindObjectOfType<GameVSController>();
        // Harder levels leave less time for the touch: 5 s on veryEasy and easy, down to 1.5 s on
        // impossible. An unmatched level keeps the default of 5.
        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                timeLimit = 5.0f;
                break;
            case VSDifficultLevel.gamesDifficultLevel.easy:
				timeLimit = 5.0f;
                break;
            case VSDifficultLevel.gamesDifficultLevel.normal:
                timeLimit = 4.0f;
                break;
            case VSDifficultLevel.gamesDifficultLevel.hard:
                timeLimit = 3.0f;
                break;
            case VSDifficultLevel.gamesDifficultLevel.veryHard:
                timeLimit = 2.0f;
                break;
            case VSDifficultLevel.gamesDifficultLevel.impossible:
                timeLimit = 1.5f;
                break;
        } 
    }

	void OnEnable()
    {
        // The slider is looked up again on each enable, before Show schedules InitGame, because
        // both InitGame and the hide coroutine use it.
        slider = GameObject.Find("SliderTiming").GetComponent<SliderTiming>();
        if ((animContainer) == null)
            animContainer = transform.parent.GetComponent<Animator>();

		Show ();
    }

	void Hide()
	{
		this.isHide = true;
		this.animContainer.Play("GameContainerHide");
		StartCoroutine(AnimatorEndAnimation(1));
	}
	
	void Show()
	{
		this.isHide = false;
		this.animContainer.Play("GameContainerShow");
		StartCoroutine(AnimatorEndAnimation(0.5f));		
	}

	IEnumerator AnimatorEndAnimation(float wait)
	{
		yield return new WaitForSeconds(wait);
		if (isHide)
		{
            // Returning the slider to its start before disabling leaves it ready for the next
            // round.
            slider.ResetSliderPos();
			this.gameObject.SetActive(false);
		}
		else
		{
			InitGame();
		}
	}	




    void Update()
    {
        if (isRun)
        {
            timer += Time.deltaTime;
            // The timeout check comes before the touch check, so a touch in the same frame as the
            // timeout is not evaluated after EndTimer.
            if (timer >= timeLimit)			
            {
                EndTimer();
            }
            else if (Finger.state == Finger.State.BEGAN)
            {
                // The running sound is stopped before the touch sound plays, so the two do not
                // overlap.
                GetComponent<AudioSource>().Stop();
                GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.VSSliderTimingTouch);
                slider.StopSlider();
            	if (slider.CheckIsWin())
                    GameWin();
                else
                    GameOver();
            }
        }    
    }


    void EndTimer()
	{
        isRun = false;
		slider.StopSlider();
		controller.MissAttack();
		CloseGame();
	}

	void SuperAttack()
	{
        isRun = false;
        VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
		controller.SuperAttack();
		CloseGame();
	}

	void MissAttack()
	{
        isRun = false;
		controller.MissAttack();
		CloseGame(); 
	}

    void InitGame()
    {
        // The timer still holds the previous round's value, so it must be zeroed before isRun lets
        // Update count again.
        timer = 0;
        GetComponent<AudioSource>().Play();
        slider.Init();
        isRun = true;
    }

    void GameOver()
    {
        isRun = false;
        MissAttack();
        CloseGame();
    }
    
    void GameWin()
    {
        isRun = false;

		// Effectiveness at or above superAttackLevel (0.90) triggers a super attack with a fixed
		// multiplier of 1.5. Below that, the multiplier is 0.5 plus effectiveness, so 0.7 gives
		// 1.2.
		float att_effectiveness = slider.GetAttackEffectiveness();
			if (att_effectiveness >= superAttackLevel)
				SuperAttack();
			else {
                VSModel.ATTACK_EFFECTIVNESS_HERO = 1.0f + att_effectiveness - 0.5f;
				controller.Attack(true);
			}

		CloseGame();
    }
    
    void CloseGame()
    {
		Hide();
    }

    /// <summary>
    /// This can run before Start has set controller, so the controller is looked up on demand
    /// before the hero's power attack.
    /// </summary>
    public override void CancelGame()
    {
        isRun = false;
        if (controller == null)
        {
            controller = FindObjectOfType<GameVSController>();
        }
        controller.GetHeroController().VSPowerAttack();
        CloseGame();
    }
}
