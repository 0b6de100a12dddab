/*
 * Drives the main-menu dinosaur's animator: it roars two seconds after start and then every
 * fifteen seconds, and plays an attack when a new touch or left click lands on one of its 2D
 * colliders. startRoar and endRoar bracket a roar with sound, vibration and a delayed camera
 * shake, and attacks are ignored in between. hide, show, disable and enable let other code hide
 * the dinosaur and stop its roars and attacks.
 */
using UnityEngine;

public class MainMenuDinoController : MonoBehaviour
{

    GameManagerScript gameManager;
    private Animator anim;
    bool isRoaring = false;
    bool isHide = false;
    bool isDisable = false;

    void Start()
    {
        anim = GetComponent<Animator>();
        gameManager = GameManagerScript.Instance;
        // Invoked by method name; roar schedules itself again to keep the loop going.
        Invoke("roar", 2);
    }

    void Update()
    {
        if (Input.touchSupported)
        {
            if (Input.touchCount > 0)
            {
                // Each touch that begins this frame is tested, so several new touches can each
                // trigger an attack.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {
                        checkTouch(touch.position);
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                checkTouch(Input.mousePosition);
            }
        }
    }
    private void checkTouch(Vector3 pos)
    {
        Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
        Vector2 touchPos = new Vector2(wp.x, wp.y);

        Collider2D[] colls = GetComponentsInChildren<Collider2D>();

        foreach (Collider2D c in colls)
        {
            // OverlapPoint yields a single collider at the point, so a tap counts only when that
            // collider is one of this object's own.
            if (c == Physics2D.OverlapPoint(touchPos))
            {
                attack();
                break;
            }
        }
    }

    void attack()
    {
        if (!isRoaring && !isDisable)
        {
            anim.SetTrigger("Attack");
        }
    }

    void roar()
    {
        if (!isDisable)
        {
            anim.SetTrigger("Roar");
            // Once disabled the chain stops, and enable alone does not restart it.
            Invoke("roar", 15);
        }
    }

    public void startRoar()
    {
        this.gameManager.PlaySound(DinoRunner.SoundNames.DinoRoar);

        this.gameManager.Vibrate();

        Invoke("shakeScreen", 0.5f);
        isRoaring = true;
    }

    public void endRoar()
    {
        isRoaring = false;
    }

    void shakeScreen()
    {
        // The camera is found by the object name "Main Camera" and sent a Shake message with three
        // values; ShortShakeScreen differs only in the first value.
        GameObject.Find("Main Camera").SendMessage("Shake", new float[] { 0.2f, 0.1f, 0.1f });

    }
    public void ShortShakeScreen()
    {
        this.gameManager.PlaySoundEffect(DinoRunner.SoundNames.JawSnap);

        GameObject.Find("Main Camera").SendMessage("Shake", new float[] { 0.03f, 0.1f, 0.1f });

    }

    public void hide()
    {
        if (!isHide)
        {
            anim.SetBool("Hide", true);
            isHide = true;
        }
    }

    public void show()
    {
        // Showing also re-enables attacks through enable.
        anim.SetBool("Hide", false);
        anim.SetBool("Show", true);
        isHide = false;
        enable();
    }

    public void none()
    {
        anim.SetTrigger("None");
    }

    public void disable()
    {
        isDisable = true;
    }

    public void enable()
    {
        isDisable = false;
    }
}
