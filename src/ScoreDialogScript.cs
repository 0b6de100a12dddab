/*
 * Animates a score dialog. ShowScore sets the targets and starts a coroutine that counts score,
 * time and thigh count up from zero each frame. On a win dialog it then lights up to three teeth
 * one after another, each with a star effect and a sound. OnEnable resets the counters and, on a
 * win dialog, writes the level title and switches every tooth sprite off, so each showing starts
 * blank.
 */
using System.Collections;
using DinoRunner;
using UnityEngine;

public class ScoreDialogScript : MonoBehaviour
{
    public TypogenicText scoreText;
    public TypogenicText timeText;
    public TypogenicText thighText;
    public TypogenicText titleText;

    float targetScore;
    float targetTime;
    float targetThighsCount;

    float score;
    float time;
    float thighsCount;
    int teethsCount;

    public Sprite toothOff;
    public Sprite toothOn;
    public Transform teeths;

    public bool winDialog = true;

    void OnEnable()
    {
        targetScore = targetTime = targetThighsCount = score = time = thighsCount = 0;

        if (winDialog)
        {
            if (!titleText)
            {
                titleText = transform.Find("Texts/TitleText").GetComponent<TypogenicText>();
            }

            titleText.Text = "Level " + GameManagerScript.CurrentLevelNumber + " COMPLETE";

            foreach (Transform item in teeths)
            {
                item.GetComponent<SpriteRenderer>().sprite = toothOff;
            }
        }
    }

    public void ShowScore(float score, float time, float thighsCount, int teeths = 1)
    {
        // Negative tooth counts become 0 and anything above 3 becomes 3; the score target is at
        // least 10.
        teethsCount = Mathf.Clamp(teeths, 0, 3);
        targetScore = Mathf.Max(10, score);
        targetTime = time;
        targetThighsCount = thighsCount;
        StartCoroutine(ShowScore());
    }

    IEnumerator ShowScore()
    {
        score = time = thighsCount = 0;
        // Each value moves at a rate equal to its target, so it arrives in about one second. Small
        // targets use the floor instead: a time target of 0.5 moves at 1 per second and arrives in
        // 0.5.
        float maxDelta1 = Mathf.Max(10f, targetScore);
        float maxDelta2 = Mathf.Max(1f, targetTime);
        float maxDelta3 = Mathf.Max(0.1f, targetThighsCount);

        // MoveTowards stops exactly on the target, so the equality test ends the loop once all
        // three values arrive.
        do
        {
            yield return null;
            score = Mathf.MoveTowards(score, targetScore, maxDelta1 * IndependentTime.deltaTime);
            scoreText.Text = "Score " + Mathf.Round(score);

            time = Mathf.MoveTowards(time, targetTime, maxDelta2 * IndependentTime.deltaTime);
            timeText.Text = Constants.TimeToString(time);

            thighsCount = Mathf.MoveTowards(thighsCount, targetThighsCount, maxDelta3 * IndependentTime.deltaTime);
            thighText.Text = Mathf.Round(thighsCount) + string.Empty;
        } while (score != targetScore || time != targetTime || thighsCount != targetThighsCount);

        if (winDialog)
        {
            float time = 0;
            // Teeth start in child order with delays of 0, 0.5 and 1.0 when three are earned.
            foreach (Transform item in teeths)
            {
                if (teethsCount > 0)
                {
                    StartCoroutine(ShowTooth(time, item));
                    time += 0.5f;
                    teethsCount--;
                }
                else
                {
                    break;
                }
            }
        }
    }

    IEnumerator ShowStar(ParticleSystem system, float timeleft)
    {
        // Steps the particle system by hand each frame for the given time, then hides it; each
        // step starts the next one as a new coroutine.
        if ((timeleft -= IndependentTime.deltaTime) > 0)
        {
            yield return null;
            system.Simulate(IndependentTime.deltaTime, true, false);
            StartCoroutine(ShowStar(system, timeleft));
        }
        else
        {
            system.gameObject.SetActive(false);
        }
    }

    IEnumerator ShowTooth(float delay, Transform item)
    {
        float start = 0;
        ParticleSystem system = item.Find("ToothStar").GetComponent<ParticleSystem>();
        // With a zero delay the first check already fails, so the tooth shows without waiting a
        // frame.
        while ((start += IndependentTime.deltaTime) < delay)
        {
            yield return null;
        }
        item.GetComponent<SpriteRenderer>().sprite = toothOn;
        system.gameObject.SetActive(true);
        system.Play();
        GameManagerScript.Instance.PlayPauseSoundEffect(SoundNames.Fanfar);
        StartCoroutine(ShowStar(system, 0.6f));
    }
}
