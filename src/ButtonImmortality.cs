/*
 * Runs an on-screen button for the hero's indestructibility, showing the remaining count and
 * starting the effect on touch, mouse or a configured key. OnClick starts UseIndestructibility,
 * which switches indestructibility on, attaches an aura to the hero, plays a loop and blocks
 * clicks for 15 seconds before undoing those steps. RefreshView keeps the label, colours and
 * clickable flag in step with indestructibilityCount.
 */
using UnityEngine;
using System.Collections;

public class ButtonImmortality : MonoBehaviour {

    /// <summary>
    /// Index 0 is the dimmed counter colour, 1 the active counter colour and 2 the dimmed button
    /// tint.
    /// </summary>
    private Color[] colors = new Color[] {
        new Color(1, 1, 0, 0.4f),
        new Color(1, 1, 0, 1),
        new Color(1, 1, 1, 0.4f)
    };
    private GUIController GUIController;

    public bool clickable;
    private TypogenicText counterText;
    private HeroGameState heroGameState;
    private SpriteRenderer spriteRenderer;
    private Vector3 initialScale;

    private GameObject AuraFX;
    private Settings settings;

    void Awake () {
        this.GUIController = global::GUIController.getInstance();
        counterText = GetComponentInChildren<TypogenicText>();
        heroGameState = GameManagerScript.Instance.heroGameState;
        spriteRenderer = GetComponent<SpriteRenderer>();
        initialScale = transform.localScale;

        AuraFX = transform.Find("AuraFX").gameObject;
        AuraFX.SetActive(false);
    }

    private void OnEnable() {
        RefreshView();
        settings = GameManagerScript.Instance.settings;
    }

    // Updates button counters and sets its state
    private void RefreshView() {
        // Counts above 99 display as 99, e.g. 150 shows "99", which keeps the label to two digits.
        counterText.Text = (heroGameState.indestructibilityCount < 100 ? heroGameState.indestructibilityCount : 99) + "";
        if (heroGameState.indestructibilityCount > 0) {
            spriteRenderer.color = Color.white;
            counterText.setColor(colors[1]);
            clickable = true;
        } else {
            spriteRenderer.color = colors[2];
            counterText.setColor(colors[0]);
            clickable = false;
        }
    }

    void Update () {
        if (clickable) {
            // With touch support only the touch branch runs; without it, holding the mouse over
            // the button shows it pressed, releasing over it clicks, and the Indestructibility key
            // clicks too.
            if (Input.touchSupported) {
                if(Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 pos = (Vector2) Camera.main.ScreenToWorldPoint(touch.position);

                    // Fires on the first frame of a touch, and only if OverlapPoint returns this
                    // button's own collider; later phases restore the normal scale.
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(pos))
                        {
                            OnClick();
                            transform.localScale = initialScale * 0.9f;
                        }
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else
                {
                    transform.localScale = initialScale;
                }
            } else if (Input.GetMouseButton(0)) {
                Vector2 pos = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(pos)) {
                    transform.localScale = initialScale * 0.9f;
                } else {
                    transform.localScale = initialScale;
                }
            } else if (Input.GetMouseButtonUp(0)) {
                Vector2 pos = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(pos)) {
                    OnClick();
                }
            } else if (settings.GetKeyDown(Settings.ControlsNames.Indestructibility)) {
                OnClick();
            } else {
                transform.localScale = initialScale;
            }
        } else {
            transform.localScale = initialScale;
        }
    }

    private void OnClick() {
        if (heroGameState.indestructibilityCount > 0) {
            StopAllCoroutines();
            StartCoroutine(UseIndestructibility());
        }
    }
    
    private IEnumerator UseIndestructibility() {
        heroGameState.SetIndestructibility(true);
        RefreshView();
        // Reparents the aura to the Hero-tagged object and centres it there so it follows the
        // hero.
        AuraFX.transform.parent = GameObject.FindGameObjectWithTag("Hero").transform;
        AuraFX.transform.localPosition = Vector3.zero;
        AuraFX.SetActive(true);

        // The button stays unclickable for the whole 15 seconds, so OnClick cannot restart the
        // effect while it runs.
        clickable = false;

        GameManagerScript.Instance.PlayImmortalityLoop(true);

        yield return new WaitForSeconds(15);

        heroGameState.SetIndestructibility(false);
        TurnOffAura();

        GameManagerScript.Instance.PlayImmortalityLoop(false);
        // Re-enabled only if a charge remains, matching what RefreshView would set.
        if (heroGameState.indestructibilityCount > 0) { clickable = true; }

    }
    public void TurnOffAura() {
        // Unity's null check also skips an aura that was destroyed along with the hero it was
        // reparented to.
        if (AuraFX) { AuraFX.SetActive(false); }
    }
}
