/*
 * Shows a scrolling list of the social rewards that have not been claimed yet. Awake adds one
 * SocialRow per unclaimed prize, keeps each in a fixed slot of list and sizes the scroll collider.
 * Pressing a row's button opens the page, records the prize and removes that row, which starts the
 * base class's delayed rebuild. While the component is enabled, the base loadAction points at
 * load, which flips the flag it receives before passing it to listLoading.
 */
using UnityEngine;

public class SocialScrollView : UIScrollView<SocialRow>
{
    /// <summary>
    /// Prize indices passed to ReciveSocialPrize; the values 0 to 4 follow declaration order.
    /// </summary>
    enum socialPrizes
    {
        LIKE_DINO,
        LIKE_TORVOTOR,
        VISIT_TORVOTOR,
        FOLLOW_TORVOTOR,
        SUBSCRIBE_TORVOTOR,
    }

    public SocialRow prefab;
    /// <summary>
    /// Each slot is one above its prize index because slot 0 holds the invite row. The Dino like
    /// row sits under LIKE_TORVOTOR (1), and the subscribe row sits at 5. A slot stays null when
    /// its prize was already claimed.
    /// </summary>
    SocialRow[] list = new SocialRow[6];

    public event System.Action<bool> listLoading;

    /// <summary>
    /// The base class calls this with true when a removal starts and with false once the list is
    /// rebuilt, so listLoading receives false first and then true.
    /// </summary>
    public void load(bool state)
    {
        listLoading(!state);
    }

    void Awake()
    {
        if (!GameManagerScript.Instance.heroGameState.friendInvitePrizeRecived)
        {
            // The invite row is the only row given a reward text, 500.
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Invite 10 friends";
            s.itemButton = "Invite";
            s.buttonAction += inviteFriend;
            s.itemReward = "500";
            list[(int)socialPrizes.LIKE_DINO] = s;
        }

        if (!GameManagerScript.Instance.heroGameState.likeDinoFBPage)
        {
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Like Dino the Beast on Facebook";
            s.itemButton = "Like";
            s.buttonAction += likeDino;
            list[(int)socialPrizes.LIKE_TORVOTOR] = s;
        }

        if (!GameManagerScript.Instance.heroGameState.likeTorvotorFBPage)
        {
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Like TORVOTOR on Facebook";
            s.itemButton = "Like";
            s.buttonAction += likeTorvotor;
            list[(int)socialPrizes.VISIT_TORVOTOR] = s;
        }

        if (!GameManagerScript.Instance.heroGameState.visitTorvotorPage)
        {
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Visit TORVOTOR webpage";
            s.itemButton = "Visit";
            s.buttonAction += visitTorvotor;
            list[(int)socialPrizes.FOLLOW_TORVOTOR] = s;
        }

        if (!GameManagerScript.Instance.heroGameState.followTorvotorTwitterPage)
        {
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Follow TORVOTOR on Twitter";
            s.itemButton = "Follow";
            s.buttonAction += followTorvotor;
            list[(int)socialPrizes.SUBSCRIBE_TORVOTOR] = s;
        }

        if (!GameManagerScript.Instance.heroGameState.subscribeTorvotorYT)
        {
            SocialRow s = Instantiate(prefab);
            addItemToList(s.gameObject);
            s.itemDescription = "Subscribe TORVOTOR on Youtube";
            s.itemButton = "Subscribe";
            s.buttonAction += subscribeTorvotor;
            list[5] = s;
        }

        createScrollCollider();

    }

    /// <summary>
    /// Assigned rather than added, so it replaces whatever loadAction held before.
    /// </summary>
    public void OnEnable()
    {
        loadAction = load;
    }

    /// <summary>
    /// While loadAction is null, the base removeItemFromList destroys a row without rebuilding the
    /// list or raising listLoading.
    /// </summary>
    public void OnDisable()
    {
        loadAction -= load;
        loadAction = null;
    }

    void inviteFriend()
    {

    }

    /// <summary>
    /// Each handler removes its own row by slot: prize index LIKE_DINO (0) pairs with slot
    /// LIKE_TORVOTOR (1).
    /// </summary>
    void likeDino()
    {
        Application.OpenURL("fb://page/1390145534628461");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize((int)socialPrizes.LIKE_DINO);
        removeItemFromList(list[(int)socialPrizes.LIKE_TORVOTOR].gameObject);
    }

    void likeTorvotor()
    {
        Application.OpenURL("fb://page/000000000000000");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize((int)socialPrizes.LIKE_TORVOTOR);
        removeItemFromList(list[(int)socialPrizes.VISIT_TORVOTOR].gameObject);
    }

    void visitTorvotor()
    {
        Application.OpenURL("http://www.studio.example");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize((int)socialPrizes.VISIT_TORVOTOR);
        removeItemFromList(list[(int)socialPrizes.FOLLOW_TORVOTOR].gameObject);
    }

    void followTorvotor()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize((int)socialPrizes.FOLLOW_TORVOTOR);
        removeItemFromList(list[(int)socialPrizes.SUBSCRIBE_TORVOTOR].gameObject);
    }

    void subscribeTorvotor()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/feed");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize((int)socialPrizes.SUBSCRIBE_TORVOTOR);
        removeItemFromList(list[5].gameObject);
    }


}
