using UnityEngine;

/// <summary>
/// Outro scene, on the main camera. The ice-crack animation starts the credits and CreditsController
/// ends them once their text has scrolled past; IceCrackController returns to the main menu when
/// the music ends.
/// </summary>
public class OutroGameController : MonoBehaviour
{
    public GameObject credits;

    public void StartCredits()
    {
        credits.SetActive(true);
    }

    public void EndCredits()
    {
        credits.SetActive(false);
    }
}
