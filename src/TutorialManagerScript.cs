using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a runner tutorial: the tutorial hero runs by itself and the tutorial buttons act on it.
/// A while after the player has done what the lesson asks, the tutorial closes itself by
/// deactivating (automaticCloseTutorial, in a level) or starts over.
/// </summary>
public class TutorialManagerScript : MonoBehaviour
{
    public static bool automaticCloseTutorial;

    public float lessonEndTime = 3f;

    private TutorialCharacterPlatformController hero;
    private bool crouch;

    void Awake()
    {
        hero = GetComponentInChildren<TutorialCharacterPlatformController>();
    }

    void Start()
    {
        ReadyImmortality();
    }

    void FixedUpdate()
    {
        hero.MoveTutorial(1f, crouch, false, false, false, true);
    }

    public void crouchDino()
    {
        crouch = true;
    }

    public void endCrouch()
    {
        crouch = false;
        startCorountineRestart();
    }

    public void slowMotionClick()
    {
        StartCoroutine(SlowMotion());
    }

    IEnumerator SlowMotion()
    {
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(lessonEndTime);
        Time.timeScale = 1f;
        startCorountineRestart();
    }

    public void startCorountineRestart()
    {
        StartCoroutine(Restart());
    }

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(lessonEndTime);
        if (automaticCloseTutorial)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Re-enabling the lesson's objects resets them (OnEnable) for another go.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
                child.gameObject.SetActive(true);
            }
            ReadyImmortality();
        }
    }

    // The immortality button can be used once each time the lesson starts.
    void ReadyImmortality()
    {
        foreach (TutorialImmortalityButton button in GetComponentsInChildren<TutorialImmortalityButton>())
        {
            button.RefreshView(true);
        }
    }
}
