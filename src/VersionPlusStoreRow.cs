using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store row whose link opens another version of the game on the store.
/// </summary>
public class VersionPlusStoreRow : StoreRow
{
    GameObject packObject;
    GameObject meatObject;
    GameObject powerObject;
    GameObject immortalityObject;
    GameObject lifeObject;
    GameObject rebornObject;
    GameObject toughSkinObject;
    GameObject slowMotionObject;
    GameObject doubleJumpObject;
    public float minimumItemWidth = 1.3f;

    void Awake()
    {
        base.Awake();

        // The base Awake runs first so price and title lookups are ready.
        packObject = transform.Find("pack").gameObject;
    }
    public void OpenLink()
    {
        Application.OpenURL("market://details?id=pl.torvotor.dinothebeastplus");
    }
}
