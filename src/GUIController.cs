using UnityEngine;

/// <summary>
/// Base of the scene controllers. The current one (Instance, assigned by the subclasses) gets the
/// buttons' clicks and the reward ads' results.
/// </summary>
public class GUIController : MonoBehaviour
{
    public static GUIController Instance { get; set; }

    /// <summary>
    /// Instantiated by the subclasses when their scene is opened without a GameManagerScript.
    /// </summary>
    public GameObject GameManagerPrefab;

    /// <summary>
    /// May be null: callers then look for a controller in the scene.
    /// </summary>
    public static GUIController getInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Called with the clicked button's object name.
    /// </summary>
    public virtual void ButtonClick(string name)
    {
    }

    public virtual void RewardAdsSuccess()
    {
    }

    public virtual void RewardAdsSkipped()
    {
    }

    public virtual void RewardAdsFailed()
    {
    }

    /// <summary>
    /// A controller that goes away stops being the current one.
    /// </summary>
    public void OnDisable()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
