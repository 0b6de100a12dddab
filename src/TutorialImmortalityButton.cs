/*
 * Runs an immortality button that shows a fixed count of "5" and switches between an enabled and a
 * dimmed look through RefreshView. A click starts a 2 s aura on the tutorial character and asks
 * the tutorial manager to start its restart coroutine. Input is read only while clickable is set:
 * a touch clicks as it begins, and the mouse clicks on release over the collider.
 */
using UnityEngine;
using System.Collections;

public class TutorialImmortalityButton : MonoBehaviour
{

    public bool clickable;
    private TypogenicText counterText;
    private SpriteRenderer spriteRenderer;
    private Vector3 initialScale;
    private GameObject AuraFX;
    /// <summary>
    /// Index 0 is the dim yellow text colour for the disabled state and index 1 is the full yellow
    /// text colour for the enabled state. Index 2 is the dim white tint the sprite gets when
    /// disabled.
    /// </summary>
    Color[] colors = { new Color(1f, 1f, 0, 0.4f), new Color(1f, 1f, 0, 1f), new Color(1f, 1f, 1f, 0.4f) };

    // Use this for initialization
    void Awake()
    {
        counterText = GetComponentInChildren<TypogenicText>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        initialScale = transform.localScale;
        AuraFX = transform.Find("AuraFX").gameObject;
        AuraFX.SetActive(false);
    }

    void OnEnable()
    {
        // Every enable resets the button to disabled, so another caller must pass true to
        // RefreshView before it can be clicked.
        RefreshView(false);
    }

    public void RefreshView(bool clickableB)
    {
        counterText.Text = "5";
        if (clickableB)
        {
            spriteRenderer.color = Color.white;
            counterText.setColor(colors[1]);
            clickable = true;
        }
        else
        {
            spriteRenderer.color = colors[2];
            counterText.setColor(colors[0]);
            clickable = false;
        }
    }

    void Update()
    {
        if (clickable)
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(touch.position);
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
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
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
                    {
                        transform.localScale = transform.localScale = initialScale * 0.9f;
                    }
                    else
                    {
                        transform.localScale = initialScale;
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosWorld))
                    {
                        OnClick();
                    }                
                }
                else
                {
                   transform.localScale = initialScale;
                }
            }
        }   
    }

    public void OnClick()
    {
        // Stopping coroutines first lets a repeat use restart the 2 s aura timer instead of
        // overlapping it.
        StopAllCoroutines();
        StartCoroutine(UseIndestructibility());
        FindObjectOfType<TutorialManagerScript>().gameObject.GetComponent<TutorialManagerScript>().startCorountineRestart();
    }

    IEnumerator UseIndestructibility()
    {
        RefreshView(false);
        // Reparents the aura to the character at its local origin so it follows the character. It
        // stays parented after it is hidden, and later uses just set it again.
        AuraFX.transform.parent = FindObjectOfType<TutorialCharacterPlatformController>().transform;
        AuraFX.transform.localPosition = Vector3.zero;
        AuraFX.SetActive(true);
        // Adds the sorting component only once, because the aura object is reused on each use.
        if (AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>() == null)
        {
            AuraFX.transform.gameObject.AddComponent<ParticleSystemSortingLayerScript>();
        }
        AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
        AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
        AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
        clickable = false;
        // The wait runs on scaled time, so slow motion lengthens the aura.
        yield return new WaitForSeconds(2.0f);
        AuraFX.SetActive(false);
        clickable = false;
    }

}
