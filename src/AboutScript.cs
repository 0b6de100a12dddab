/*
 * Scrolls two copies of the about text by raising their ScreenRelativePosition horizontal margins
 * at scrollSpeed units per second. The copies sit aboutSize apart, and whichever passes outMargin
 * + aboutSize is moved back behind the other, so the text loops. While a finger or mouse button is
 * down, automatic scrolling pauses. A drag over this object's collider adds the pointer's vertical
 * world movement to both margins.
 */
using UnityEngine;

public class AboutScript : MonoBehaviour
{
    private ScreenRelativePosition aboutPosition, aboutPosition2;
    public float scrollSpeed = 5f;
    private float lastMouseTouchY;
    private float outMargin = -5.0f;
    private float aboutSize;
    private bool reset;

    void Awake()
    {
        aboutPosition = transform.Find("AboutText").GetComponent<ScreenRelativePosition>();
        aboutPosition2 = transform.Find("AboutText2").GetComponent<ScreenRelativePosition>();
    }

    void OnEnable()
    {
        aboutPosition.horizontalMargin = outMargin;
        // OnEnable runs before Start, so on the first enable aboutSize is still 0 and this copy
        // starts at outMargin; Start then sets it properly.
        aboutPosition2.horizontalMargin = outMargin - aboutSize;
    }

    void Start()
    {
        aboutPosition.enabledWhilePlaying = true;
        // Text height plus one full view height, since orthographicSize is half the view height.
        // For example, text 10 units tall with orthographicSize 5 gives 20.
        aboutSize = aboutPosition.GetComponent<Renderer>().bounds.max.y - aboutPosition.GetComponent<Renderer>().bounds.min.y + 2 * Camera.main.orthographicSize;
        aboutPosition.horizontalMargin = outMargin;
        aboutPosition2.enabledWhilePlaying = true;
        aboutPosition2.horizontalMargin = outMargin - aboutSize;
    }

    void Update()
    {
        // TouchEffect clears this whenever a pointer is down, even off the collider, which stops
        // the automatic scroll for that frame.
        var sync = true;

        if (Input.touchSupported)
        {
            // Any phase of a single touch counts, including the frame it ends; two or more touches
            // leave automatic scrolling running.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began){
                    reset = true;
                }
                Vector2 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                TouchEffect(ref sync, ref pos);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            reset = true;
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            TouchEffect(ref sync, ref pos);
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            TouchEffect(ref sync, ref pos);
        }
        if (sync){
            var move = scrollSpeed*Time.deltaTime;
            aboutPosition.horizontalMargin = Mathf.MoveTowards(aboutPosition.horizontalMargin, Mathf.Infinity, move);
            aboutPosition2.horizontalMargin = Mathf.MoveTowards(aboutPosition2.horizontalMargin, Mathf.Infinity, move);
            // With outMargin -5 and aboutSize 20, a copy wraps once past 15 and goes back to -25.
            // The else means at most one copy wraps per frame.
            if (aboutPosition2.horizontalMargin > outMargin + aboutSize){
                aboutPosition2.horizontalMargin = outMargin - aboutSize;
            }
            else if (aboutPosition.horizontalMargin > outMargin + aboutSize){
                aboutPosition.horizontalMargin = outMargin - aboutSize; 
            }
        }
    }

    void TouchEffect(ref bool scrolling, ref Vector2 touchPos)
    {
        scrolling = false;
        // Anchors the previous Y to the first point of a new press, so a press starts with a zero
        // delta instead of jumping from the last drag.
        if (reset)
        {
            lastMouseTouchY = touchPos.y;
            reset = false;
        }
        if (GetComponent<Collider2D>().OverlapPoint(touchPos))
        {
            aboutPosition.horizontalMargin += touchPos.y - lastMouseTouchY;
            aboutPosition2.horizontalMargin += touchPos.y - lastMouseTouchY;
            lastMouseTouchY = touchPos.y;
        }
    }
}
