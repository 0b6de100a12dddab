using UnityEngine;

/// <summary>
/// The wheel of the spin mini-game. Its arrow turns from Init until the player taps; the game is
/// then ended from here: in the zone's inner tenth a super attack, elsewhere in the zone a hit
/// as strong as the arrow is near the zone's middle, outside it a miss. Reading the result stops
/// the arrow, so a timed-out round keeps where it pointed.
/// </summary>
public class Spinner : MonoBehaviour
{
    public Transform arrow;
    public float speed = 360f;
    public float zoneAngle = 0f;
    public float zoneHalfAngle = 30f;

    private bool isSpinning;
    private float angle;
    private GameSpinController game;

    void Update()
    {
        if (isSpinning)
        {
            angle = (angle + speed * Time.deltaTime) % 360f;
            arrow.localEulerAngles = new Vector3(0, 0, -angle);

            if (Finger.state == Finger.State.BEGAN)
            {
                float hit = ZoneHit();
                if (hit >= 0.9f)
                {
                    isSpinning = false;
                    game.SuperAttack();
                }
                else if (hit > 0)
                {
                    VSModel.ATTACK_EFFECTIVNESS_HERO = GetEffectivenes();
                    game.SendMessage("GameWin");
                }
                else
                {
                    isSpinning = false;
                    game.SendMessage("GameOver");
                }
            }
        }
    }

    /// <summary>
    /// 1 in the zone's middle, falling to 0 at its edges and outside it.
    /// </summary>
    private float ZoneHit()
    {
        float off = Mathf.Abs(angle - zoneAngle) % 360f;
        off = Mathf.Min(off, 360f - off);
        return Mathf.Clamp(1 - off / zoneHalfAngle, 0, 1);
    }

    public void Init()
    {
        game = FindObjectOfType<GameSpinController>();
        isSpinning = true;
    }

    public void ResetSpinner()
    {
        isSpinning = false;
        angle = 0;
        arrow.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// The hero's attack effectiveness for where the arrow points: 0.5 outside the zone to 1.5 in
    /// its middle, the scale the other mini-games give it.
    /// </summary>
    public float GetEffectivenes()
    {
        isSpinning = false;
        return 0.5f + ZoneHit();
    }
}
