/*
 * Scrolls the credits text by raising its ScreenRelativePosition horizontalMargin at scrollSpeed
 * units per second. Once the text has moved past its own height plus a screen height, it tells the
 * main camera's OutroGameController to end the credits. Enabling resets the margin, so the scroll
 * restarts.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {

    ScreenRelativePosition aboutPosition;
    float lastMouseTouchY;

    float aboutSize;
    bool scrolling = true;
    bool reset;
    float outMargin = -5f;

    public float scrollSpeed = 5;

    void Awake()
    {
        aboutPosition = transform.Find("AboutText").GetComponent<ScreenRelativePosition>();
    }
    void OnEnable()
    {
        aboutPosition.horizontalMargin = outMargin;
        scrolling = true;
    }
    void Start()
    {
        aboutPosition.enabledWhilePlaying = true;
        aboutSize = aboutPosition.GetComponent<Renderer>().bounds.max.y - aboutPosition.GetComponent<Renderer>().bounds.min.y + 2 * Camera.main.orthographicSize;
        aboutPosition.horizontalMargin = outMargin;
    }
    void Update()
    {
        if (scrolling)
        {
            float amount = scrollSpeed * Time.deltaTime;
            aboutPosition.horizontalMargin = Mathf.MoveTowards(aboutPosition.horizontalMargin, Mathf.Infinity, amount);

            // Example: text 20 tall and orthographicSize 5 give aboutSize 30, so scrolling ends
            // past margin 35, about 8 s at speed 5.
            if (aboutPosition.horizontalMargin > outMargin + aboutSize + 10)
            {
                scrolling = false;
                EndCredits();
            }
        }
    }

    void EndCredits()
    {
        Camera.main.GetComponent<OutroGameController>().EndCredits();
    }
}
