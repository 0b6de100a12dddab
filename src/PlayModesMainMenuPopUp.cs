/*
 * Sets up a main-menu popup for the selected play mode. SetActive caches the two mode panels and
 * the two value texts on first use. It then shows the endless panel with best results or the
 * multiplayer panel. For the standard mode and any other state it hides the whole popup.
 */
using UnityEngine;
using GameStates = DinoRunner.Model.GameStates;

public class PlayModesMainMenuPopUp : MonoBehaviour
{
    private TypogenicText bestTimeText;
    private TypogenicText bestScoreText;

    private GameObject endlessUI;
    private GameObject multiplayerUI;

    private bool initialized = false;


    public void SetActive(GameStates state)
    {
        Init();

        switch (state)
        {
            case GameStates.State_Endless:
                SetModeEndless();
                break;

            case GameStates.State_Multiplayer:
                SetModeMultiplayer();
                break;

            case GameStates.State_Standard:
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    private void Init()
    {


        // The lookups run only once; transform.Find also finds inactive children, so this works
        // while the panels are hidden.
        if (!initialized)
        {
            endlessUI = transform.Find("EndlessUI").gameObject;
            multiplayerUI = transform.Find("MultiplayerUI").gameObject;

            bestTimeText =  transform.Find("EndlessUI/Distance/Value").GetComponent<TypogenicText>();
            bestScoreText = transform.Find("EndlessUI/Points/Value").GetComponent<TypogenicText>();

            initialized = true;
        }
    }

    private void SetModeEndless()
    {
        gameObject.SetActive(true);
        
        endlessUI.SetActive(true);
        multiplayerUI.SetActive(false);

        // Best values are floored to whole numbers, e.g. a distance of 123.9 shows as 123.
        bestTimeText.Text = Mathf.FloorToInt(GameManagerScript.Instance.heroGameState.bestEndlessDistance) + string.Empty;
        bestScoreText.Text = Mathf.FloorToInt(GameManagerScript.Instance.heroGameState.bestEndlessScore) + string.Empty;
    }

    private void SetModeMultiplayer()
    {
        gameObject.SetActive(true);

        endlessUI.SetActive(false);
        multiplayerUI.SetActive(true);
    }
}
