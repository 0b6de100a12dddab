/*
 * Turns a sprite into a button by hit-testing the pointer every frame. While pressed it shows
 * OnSprite and shrinks to 90% scale. A click fires when a touch begins over it, or when the mouse
 * is released over it. A click raises OnClickEvent with the object's name and, unless
 * GuiClickActive is false, passes the name to the GUI controller's ButtonClick.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
    /// <summary>
    /// Handlers get the object name, since OnClick always passes it.
    /// </summary>
    public delegate void Click(string name = "");
    public event Click OnClickEvent; 
    private float lastTouch;
    public Sprite OnSprite;
    private Sprite offSprite;
    public bool scaleDown = true;
    private SpriteRenderer renderer_;
    public GUIController guiController;

    public GUIController GuiController
    {
        get
        {
            // The cached controller is kept, so lookup happens only until one is found. After
            // GUIController.getInstance, the object search depends on the active scene's name.
            if (guiController == null)
            {
                guiController = GUIController.getInstance();

                if (guiController == null)
                {
                    switch (Application.loadedLevelName)
                    {
                        case "RunnerScene":
                            // RunnerGameController is assigned to a GUIController field, so it
                            // must derive from GUIController.
                            guiController = FindObjectOfType<RunnerGameController>();
                            break;

                        default:
                            guiController = FindObjectOfType<GUIController>();
                            break;
                    }
                }
            }

            return guiController;
        }
        set { guiController = value; }
    }

    private bool guiClickActive = true;
    public bool GuiClickActive
    {
        get { return guiClickActive; }
        set { guiClickActive = value; }
    }

    private Vector2 startPosition;
    private bool onSpriteActive;

    private Vector3 initialScale;

    void Awake()
    {
        renderer_ = GetComponent<SpriteRenderer>();
        // The pressed sprite is swapped only when both a renderer and OnSprite exist. The normal
        // sprite is whatever the renderer shows at Awake.
        if (renderer_ && OnSprite)
        {
            onSpriteActive = true;
            offSprite = renderer_.sprite;
        }
        initialScale = transform.localScale;
    }

    void Update()
    {
        if (Input.touchSupported)
        {
            if (Input.touchCount == 1)
            {
                var t = Input.GetTouch(0);
                Vector2 v = Camera.main.ScreenToWorldPoint(t.position);
                if (t.phase == TouchPhase.Began)
                {
                    // OverlapPoint returns one collider, so where colliders overlap, only the one
                    // it returns reacts.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(v))
                    {
                        OnClick();
                        if (onSpriteActive)
                        {
                            renderer_.sprite = OnSprite;
                        }
                        if (scaleDown)
                        {
                            transform.localScale = initialScale*0.9f;
                        }
                    }
                }
                else
                {
                    // Any phase other than Began restores the normal look, so with touch the
                    // pressed look lasts only the frame the touch starts.
                    if (onSpriteActive)
                    {
                        renderer_.sprite = offSprite;
                    }
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (GetComponent<Collider2D>() == Physics2D.OverlapPoint((v)))
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = OnSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale*0.9f;
                }
            }
            else
            {
                if (onSpriteActive)
                {
                    renderer_.sprite = offSprite;
                }
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
            }
        }
		else if (Input.GetMouseButtonUp(0))
		{
			Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (GetComponent<Collider2D>() == Physics2D.OverlapPoint((v)))
			{
				OnClick();
			}
		}
		else
        {
            if (onSpriteActive)
            {
                renderer_.sprite = offSprite;
            }
            if (scaleDown)
            {
                transform.localScale = initialScale;
            }
        }
    }

    public void SetInitialScale(Vector3 scale)
    {
        // Both the restored scale and the 0.9 pressed scale derive from this value.
        initialScale = scale;
    }

    void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(name);
        }

        if (GuiController != null && guiClickActive)
        {
            GuiController.ButtonClick(gameObject.name);
        }
        else if (guiClickActive)
        {
            Debug.LogWarning("guiController not found");
        }
    }
}
