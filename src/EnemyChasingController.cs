using UnityEngine;

/// <summary>
/// The big dino of chase and escape levels. In a chase it runs ahead of the hero, in an escape
/// behind; once the chase is lost it runs the hero down.
/// </summary>
public class EnemyChasingController : MonoBehaviour
{
    public float runSpeed = 10f;
    public float fastSpeed = 14f;
    public float slowSpeed = 6f;
    public float startDistance = 8f;

    private float speed;
    private bool catchingHero;
    private CharacterBehaviourScript hero;

    void Update()
    {
        transform.position += Vector3.right * speed * Time.deltaTime;

        if (catchingHero && transform.position.x >= hero.transform.position.x)
        {
            catchingHero = false;
            speed = 0;
            FindObjectOfType<RunnerGameController>().GameOver(0, true);
        }
    }

    /// <summary>
    /// Places the enemy for a new run, ahead of the hero's start in a chase and behind it in an
    /// escape, running at the hero's speed.
    /// </summary>
    public void ResetState(bool chase)
    {
        gameObject.SetActive(true);
        catchingHero = false;
        speed = runSpeed;
        Vector3 position = DinoRunner.Constants.heroStandardInitialPosition + Vector3.right * (chase ? startDistance : -startDistance);
        transform.position = new Vector3(position.x, position.y, 0);
    }

    public void RunFast()
    {
        speed = fastSpeed;
    }

    public void Slow()
    {
        speed = slowSpeed;
    }

    public void ChaseEnd()
    {
        hero = FindObjectOfType<CharacterBehaviourScript>();
        catchingHero = true;
        speed = fastSpeed;
    }

    /// <summary>
    /// Cut scene 1: the enemy runs off ahead, followed by the camera.
    /// </summary>
    public void CutScene(int number)
    {
        speed = fastSpeed;
    }

    /// <summary>
    /// Slows down so the hero catches up and the fight starts.
    /// </summary>
    public void SlowToWin()
    {
        speed = slowSpeed;
    }
}
