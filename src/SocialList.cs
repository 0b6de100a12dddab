/*
 * Builds the social rewards list. Awake fills one SocialData entry per social page, each worth
 * 300, and pairs its label and button text with a handler and with the hero's saved flag for
 * whether the prize was already taken. Start then turns every entry into a SocialRow loaded from
 * Resources and sizes the scroll collider, so the data must be ready before Start. Each handler
 * opens its page, records the prize under its index and saves the hero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Immutable description of one row. Action is what the row's button runs, and Received decides
/// whether the button or the received marker is shown.
/// </summary>
public class SocialData
{
    public int PrizeCount { get; private set; }
    public string Text { get; private set; }
    public string ButtonText { get; private set; }
    public System.Action Action { get; private set; }
    public bool Received { get; private set; }

    public SocialData(int prizeCount, string text, string buttonText, System.Action action, bool received)
    {
        PrizeCount = prizeCount;
        Text = text;
        ButtonText = buttonText;
        Action = action;
        Received = received;
    }
}

public class SocialList : UIScrollView<SingleStoreRow>
{
    List<SocialData> data = new List<SocialData>();

    public System.Action<bool> ListLoading;

    /// <summary>
    /// Loads the prefab from Resources on every read, which happens once per row in createList.
    /// </summary>
    private SocialRow socialRowPrefab
    {
        get { return Resources.Load<SocialRow>("Shop/SocialRow"); }
    }

    public void createList()
    {
        foreach (var item in data)
        {
            var socialRow = Instantiate(socialRowPrefab);
            socialRow.itemReward = item.PrizeCount.ToString();
            socialRow.itemDescription = item.Text;
            socialRow.itemButton = item.ButtonText;
            socialRow.Received = item.Received;
            // The handler is added rather than assigned, so the row's buttonAction runs this
            // entry's action after SocialRow has marked itself received.
            socialRow.buttonAction += item.Action;
            addItemToList(socialRow.gameObject);
        }

        createScrollCollider();
    }

    /// <summary>
    /// Reads GameManagerScript.Instance during Awake, so that singleton must already exist when
    /// this list wakes. The prize indices 0 to 4 used by the handlers follow the order of these
    /// entries.
    /// </summary>
    void Awake()
    {
        data.Add(new SocialData(300, "Like Dino the Beast on Facebook", "Like", likeDino, GameManagerScript.Instance.heroGameState.likeDinoFBPage));
        data.Add(new SocialData(300, "Like TORVOTOR on Facebook", "Like", likeTorvotor, GameManagerScript.Instance.heroGameState.likeTorvotorFBPage));
        data.Add(new SocialData(300, "Visit TORVOTOR webpage", "Visit", visitTorvotor, GameManagerScript.Instance.heroGameState.visitTorvotorPage));
        data.Add(new SocialData(300, "Follow TORVOTOR on Twitter", "Follow", followTorvotor, GameManagerScript.Instance.heroGameState.followTorvotorTwitterPage));
        data.Add(new SocialData(300, "Subscribe TORVOTOR on YouTube", "Subscribe", subscribeTorvotor, GameManagerScript.Instance.heroGameState.subscribeTorvotorYT));
    }

    void Start()
    {
        createList();
    }

    void inviteFriend()
    {

    }

    void likeDino()
    {
        Application.OpenURL("fb://page/1390145534628461");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(0);
        GameManagerScript.Instance.SaveHero();
    }

    void visitIndiegogo()
    {
        Application.OpenURL("https://www.indiegogo.com/projects/dino-the-beast-new-features-megapack/x/11514951#/story");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(5);
        GameManagerScript.Instance.SaveHero();
    }

    void likeTorvotor()
    {
        Application.OpenURL("fb://page/000000000000000");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(1);
        GameManagerScript.Instance.SaveHero();
    }

    void visitTorvotor()
    {
        Application.OpenURL("http://www.studio.example");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(2);
        GameManagerScript.Instance.SaveHero();
    }

    void followTorvotor()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(3);
        GameManagerScript.Instance.SaveHero();
    }

    void subscribeTorvotor()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/feed");
        GameManagerScript.Instance.heroGameState.ReciveSocialPrize(4);
        GameManagerScript.Instance.SaveHero();
    }

}
