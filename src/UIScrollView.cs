using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scroll list driven by touch: it follows the finger, keeps going after a fast swipe and springs
/// back past either end.
/// </summary>
public class UIScrollView<T> : MonoBehaviour
{
    #region variables

    #region list data

    /// <summary>
    /// Events - move list to start position
    /// </summary>
    public System.Action<bool> loadAction;
    /// <summary>
    /// The zero position.
    /// </summary>
    public Vector2 zeroPosition;
    /// <summary>
    /// The margin between items in list.
    /// </summary>
    public Vector2 margin;
    /// <summary>
    /// The end position.
    /// </summary>
    public Vector2 endPosition;

    private Vector2 lastItemBounds;
    private float listLenght;
    private float scrollSpeed;
    private float boxColliderHeight;
    private float boxColliderOffset;
    #endregion

    #region moving list

    /// <summary>
    /// The start time.
    /// </summary>
    float _startTime;
    /// <summary>
    /// The end time.
    /// </summary>
    float _endTime;
    /// <summary>
    /// The _time difference.
    /// </summary>
    float _timeDifference;

    float startFingerPosition;
    /// <summary>
    /// The start position.
    /// </summary>
    public Vector2 startPosition { get; private set; }
    /// <summary>
    /// The end finger position.
    /// </summary>
    float endFingerPosition;
    /// <summary>
    /// The _position difference.
    /// </summary>
    float _positionDifference;
    /// <summary>
    /// The _last move position.
    /// </summary>
    float _lastMovePosition;
    /// <summary>
    /// If true then list move.
    /// </summary>
    bool moveList;
    /// <summary>
    /// The speed scroll.
    /// </summary>
    float speedScroll;


    /// <summary>
    /// The move the list up border.
    /// </summary>
    public float listUpLimit = 1.33f;



    /// <summary>
    /// The maximum scroll speed.
    /// </summary>
    public float MaximumScrollSpeed = 8;
    /// <summary>
    /// The smooth time.
    /// </summary>
    public float smoothTime = 1.2f;



    /// <summary>
    /// If true then list moves to up.
    /// </summary>
    bool moveUp;

    /// <summary>
    /// If true then list moves done.
    /// </summary>
    bool moveDown;
    #endregion

    #region Elastic Scroll

    /// <summary>
    /// The y velocity.
    /// </summary>
    float yVelocity;

    /// <summary>
    /// The ended.
    /// </summary>
    float ended = -1;
    #endregion

    /// <summary>
    /// items in list
    /// </summary>
    List<GameObject> _items = new List<GameObject>();
    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <value>The items.</value>
    public List<GameObject> items
    {
        get
        {
            return _items;
        }
    }
    #endregion

    /// <summary>
    /// The move list cor.
    /// </summary>
    IEnumerator moveListCor()
    {
        // Runs once a frame, moving the list on by the last drag step and taking a tenth off it each
        // time, so the flick slows down until a new touch stops all coroutines.
        yield return new WaitForSeconds(0.0f);

        if (moveList)
        {
            transform.position = new Vector2(transform.position.x, transform.position.y + scrollSpeed);
            scrollSpeed *= 0.9f;

            StartCoroutine(moveListCor());
        }
    }

    protected void Update()
    {
        Vector2 fingerPosition = new Vector2(Finger.realPosition.x, Finger.realPosition.y);

        // Touch is handled only while the finger is over this list's own collider; otherwise the
        // elastic return runs.
        if (this.GetComponent<Collider2D>() == Physics2D.OverlapPoint(fingerPosition))
        {
            if (Finger.state == Finger.State.BEGAN)
            {
                speedScroll = 0;
                _timeDifference = 0;
                startPosition = Finger.realPosition;
                startFingerPosition = startPosition.y;
                endFingerPosition = startFingerPosition;
                _startTime = Time.time;

                moveList = false;
                StopAllCoroutines();
            }

            if (Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY)
            {
                endPosition = Finger.realPosition;
                transform.position = new Vector2(transform.position.x, transform.position.y + endPosition.y - startPosition.y);
                scrollSpeed = endPosition.y - startPosition.y;

                // Start is reset after each move so the next frame adds only the new distance, not
                // the whole drag again.
                startPosition = Finger.realPosition;
                endFingerPosition = endPosition.y;
            }

            if (Finger.state == Finger.State.CANCELED || Finger.state == Finger.State.ENDED || Input.touchCount < 1)
            {

                _endTime = Time.time;
                _timeDifference = _endTime - _startTime;

                _positionDifference = getPositionDifference(startFingerPosition, endFingerPosition);

                // Only a fast, long enough swipe keeps the list moving after the finger lifts, once
                // per touch.
                if (!moveList && isMove(startFingerPosition, endFingerPosition, _startTime, _endTime))
                {
                    moveList = true;
                    StartCoroutine(moveListCor());
                }
            }
        }
        else
        {
            //ELASTIC SCROLL

            if (transform.localPosition.y - zeroPosition.y <= 0.01)
            {
                // Below the start position the list eases back to zeroPosition over about
                // smoothTime seconds.
                float newY = Mathf.SmoothDamp(transform.localPosition.y, zeroPosition.y, ref yVelocity, this.smoothTime);
                transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
                return;
            }

            if (gameObject.GetComponent<BoxCollider2D>())
            {
                // Past the end limit worked out by createScrollCollider, the list eases back to
                // that limit.
                if (transform.localPosition.y - ended >= 0.01f)
                {
                    float newY = Mathf.SmoothDamp(transform.localPosition.y, ended, ref yVelocity, this.smoothTime);
                    transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Removes the item from list.
    /// </summary>
    /// <param name="item">Item.</param>
    public void removeItemFromList(GameObject item)
    {
        // Without a loader the item is removed at once and the list is not laid out again, so a
        // gap is left where it was.
        if (loadAction == null)
        {
            _items.Remove(item);
            Destroy(item);
            Debug.LogWarning("Brak loadAction");
            return;
        }

        loadAction(true);
        _items.Remove(item);
        Destroy(item);
        // Destroy only takes effect at the end of the frame, so the rebuild waits until the object
        // is really gone.
        StartCoroutine(waitForDestroy(item));
    }

    IEnumerator waitForDestroy(GameObject item)
    {
        // Checked every 2 seconds; a destroyed object tests false.
        yield return new WaitForSeconds(2);
        if (item)
        {
            StartCoroutine(waitForDestroy(item));

        }
        else
        {


            rebuildList();
        }
           
    }



    /// <summary>
    /// Rebuilds the list.
    /// </summary>
    public void rebuildList()
    {
        Vector2 newPosition = new Vector2(zeroPosition.x, zeroPosition.y);
        lastItemBounds = new Vector2(0, 0);

        int itemIndex = 0;
        // The height is reset but the offset and length keep adding up on each rebuild.
        boxColliderHeight = 0;

        foreach (GameObject item in _items)
        {
            if (itemIndex > 0)
            {
                GameObject lastObject = _items[itemIndex - 1];
                // Each row sits below the one before it, both half-heights plus the margin apart.
                // Rows 2 and 1.5 high with margin 0.1 put the second row at the first row's y
                // minus 1.85.
                float calculatedYPosition = lastObject.transform.localPosition.y - lastItemBounds.y / 2 - item.GetComponent<Renderer>().bounds.size.y / 2;
                newPosition = new Vector2(zeroPosition.x + margin.x, calculatedYPosition - margin.y);
            }

            lastItemBounds = item.GetComponent<Renderer>().bounds.size;
            boxColliderHeight += lastItemBounds.y + margin.y;
            boxColliderOffset += margin.y;
            listLenght += lastItemBounds.y;

            item.gameObject.transform.parent = gameObject.transform;
            item.transform.localPosition = newPosition;

            itemIndex += 1;
        }

        createScrollCollider();

        if (loadAction != null)
            loadAction(false);
    }


    /// <summary>
    /// Adds the item to list.
    /// </summary>
    /// <param name="item">Item.</param>
    public void addItemToList(GameObject item)
    {
        Vector2 newPosition = new Vector2(zeroPosition.x, zeroPosition.y);

        // Uses the last child transform, so any other child of the list changes where new rows go.
        if (gameObject.transform.childCount > 0)
        {
            Transform lastObject = gameObject.transform.GetChild(gameObject.transform.childCount - 1);
            float calculatedYPosition = lastObject.transform.localPosition.y - lastItemBounds.y / 2 - item.GetComponent<Renderer>().bounds.size.y / 2;
            newPosition = new Vector2(zeroPosition.x + margin.x, calculatedYPosition - margin.y);
        }

        lastItemBounds = item.GetComponent<Renderer>().bounds.size;
        boxColliderHeight += lastItemBounds.y + margin.y;
        boxColliderOffset += margin.y;
        listLenght += lastItemBounds.y;

        item.gameObject.transform.parent = gameObject.transform;
        item.transform.localPosition = newPosition;
        _items.Add(item);

    }

    /// <summary>
    /// Creates the scroll box collider to scrollable list.
    /// </summary>
    protected void createScrollCollider()
    {
        float boxColliderSize = boxColliderHeight;

        if (this.gameObject.GetComponent<BoxCollider2D>() == null)
        {
            this.gameObject.AddComponent<BoxCollider2D>();
        }
        this.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(8, boxColliderSize);
        // Fixed width 8. The box hangs down from 2 units above the list origin.
        this.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, -boxColliderSize / 2 + 2);

        // The elastic end limit is the list height minus the camera's half-height; a list of 12
        // with size 5 stops at 7.
        ended = boxColliderSize - Camera.main.orthographicSize;
    }

    /// <summary>
    /// Determines whether this instance is move the specified startPosition endPosition startTime endTime.
    /// </summary>
    /// <returns><c>true</c> if this instance is move the specified startPosition endPosition startTime endTime; otherwise, <c>false</c>.</returns>
    /// <param name="startPosition">Start position.</param>
    /// <param name="endPosition">End position.</param>
    /// <param name="startTime">Start time.</param>
    /// <param name="endTime">End time.</param>
    bool isMove(float startPosition, float endPosition, float startTime, float endTime)
    {
        float positionDifference = getPositionDifference(startPosition, endPosition);
        // A tap that starts and ends in the same frame divides by zero; positive infinity still
        // counts as fast.
        float speed = positionDifference / (endTime - startTime);

        // The swipe must go farther than 0.3 units and faster than 4 units a second.
        if (getPositionDifference(startPosition, endPosition) > 0.3f && speed > 4)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the position difference.
    /// </summary>
    /// <returns>The position difference.</returns>
    /// <param name="startPosition">Start position.</param>
    /// <param name="endPosition">End position.</param>
    float getPositionDifference(float startPosition, float endPosition)
    {
        float a, b;

        // When the two values have opposite signs this still comes to the distance between them:
        // start -1 and end 2 give 3.
        if (startPosition < 0 && endPosition > 0)
        {
            a = startPosition;
            b = endPosition * -1;
            return System.Math.Abs(a + b);
        }
        else if (startPosition > 0 && endPosition < 0)
        {
            b = endPosition;
            a = startPosition * -1;
            return System.Math.Abs(a + b);
        }
        else
        {
            a = startPosition;
            b = endPosition;
            return System.Math.Abs(a - b);
        }
    }
}
