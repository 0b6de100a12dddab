using UnityEngine;

/// <summary>
/// A point of the quick-tap mini-game. From the moment it shows, its circle closes in at the
/// game's loading speed (progress 0 to 1 per 1/speed seconds). A tap ("Clicked") takes the point
/// away and reports how far the circle had run; a circle that closes first ends the round as a
/// miss and takes every point away.
/// </summary>
public class ProgressCircleAnimator : MonoBehaviour
{
    public Transform circle;

    private GameQuickTap game;
    private float progress;

    void OnEnable()
    {
        game = FindObjectOfType<GameQuickTap>();
        progress = 0;
    }

    void Update()
    {
        progress += game.GetLoadingSpeed() * Time.deltaTime;
        circle.localScale = Vector3.one * (1 - Mathf.Min(progress, 1));
        if (progress >= 1)
        {
            foreach (GameObject point in game.pointsArray)
            {
                point.SetActive(false);
            }
            game.EndTime();
        }
    }

    void Clicked()
    {
        gameObject.SetActive(false);
        game.ClosePoint(progress);
    }
}
