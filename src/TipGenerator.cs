/*
 * Fills the loading screen with a random tip and a background from Resources. The background
 * depends on the current level when the game is going to or coming from the runner or VS scene;
 * otherwise background 5 is used. Each background sets this object's position and the tip text
 * colors.
 */
using UnityEngine;

public class TipGenerator : MonoBehaviour
{
    private GameObject tip;

    void Awake()
    {
        // The int overload excludes its upper bound, so r is 1 to 18.
        var r = Random.Range(1, 19);
        var tip = (GameObject)Instantiate(Resources.Load("LoadScene/Tip" + r));
        // Parented here, so the tip moves with this object when the switch below moves it.
        tip.transform.parent = transform;
        tip.transform.position = transform.position;

        if (GameManagerScript.Instance.NextLoadedScene == "RunnerScene" ||
            GameManagerScript.Instance.NextLoadedScene == "VSScene" ||
            GameManagerScript.Instance.previouslyLoadedScene == "RunnerScene" || 
            GameManagerScript.Instance.previouslyLoadedScene == "VSScene")
        {
            // Nine levels per background: levels 1 to 9 give 1 and 37 to 45 give 5. Level 20 gives
            // ceil(2.22) = 3. Level 0 or 46 and above falls back to 5.
            var bgNumber = Mathf.CeilToInt(GameManagerScript.CurrentLevelNumber/9.0f);
            if (bgNumber < 1 || bgNumber > 5)
            {
                bgNumber = 5;
            }
            var bg = (GameObject) Instantiate(Resources.Load("LoadScene/BG" + bgNumber));
            switch (bgNumber)
            {
                case 1:
                    transform.position = Vector3.down*0.38f;
                    SetTextColor(tip.transform.Find("Text").gameObject, new Color(0, 1, 1));
                    break;
                case 2:
                    transform.position = Vector3.up*0.88f;
                    SetTextColor(tip.transform.Find("Text").gameObject,new Color(0.95f, 0.77f, 0.72f, 1));
                    break;
                case 3:
                    transform.position = Vector3.up*2.08f;
                    SetTextColor(tip.transform.Find("Text").gameObject, new Color(0.66f, 0.6f, 0.75f, 1));
                    break;
                case 4:
                    transform.position = new Vector2(0.8f, 0.5f);
                    SetTextColor(tip.transform.Find("Text").gameObject, new Color(0.64f, 0.21f, 0f, 1));
                    // Only this background also colors the shadow text.
                    SetTextColor(tip.transform.Find("TextShadow").gameObject, new Color(0f, 0f, 0f, 0.69f));
                    break;
                case 5:
                    transform.position = Vector3.zero;
                    SetTextColor(tip.transform.Find("Text").gameObject,new Color(0.66f, 0.59f, 0.8f, 1));
                    break;
            }
        }
        else
        {
            var bg = (GameObject)Instantiate(Resources.Load("LoadScene/BG5"));
            transform.position = Vector3.zero;
            SetTextColor(tip.transform.Find("Text").gameObject, new Color(0.66f, 0.59f, 0.8f, 1));
        }
    }

    void SetTextColor(GameObject textContainer, Color newColor)
    {
        // Every TypogenicText under the container gets the color, not just the first.
        var texts = textContainer.GetComponentsInChildren<TypogenicText>();
        foreach (var text in texts)
        {
            text.setColor(newColor);
        }
    }

}
