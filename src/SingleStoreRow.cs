/*
 * Drives one purchasable row in the store. After the base Awake finds the title, the prices and
 * the buy buttons, this Awake finds the description, the pack icon and its count text, plus the
 * bought marker and both price objects that the base itemBought setter toggles. The caller then
 * sets itemType, itemCount and itemDescription, which write straight into those components, so
 * they may only be set after Awake has run. A purchase goes one of two ways: payment shows the
 * store's indicator, hides the three list panels and hands payID to StoreData.Buy, while
 * paymentMeat first checks the hero's collected meat against the meat price.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleStoreRow : StoreRow
{
    public Sprite meatSprite;
    public Sprite immortalitySprite;
    public Sprite lifeSprite;
    public Sprite powetSprite;
    public Sprite rebornSprite;
    public Sprite skipLevelSprite;
    public Sprite machineSprite;
    public Sprite additionalLifeSprite;
    public Sprite disableAdsSprite;
    public Sprite doubleJumpSprite;
    public Sprite slowMontionSprite;
    public Sprite toughSkinSprite;

    private string _itemDescription;
    public BUY_ITEM _itemType;
    public int _itemCount;
    Text description;
    Text count;
    GameObject packType;

    public event System.Action loadingAction;

    public string itemDescription
    {
        get { return _itemDescription; }
        set
        {
            _itemDescription = value;
            description.text = _itemDescription;
        }
    }

    /// <summary>
    /// Picks the icon for the item kind and writes it to the pack's SpriteRenderer. The double
    /// jump, slow motion and tough skin icons are drawn at 0.6 scale and every other kind at full
    /// size; a kind not listed falls back to the meat icon.
    /// </summary>
    public BUY_ITEM itemType
    {
        get { return _itemType; }
        set
        {
            _itemType = value;
            Vector2 scale = new Vector2(1.0f, 1.0f);
            Sprite typeSprite;
            switch (_itemType)
            {
                case BUY_ITEM.MEAT:
                    typeSprite = meatSprite;
                    break;
                case BUY_ITEM.IMMORTALITY:
                    typeSprite = immortalitySprite;
                    break;
                case BUY_ITEM.LIFE:
                    typeSprite = lifeSprite;
                    break;
                case BUY_ITEM.POWER:
                    typeSprite = powetSprite;
                    break;
                case BUY_ITEM.REBORN:
                    typeSprite = rebornSprite;
                    break;
                case BUY_ITEM.LEVEL:
                    typeSprite = skipLevelSprite;
                    break;
                case BUY_ITEM.MACHINE:
                    typeSprite = machineSprite;
                    break;
                case BUY_ITEM.ADDITIONALLIFE:
                    typeSprite = additionalLifeSprite;
                    break;
                case BUY_ITEM.ADVERTISEMENT:
                    typeSprite = disableAdsSprite;
                    break;
                case BUY_ITEM.DOUBLE_JUMP:
                    typeSprite = doubleJumpSprite;
                    scale = new Vector2(0.6f, 0.6f);
                    break;
                case BUY_ITEM.SLOW_MONTION:
                    typeSprite = slowMontionSprite;
                    scale = new Vector2(0.6f, 0.6f);
                    break;
                case BUY_ITEM.TOUGH_SKIN:
                    typeSprite = toughSkinSprite;
                    scale = new Vector2(0.6f, 0.6f);
                    break;
                default:
                    typeSprite = meatSprite;
                    break;
            }

            // The pack's Renderer is cast with as, so the pack_store_meat child has to carry a
            // SpriteRenderer; any other renderer type gives null here.
            SpriteRenderer renderer = packType.GetComponent<Renderer>() as SpriteRenderer;

            renderer.gameObject.transform.localScale = scale;
            renderer.sprite = typeSprite;
        }
    }

    /// <summary>
    /// A count of zero clears the text, and any other count gets an x prefix, so 3 reads "x3".
    /// </summary>
    public int itemCount
    {
        get { return _itemCount; }
        set
        {
            _itemCount = value;
            if (_itemCount == 0)
            {
                count.text = string.Empty;
            }
            else
            {
                count.text = "x" + _itemCount.ToString();
            }
        }
    }

    /// <summary>
    /// This Awake hides StoreRow.Awake rather than overriding it, so base.Awake is called first to
    /// fill the base title and price fields. The three fields assigned at the end are the ones the
    /// base itemBought setter needs.
    /// </summary>
    void Awake()
    {
        base.Awake();

        GameObject canvas = transform.Find("Canvas").gameObject;

        description = canvas.transform.Find("Description").gameObject.GetComponent<Text>();
        description.text = itemDescription;

        packType = transform.Find("pack_store_meat").gameObject;
        count = packType.transform.Find("Canvas").gameObject.transform.Find("count").gameObject.GetComponent<Text>();
        count.text = "x" + _itemCount.ToString();

        boughtItem = canvas.transform.Find("BOUGHT").gameObject;
        dolarPrice = canvas.transform.Find("buy_dolars").gameObject;
        meatPrice = canvas.transform.Find("buy_meats").gameObject;
    }

    /// <summary>
    /// Declared without override, so a call made through a StoreRow reference reaches
    /// StoreRow.payment instead of this method.
    /// </summary>
    public void payment()
    {
        var newIndicator = FindObjectOfType<StoreController>().indicator;
        newIndicator.gameObject.SetActive(true);
        GameObject.Find("StoreList").GetComponent<Animator>().SetBool("show", false);
        GameObject.Find("MeatList").GetComponent<Animator>().SetBool("show", false);
        GameObject.Find("SocialList").GetComponent<Animator>().SetBool("show", false);

        StoreData.Buy(payID);
    }

    /// <summary>
    /// itemPriceMeat must hold an integer string, or int.Parse throws. With a price of 500 and 300
    /// meat collected, the player is told there is too little meat. With 500 or more collected, the
    /// purchase goes to StoreData with the price and payID.
    /// </summary>
    public void paymentMeat()
    {
        int price = int.Parse(itemPriceMeat);

        if (GameManagerScript.Instance.heroGameState.currentMeatsCollected < price)
        {
            FindObjectOfType<PointsManager>().tooFewMeat();
        }
        else
        {
            StoreData.BuyItemByMeat(price, payID);
        }
    }
}
