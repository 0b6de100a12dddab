using UnityEngine;

/// <summary>
/// Base of the VS mini-games (GameQuickTap, GameSliderTimingController, GameSpinController).
/// GameVSController cancels the one running when the player uses VS power.
/// </summary>
public class Game : MonoBehaviour
{
    public virtual void CancelGame()
    {
    }
}
