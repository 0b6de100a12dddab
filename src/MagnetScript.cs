/*
 * Runs the meat-magnet power-up. StartWorking gives the object a trigger circle of radius 10 and a
 * lifetime of 6 + level seconds. For that time it follows the hero and pulls each BoneCollect
 * object entering the circle toward the hero at 12 units per second. Enabling or disabling the
 * object sets the magnet flag in the hero's game state.
 */
using System.Collections;
using UnityEngine;

public class MagnetScript : MonoBehaviour
{
    private float forceRadius = 10f;
    private float forceMultiplier = 12f;
    private CircleCollider2D collider2d;
    private Transform target;
    private float timeLeft;

    public Transform Target
    {
        get {
            if (target == null)
                target = FindObjectOfType<CharacterBehaviourScript>().transform;
            return target;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("BoneCollect"))
        {
            StartCoroutine(Magnet(other.transform));
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("BoneCollect"))
        {
            StopCoroutine(Magnet(other.transform));
        }
    }

    void OnEnable()
    {
        GameManagerScript.Instance.heroGameState.isMagnetActive = true;
    }

    void OnDisable()
    {
        timeLeft = 0;
        GameManagerScript.Instance.heroGameState.isMagnetActive = false;
    }

    IEnumerator Magnet(Transform t)
    {
        do
        {
            yield return null;
            // Moves the bone toward the hero's current position until the bone is deactivated or
            // time runs out.
            t.position = Vector3.MoveTowards(t.position, Target.position, forceMultiplier * Time.deltaTime);

        } while (t.gameObject.activeInHierarchy && timeLeft > 0);
    }

    IEnumerator ZasysaczMiesa()
    {
        while (timeLeft > 0)
        {
            // Counts the lifetime down while snapping to the hero, then deactivates the object.
            timeLeft -= Time.deltaTime;
            yield return null;
            transform.position = Target.transform.position;
        }
        gameObject.SetActive(false);
    }

    public void StartWorking(int level)
    {
        gameObject.SetActive(true);

        if(!collider2d) {
            collider2d = gameObject.AddComponent(typeof(CircleCollider2D)) as CircleCollider2D;
        }
        collider2d.isTrigger = true;
        collider2d.radius = forceRadius;

        // A restart resets the timer rather than adding to it; level 2 gives 8 seconds.
        StopAllCoroutines();
        timeLeft = 6 + level;
        StartCoroutine(ZasysaczMiesa());
    }
}
