using UnityEngine;

/// <summary>
/// Tutorials scene, on the main camera. Shows the runner lessons, or the VS ones when the main menu
/// opened the VS tutorials. A lesson button (ButtonClickTutorialScene) is named after its lesson's
/// prefab in Resources/TutorialsPrefab; "ButtonBack" closes the open lesson, or returns to the main
/// menu.
/// </summary>
public class TutorialsSceneManager : MonoBehaviour
{
    public static bool isVSTutorials;

    public GameObject runnerLessons;
    public GameObject vsLessons;

    GameObject lessons;
    GameObject lesson;

    void Start()
    {
        runnerLessons.SetActive(!isVSTutorials);
        vsLessons.SetActive(isVSTutorials);
        lessons = isVSTutorials ? vsLessons : runnerLessons;
        // A lesson here repeats until the player leaves it; in a run it closes itself.
        TutorialManagerScript.automaticCloseTutorial = false;
    }

    public void ButtonClick(string name)
    {
        if (name == "ButtonBack")
        {
            if (lesson)
            {
                Destroy(lesson);
                lessons.SetActive(true);
            }
            else
            {
                FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
            }
        }
        else
        {
            lessons.SetActive(false);
            lesson = (GameObject)Instantiate(Resources.Load("TutorialsPrefab/" + name), Vector3.zero, Quaternion.identity);
        }
    }
}
