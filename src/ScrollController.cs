/*
 * Scrolls whichever shop list is in actualListOn and handles taps on the buy and info buttons in
 * its rows. Update reads the finger each frame, records the top of the first child and the bottom
 * of the last child, and routes touch begin, move and end while the finger is over this object's
 * collider. A drag moves the list and, when released, starts an inertia coroutine. A tap finds the
 * row under the finger and dispatches to that row's list-specific component. When the list is out
 * of range, a bounce coroutine eases it back toward y = 0.
 */
using DinoRunner;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scrolls the shop lists and handles the buttons on their rows
/// </summary>
public class ScrollController : MonoBehaviour
{
    Vector2 slideStartPosition;
    Vector2 slideEndedPosition;
    /// <summary>
    /// Set from outside; Update reads it again each frame, so swapping lists takes effect on the
    /// next frame.
    /// </summary>
    public GameObject actualListOn;
    GameObject buyMeat;
    GameObject buyMoney;
    GameObject infoButton;
    /// <summary>
    /// Remembers the button last highlighted on touch begin, so a drag can restore its normal
    /// sprite.
    /// </summary>
    SpriteRenderer lastPickedButton;
    GUICave guiCave;
    Vector3 startPos;
    float startTime;
    float moveSpeed;
    float startY;
    float lastY;
    float lastX;
    /// <summary>
    /// Set once the finger strays 0.2 units from the start point; it decides whether a release
    /// counts as a fling or a tap.
    /// </summary>
    bool moved;
    bool wasTouched;
    Vector3 firstRowY;
    Vector3 lastRowY;
    int childCounts;
    public Sprite OnBuySprite;
    public Sprite offBuySprite;
    public Sprite OnBuyMeatSprite;
    public Sprite offBuyMeatSprite;
    SpriteRenderer buyMeatRenderer;
    SpriteRenderer buyRenderer;
    Vector3 vectorMin;
    Vector3 vectorMax;
    Vector3 vectorMinShow;
    Vector3 vectorMaxShow;
    Vector3 vectorMinBuy;
    Vector3 vectorMaxBuy;
    Vector3 vectorMinBuyMeat;
    Vector3 vectorMaxBuyMeat;
    Vector3 vectorMaxShowInfo;
    Vector3 vectorMinShowInfo;
    Vector3 vectorMinBuyMoney;
    Vector3 vectorMaxBuyMoney;
    GameObject row;
    GameObject table;
    /// <summary>
    /// Cleared during a drag when the list is past either edge; it turns off the fling on release.
    /// </summary>
    bool canMove = true;

    void Awake()
    {
        guiCave = GameObject.Find("GUICave").gameObject.GetComponent<GUICave>();
    }

    void Update()
    {
        table = actualListOn;
        if (table == null)
            return;

        childCounts = table.transform.childCount;
        if (childCounts <= 0)
            return;

        // Limites da primeira e da ultima linha
        firstRowY = table.transform.GetChild(0).GetComponent<Renderer>().bounds.max;
        // These bounds are refreshed every frame, so the coroutines below always test the current
        // edges.
        lastRowY = table.transform.GetChild(childCounts - 1).GetComponent<Renderer>().bounds.min;

        slideEndedPosition = Finger.realPosition;
        lastY = Finger.realPosition.y;
        lastX = Finger.realPosition.x;

        // Touch states are only handled over this collider; a release elsewhere after a touch that
        // began here just bounces the list back.
        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(lastX, lastY)))
        {
            if (Finger.state == Finger.State.BEGAN)
                onTouchBegan();

            if (Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY)
                onTouchMoved();

            if (Finger.state == Finger.State.ENDED && wasTouched)
            {
                onTouchEnded();
                // Cleared after handling, so one release is processed only once.
                wasTouched = false;
            }
        }
        else if (Finger.state == Finger.State.ENDED && actualListOn != null && wasTouched)
        {
            StartCoroutine(bounce());
            wasTouched = false;
        }
    }

    void onTouchBegan()
    {
        wasTouched = true;
        slideStartPosition = Finger.realPosition;
        // A new touch cancels any fling or bounce still running.
        StopAllCoroutines();
        startY = Finger.realPosition.y;
        moved = false;
        canMove = true;
        startPos = Finger.realPosition;
        startTime = Time.time;

        // Starts at child 1. The row whose vertical bounds contain the touch has its buttons
        // cached in fields that pressRowButton reads later; if no row matches, the fields keep the
        // buttons of an earlier row.
        for (int i = 1; i < actualListOn.transform.childCount; i++)
        {
            Transform child = actualListOn.transform.GetChild(i);
            vectorMin = child.GetComponent<Renderer>().bounds.min;
            vectorMax = child.GetComponent<Renderer>().bounds.max;

            if (startPos.y >= vectorMin.y && startPos.y <= vectorMax.y)
            {
                row = child.gameObject;
                buyMeat = row.transform.Find("buyMeat").gameObject;
                buyMoney = row.transform.Find("buyMoney").gameObject;
                infoButton = row.transform.Find("showInfo").gameObject;

                vectorMinShow = buyMeat.GetComponent<Renderer>().bounds.min;
                vectorMaxShow = buyMeat.GetComponent<Renderer>().bounds.max;
                vectorMinBuy = buyMoney.GetComponent<Renderer>().bounds.min;
                vectorMaxBuy = buyMoney.GetComponent<Renderer>().bounds.max;

                // Destaca o botao pressionado
                if (isInside(startPos, vectorMinShow, vectorMaxShow))
                {
                    buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer>();
                    buyMeatRenderer.sprite = OnBuyMeatSprite;
                    // The pressed look is the On sprite at 0.9 scale; turnOffButton or
                    // pressRowButton restores it.
                    buyMeat.transform.localScale = new Vector3(0.9f, 0.9f);
                    lastPickedButton = buyMeatRenderer;
                }
                else if (isInside(startPos, vectorMinBuy, vectorMaxBuy))
                {
                    buyRenderer = buyMoney.GetComponent<SpriteRenderer>();
                    buyRenderer.sprite = OnBuySprite;
                    buyMoney.transform.localScale = new Vector3(0.9f, 0.9f);
                    lastPickedButton = buyRenderer;
                }
            }
        }
    }

    void onTouchMoved()
    {
        slideEndedPosition = Finger.realPosition;
        lastY = Finger.realPosition.y;
        lastX = Finger.realPosition.x;

        float deltaY = startPos.y - lastY;
        float deltaX = startPos.x - lastX;
        // A movement of 0.2 world units or more on either axis, for example from x 1.0 to 1.25,
        // turns the touch into a drag and drops the button highlight.
        if (Mathf.Abs(deltaY) >= 0.2f || Mathf.Abs(deltaX) >= 0.2f)
        {
            moved = true;
            turnOffButton();
        }

        // The first row's top falling below 0, or the last row's bottom rising above 0, means the
        // list is past an edge.
        if (firstRowY.y < 0f || lastRowY.y > 0f)
            canMove = false;

        // The list follows the finger only while both edges stay within 8 units of 0. Resetting
        // slideStartPosition makes each frame apply only its own step: a finger moving from y 1.0
        // to 1.3 raises the list by 0.3.
        if (firstRowY.y > -8f && lastRowY.y < 8f)
        {
            table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
            slideStartPosition = Finger.realPosition;
        }
    }

    void onTouchEnded()
    {
        StopAllCoroutines();
        Vector3 endPos = Finger.realPosition;
        float elapsed = Mathf.Abs(startTime - Time.time);
        // Speed comes from the whole touch, from start to release. Starting at y 2 and ending at y
        // 5 after 0.5 s gives -6, which MoveList turns into upward motion.
        moveSpeed = (startPos.y - endPos.y) / elapsed;

        if (moved)
        {
            StartCoroutine(MoveList(canMove));
            return;
        }

        for (int i = 1; i < actualListOn.transform.childCount; i++)
        {
            Transform child = actualListOn.transform.GetChild(i);
            vectorMin = child.GetComponent<Renderer>().bounds.min;
            vectorMax = child.GetComponent<Renderer>().bounds.max;

            if (endPos.y >= vectorMin.y && endPos.y <= vectorMax.y)
            {
                row = child.gameObject;
                // A tap with no row under the release point does nothing.
                pressRowButton(i, endPos);
                break;
            }
        }
    }

    /// <summary>
    /// Uses the buttons cached at touch begin, not ones looked up from index. Index is passed only
    /// to showInfo.
    /// </summary>
    void pressRowButton(int index, Vector3 pos)
    {
        // A area do botao de info e ampliada para facilitar o toque
        vectorMinShowInfo = infoButton.GetComponent<Renderer>().bounds.min;
        vectorMaxShowInfo = infoButton.GetComponent<Renderer>().bounds.max;
        // Widens the info hit area by 0.7 on every side; info bounds from x 1 to 2 become 0.3 to
        // 2.7.
        vectorMinShowInfo.y -= 0.7f;
        vectorMinShowInfo.x -= 0.7f;
        vectorMaxShowInfo.y += 0.7f;
        vectorMaxShowInfo.x += 0.7f;

        vectorMinBuyMeat = buyMeat.GetComponent<Renderer>().bounds.min;
        vectorMaxBuyMeat = buyMeat.GetComponent<Renderer>().bounds.max;
        vectorMinBuyMoney = buyMoney.GetComponent<Renderer>().bounds.min;
        vectorMaxBuyMoney = buyMoney.GetComponent<Renderer>().bounds.max;

        bool showInfo = false;
        bool buyForMeats = false;
        bool buyForMoney = false;

        // Buy-for-meat is tested first, then buy-for-money, then info, so a tap where the widened
        // info area overlaps a buy button counts as a buy.
        if (isInside(pos, vectorMinBuyMeat, vectorMaxBuyMeat))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            buyForMeats = true;
            buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer>();
            buyMeatRenderer.sprite = offBuyMeatSprite;
            buyMeat.transform.localScale = Vector3.one;
        }
        else if (isInside(pos, vectorMinBuyMoney, vectorMaxBuyMoney))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            buyForMoney = true;
            buyRenderer = buyMoney.GetComponent<SpriteRenderer>();
            buyRenderer.sprite = offBuySprite;
            buyMoney.transform.localScale = Vector3.one;
        }
        else if (isInside(pos, vectorMinShowInfo, vectorMaxShowInfo))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            showInfo = true;
            guiCave.infoDialogOn = true;
        }

        // The list container's name selects the row component type; any other name does nothing.
        switch (actualListOn.name)
        {
            case "ListContainerAbilities":
                RowScrollViewAbilities abilities = row.GetComponent<RowScrollViewAbilities>();
                if (showInfo)
                    abilities.showInfo(index);
                else if (buyForMeats)
                    abilities.startBuyingForMeats();
                else if (buyForMoney)
                    abilities.startBuyingForMoney();
                break;
            case "ListContainerPowerups":
                RowScrollViewPowerups powerups = row.GetComponent<RowScrollViewPowerups>();
                if (showInfo)
                    powerups.showInfo(index);
                else if (buyForMeats)
                    powerups.startBuyingForMeats();
                else if (buyForMoney)
                    powerups.startBuyingForMoney();
                break;
            case "ListContainerItems":
                RowScrollViewItems items = row.GetComponent<RowScrollViewItems>();
                if (showInfo)
                    items.showInfo(index);
                else if (buyForMeats)
                    items.startBuyingForMeats();
                else if (buyForMoney)
                    items.startBuyingForMoney();
                break;
        }
    }

    bool isInside(Vector3 pos, Vector3 min, Vector3 max)
    {
        // Edges count as inside, and z is ignored.
        return pos.y >= min.y && pos.y <= max.y && pos.x >= min.x && pos.x <= max.x;
    }

    void turnOffButton()
    {
        if (lastPickedButton == null)
            return;

        // Picks the off sprite from the renderer's object name; any name other than buyMeat gets
        // the money sprite.
        if (lastPickedButton.name.Equals("buyMeat"))
            lastPickedButton.sprite = offBuyMeatSprite;
        else
            lastPickedButton.sprite = offBuySprite;

        lastPickedButton.transform.localScale = Vector3.one;
    }

    IEnumerator MoveList(bool move)
    {
        // With speed -6 and decay of 0.99 per frame, it takes about 178 frames to fall below 1.
        // Each frame moves the list by 1% of the speed, against the sign, so it keeps the finger's
        // direction.
        while (Mathf.Abs(moveSpeed) > 1f && move)
        {
            float distance = moveSpeed * 0.01f;
            Vector3 curPosition = new Vector3(0f, 0f, 0f);
            if (distance != 0f)
                curPosition = new Vector3(actualListOn.transform.position.x, actualListOn.transform.position.y - distance, 0f);
            actualListOn.transform.position = curPosition;

            // Desacelera mais rapido fora dos limites
            if (lastRowY.y > 0f || firstRowY.y < 0f)
                moveSpeed *= 0.9f;
            else
                moveSpeed *= 0.99f;

            yield return null;
        }

        // A fling that stops past an edge, or that was not allowed to run at all, ends with a
        // bounce.
        if (firstRowY.y < 0f || lastRowY.y > 0f)
            StartCoroutine(bounce());
    }

    IEnumerator bounce()
    {
        // Waits one frame so Update can refresh the edge bounds before they are tested.
        yield return null;
        float yVelocity = 0f;
        // The velocity restarts at 0 on every call, so each frame moves y part of the way toward
        // 0. It repeats as a new coroutine until both edges are back in range.
        float newPosition = Mathf.SmoothDamp(actualListOn.transform.position.y, 0f, ref yVelocity, 0.08f);
        actualListOn.transform.position = new Vector2(actualListOn.transform.position.x, newPosition);

        if (firstRowY.y < 0f || lastRowY.y > 0f)
            StartCoroutine(bounce());
    }
}
