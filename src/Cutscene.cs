using UnityEngine;

/// <summary>
/// The comic after a stage's last level. ShowCutscene puts up the chapter's comic; its skip
/// button calls NextButtonClick, which closes it and lets GameVSController show the win dialog.
/// </summary>
public class Cutscene : MonoBehaviour
{
    public void ShowCutscene(int chapter)
    {
        GameObject comic = (GameObject)Instantiate(Resources.Load("Cutscenes/Cutscene" + chapter));
        comic.transform.parent = transform;
    }

    public void NextButtonClick()
    {
        Destroy(gameObject);
        FindObjectOfType<GameVSController>().EndCutscene();
    }
}
