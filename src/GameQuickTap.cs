/*
 * Runs a tap minigame in which a difficulty-based number of randomly chosen targets appear, and
 * the round is won once ClosePoint has been called for each of them. Enabling the object resets
 * the targets and plays the show animation. Half a second later, InitGame activates the targets
 * and opens input, and Update sends a "Clicked" message to each newly touched "Enemy" collider. A
 * win, a timeout or a cancel hides the container, and a one-second coroutine then disables the
 * object so the next enable starts a fresh round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameQuickTap : Game {

	public GameObject[] pointsArray;
	public float speed = 1.0f;
	public int pointsNumber = 3;

    ProgressCircleAnimator progressCircle;
    int touchPointCount = 0;
    
    Animator animContainer;
    List <int> pointsPool;
    bool isHide = true;
    bool isRun = false;
    int currentPointsNumber;


    GameVSController controller;
    

    void Start()
    {
        this.animContainer = transform.parent.GetComponent<Animator>();

        controller = FindObjectOfType<GameVSController>();
        // Random.Range with ints excludes its upper bound, so veryEasy yields 1 to 3 targets and
        // impossible yields 6 or 7. A level matching no case keeps the inspector value.
        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
				pointsNumber = Random.Range (1, 4);
                break;
            case VSDifficultLevel.gamesDifficultLevel.easy:
				pointsNumber = Random.Range (1, 5);
                break;
            case VSDifficultLevel.gamesDifficultLevel.normal:
				pointsNumber = Random.Range (3, 5);
                break;
            case VSDifficultLevel.gamesDifficultLevel.hard:
				pointsNumber = Random.Range (4, 7);
                break;
            case VSDifficultLevel.gamesDifficultLevel.veryHard:
				pointsNumber = Random.Range (5, 7);
                break;
            case VSDifficultLevel.gamesDifficultLevel.impossible:
				pointsNumber = Random.Range (6, 8);
                break;
         }
    }

	void Update () 
    {
        if (isRun)
        {
            if (Finger.state == Finger.State.BEGAN)
            {
                checkTouch(Finger.realPosition);
            }
        }
    }

    void checkTouch(Vector3 pos)
    {
        // OverlapPoint returns a single collider, so one touch reaches at most one target.
        // DontRequireReceiver lets a hit object without a Clicked handler pass silently.
        Collider2D col = Physics2D.OverlapPoint ((Vector2) pos);
        if (col && col.transform.gameObject.tag == "Enemy")
        {
            col.transform.gameObject.SendMessage("Clicked", 0, SendMessageOptions.DontRequireReceiver);  
     	}  
    }

    void OnEnable()
    {
        foreach (GameObject point in pointsArray)
            point.SetActive(false); 

        this.animContainer = transform.parent.GetComponent<Animator>();
        // The pool holds the indices of targets not yet shown, so draws within a round never
        // repeat; rebuilding it on every enable refills it for the next round.
        pointsPool = new List<int>();
        
        for (int i = 0; i < pointsArray.Length; i++)
            pointsPool.Add(i);
        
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
        // isHide is read only after the wait, so whichever of Show or Hide ran last decides
        // between starting the round and disabling the object.
        if (isHide)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            InitGame();
        }
    }

    void InitGame()
    {
		currentPointsNumber = pointsNumber;
        // Each draw removes one index from the pool, so pointsArray must hold at least
        // pointsNumber entries.
        for (int i = 0; i < pointsNumber; i++)
        {
            ShowRandomPoint();
        }
        isRun = true;
    }

    void ShowRandomPoint()
    {
        int ind = Random.Range(0, pointsPool.Count);
        pointsArray[pointsPool[ind]].SetActive(true);
        pointsPool.RemoveAt(ind);
    }

    public void EndTime()
    {
        Camera.main.SendMessage("MissAttack");
        isRun = false;
        CloseGame(); 
    }

    void WinGame(float animDuration)
    {
        // The effectiveness term is at least 0.5, so the hero multiplier lies between 1.0 and 1.5
        // and grows as animDuration moves away from 1. For example, 0.8 gives 0.7 and a multiplier
        // of 1.2, and 0.4 clamps to 1.0 and gives 1.5.
        float effectiveness = Mathf.Clamp(Mathf.Abs(animDuration - 1) + 0.5f, 0.0f, 1.0f);
        VSModel.ATTACK_EFFECTIVNESS_HERO = 1.0f + effectiveness - 0.5f;
        print("VSModel.ATTACK_EFFECTIVNESS_HERO: " + VSModel.ATTACK_EFFECTIVNESS_HERO);
        controller.Attack(true);
        isRun = false;
        CloseGame(); 
    }

    void CloseGame()
    {
        Hide();
    }

    public float GetLoadingSpeed()
    {
        return speed;
    }

	public void ClosePoint (float animDuration)
	{
		currentPointsNumber--;
		if (currentPointsNumber <= 0)
		{
			WinGame(animDuration);
		}
	}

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
