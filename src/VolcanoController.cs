/*
 * Triggers the volcano's animator and, on AnimatorShake, vibrates the device and asks the main
 * camera to shake.
 */
using UnityEngine;

public class VolcanoController : MonoBehaviour {

	 Animator anim;
    GameManagerScript gameManager;
	void Start () {
        // Cached in Start, so Blow and AnimatorShake must not run before it.
        gameManager = GameManagerScript.Instance;
        anim = GetComponent<Animator>();
	}

    public void Blow()
    {
        anim.SetTrigger("Bloow");
    }


    public void AnimatorShake()
    {
        gameManager.Vibrate();
        Camera.main.SendMessage("Shake", new float[] { .2f, 0.4f, .1f });
    }
}
