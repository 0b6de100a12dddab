/*
 * Runs a spinner minigame against a difficulty-based time limit, driving the scene's Spinner
 * object and reporting results to the main camera by message. Enabling plays the show animation,
 * and half a second later InitGame starts the spinner, the sound and a self-restarting timer
 * coroutine. When time runs out, the round ends as a normal attack whose multiplier comes from the
 * spinner, while the super attack and cancel paths end it early. Each path stops coroutines and
 * sound before hiding, and the hide coroutine resets the spinner and disables the object.
 */
using UnityEngine;
using System.Collections;

public class GameSpinController : Game {

    private bool isRun = false;
    private Animator animContainer;
    Spinner spinner;
    private float timeLimit = 5;
    float timer = 0;
    GameVSController controller;
	
	private bool isHide = true;

    void Start()
    {
        spinner = GameObject.Find("Spinner").GetComponent<Spinner>();
        animContainer = transform.parent.GetComponent<Animator>();
        controller = FindObjectOfType<GameVSController>();
        // The limit runs from 6 s on veryEasy down to 1.5 s on impossible; an unmatched level
        // keeps the default of 5.
        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                timeLimit = 6.0f;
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
        spinner = GameObject.Find("Spinner").GetComponent<Spinner>();
        if ((animContainer) == null)
            animContainer = transform.parent.GetComponent<Animator>();

        Show();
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
            spinner.ResetSpinner();
			this.gameObject.SetActive(false);
		}
		else
		{
			InitGame();
		}
	}	

    /// <summary>
    /// Time advances in fixed 0.05 s steps after each wait rather than by frame time, so a 4 s
    /// limit takes about 80 ticks. Each tick schedules the next one only while isRun is set and the
    /// limit is not yet reached.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        yield return new WaitForSeconds(0.05f);
        if (isRun)
        {
            timer += 0.05f;

            if (timer >= timeLimit)
            {
                EndTimer();
            }
            else
            {
                StartCoroutine(UpdateTimer());
            }
        }
    }

    void EndTimer()
	{
        GetComponent<AudioSource>().Stop();
        isRun = false;
        // Coroutines are stopped before CloseGame because Hide starts the coroutine that disables
        // the object; stopping them afterwards would cancel that one too.
        StopAllCoroutines();
        // The spinner's effectiveness becomes the hero multiplier as is, with no offset applied.
        VSModel.ATTACK_EFFECTIVNESS_HERO = spinner.GetEffectivenes();
     	Camera.main.SendMessage("Attack", true);
        CloseGame();
	}

	public void SuperAttack()
	{
        StopAllCoroutines();
        isRun = false;
        GetComponent<AudioSource>().Stop();
        VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
		Camera.main.SendMessage("SuperAttack");
		CloseGame();
	}

	void MissAttack()
	{
        StopAllCoroutines();
        isRun = false;
        GetComponent<AudioSource>().Stop();
		Camera.main.SendMessage("MissAttack");
		CloseGame(); 
	}

    void InitGame() 
    {
        timer = 0;
        spinner.Init();
        GetComponent<AudioSource>().Play();
        isRun = true;
        StartCoroutine(UpdateTimer());
    }

    void GameOver()
    {
        StopAllCoroutines();
        isRun = false;
        GetComponent<AudioSource>().Stop();
        MissAttack();
        CloseGame();
    }
    
    void GameWin()
    {
        StopAllCoroutines();
        isRun = false;
        GetComponent<AudioSource>().Stop();
     	Camera.main.SendMessage("Attack", true);
        CloseGame();
    }
    
    void CloseGame()
    {
		Hide();
    }

    /// <summary>
    /// controller may still be unset if Start has not run, so it is found on demand.
    /// </summary>
    public override void CancelGame()
    {
        StopAllCoroutines();
        isRun = false;
        GetComponent<AudioSource>().Stop();
        if (controller == null)
        {
            controller = FindObjectOfType<GameVSController>();
        }
        controller.GetHeroController().VSPowerAttack();
        CloseGame();
    }

}
