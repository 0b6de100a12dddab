/*
 * Runs the end-of-level reward panel, made of four child objects that OnEnable looks up by name.
 * ShowReward activates the earned rewards, credits their meat bonuses to the hero state, staggers
 * each later reveal by one more second and shifts positions by how many rewards appear.
 * ShowMissionCompleted waits, reveals the mission reward and then destroys the whole panel. Both
 * rely on the children cached in OnEnable.
 */
using UnityEngine;
using System.Collections;

public class WinLevelReward : MonoBehaviour {

    GameObject levelCompleted;
    GameObject perfectLevel;
    GameObject bestScore;

    GameObject missionCompleted;

    void OnEnable() {
        // Each named child must exist; a missing one makes Find return null and the .gameObject
        // access throw.
        levelCompleted=((Transform)transform.Find("LevelCompleted")).gameObject;
        perfectLevel=((Transform)transform.Find("PerfectLevel")).gameObject;
        bestScore=((Transform)transform.Find("BestScore")).gameObject;
        missionCompleted=((Transform)transform.Find("MissionCompleted")).gameObject;
    }
    
    public void ShowMissionCompleted(float reward) {
        StartCoroutine(ShowCoroutine(reward));
    }

    /// <summary>
    /// Counts down with IndependentTime.deltaTime until the value drops to zero or below, waits 2.9
    /// seconds before the reveal and then 1.5 seconds more before the panel destroys itself.
    /// </summary>
    IEnumerator ShowCoroutine(float reward) {
        float waitTime = 2.9f;
        while ((waitTime-=IndependentTime.deltaTime)>0) { yield return null; }
        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.PoofSparle);
        missionCompleted.SetActive(true);
        ((Transform)missionCompleted.transform.Find("RewardValue")).gameObject.GetComponent<TypogenicText>().Text = reward+"";
        waitTime=1.5f;
        while ((waitTime-=IndependentTime.deltaTime)>0) { yield return null; }
        Destroy(gameObject);
    }

    public void ShowReward(bool levelCompletedReward,bool perfectLevelReward,bool isBestScore) {

        // Counts only the level-completed and perfect rewards; the count gives the next reveal's
        // delay in seconds and picks the layout. With both earned plus a best score, level
        // completed appears at once, perfect after 1 s and best score after 2 s.
        int rewardsCount = 0;
        if (levelCompletedReward) {
            GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.PoofSparle);
            levelCompleted.SetActive(true);
            ((Transform)levelCompleted.transform.Find("RewardValue")).gameObject.GetComponent<TypogenicText>().Text = DinoRunner.Constants.GetLevelFinishedMeatsBonus(GameManagerScript.CurrentLevelNumber) + "";
            // The same level-based bonus is shown on the label and credited to the hero's meat.
            GameManagerScript.Instance.heroGameState.AddSlotMeats(DinoRunner.Constants.GetLevelFinishedMeatsBonus(GameManagerScript.CurrentLevelNumber));
            rewardsCount++;
        }
        if (perfectLevelReward) {
            StartCoroutine(enableCoroutine(perfectLevel, rewardsCount * 1f));
            ((Transform)perfectLevel.transform.Find("RewardValue")).gameObject.GetComponent<TypogenicText>().Text = DinoRunner.Constants.perfectLevelReward + "";
            // Perfect-level meat is credited at once, even though its panel appears only after the
            // delay.
            GameManagerScript.Instance.heroGameState.AddSlotMeats(DinoRunner.Constants.perfectLevelReward);
            rewardsCount++;
        }
        if (isBestScore) {
            StartCoroutine(enableCoroutine(bestScore,rewardsCount*1f));
        }
        // With one reward, best score moves up 1.25. With two, level completed and perfect move
        // 1.25 apart each way, or 2.5 when a best score is also shown, which then drops 0.45. With
        // no rewards nothing moves.
        switch (rewardsCount) {
            case 1:
                bestScore.transform.position+=Vector3.up*1.25f; break;
            case 2:
                if (isBestScore) {
                    bestScore.transform.position-=Vector3.up*(0.45f);
                    levelCompleted.transform.position+=Vector3.up*2.5f;
                    perfectLevel.transform.position-=Vector3.up*2.5f;
                } else {
                    levelCompleted.transform.position+=Vector3.up*1.25f;
                    perfectLevel.transform.position-=Vector3.up*1.25f;
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so a Time.timeScale of 0 holds the reveal, unlike
    /// the IndependentTime countdown in ShowCoroutine.
    /// </summary>
    IEnumerator enableCoroutine(GameObject target,float delay) {
       yield return new WaitForSeconds(delay);
        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.PoofSparle);
        target.SetActive(true);
    }

}
