/*
 * Store row for a bundle: each count property, when set above zero, writes an "xN" label on the
 * matching icon and appends that icon to a row that stays centred, so icons appear in the order
 * the properties are set. Awake must run first, because it finds the icons, hides them all and
 * caches the bought and price objects inherited from StoreRow. The two purchase methods hand off
 * either to real-money checkout through StoreData.Buy, hiding the store lists meanwhile, or to a
 * meat purchase when the hero has enough meat.
 */
using UnityEngine;
using UnityEngine.UI;
using Torvotor.Payment;

public class PackStoreRow : StoreRow {

    private int _meat;
    private int _VSPower;
    private int _immortality;
    private int _extraLife;
    private int _reborn;
    private int _tough_skin;
    private int _slow_motion;
    private int _double_jump;

    // GameObjects
    private GameObject packObject;

    private GameObject meatObject;
    private GameObject powerObject;
    private GameObject immortalityObject;
    private GameObject lifeObject;
    private GameObject rebornObject;
    private GameObject toughSkinObject;
    private GameObject slowMotionObject;
    private GameObject doubleJumpObject;

    private int itemToShow;
    private float lastItemWidth;
    public float minimumItemWidth = 1.3f;

    /// <summary>
    /// Zero or negative values are stored but leave the icon hidden; a second positive assignment
    /// moves the icon to the next free slot and widens the row again.
    /// </summary>
    public int meat { get { return _meat; } set
        {
            _meat = value;
            if(_meat > 0)
            {
                showAndCalculate(_meat, meatObject);
            }
        }
    }

    public int VSPower { get { return _VSPower; } set
        {
            _VSPower = value;
            if (_VSPower > 0)
            {
                showAndCalculate(_VSPower, powerObject);
            }
        }
    }

    public int immortality { get { return _immortality; } set
        {
             _immortality = value;
            if (_immortality > 0)
            {
                showAndCalculate(_immortality, immortalityObject);
            }
        }
    }

    public int extraLife { get { return _extraLife; } set
        {
            _extraLife = value;
            if (_extraLife > 0)
            {
                showAndCalculate(_extraLife, lifeObject);
            }
        }
    }

    public int reborn { get { return _reborn; } set {
            _reborn = value;
            if (_reborn > 0)
            {
                showAndCalculate(_reborn, rebornObject);
            }
        }
    }

    public int tough_skin { get { return _tough_skin; } set {
            _tough_skin = value;
            if (_tough_skin > 0)
            {
                showAndCalculate(_tough_skin, toughSkinObject);
            }
        }
    }

    public int slow_motion { get { return _slow_motion; } set
        {
            _slow_motion = value;
            if (_slow_motion > 0)
            {
                showAndCalculate(_slow_motion, slowMotionObject);
            }
        }
    }

    public int double_jump { get { return _double_jump; } set
        {
            _double_jump = value;
            if (_double_jump > 0)
            {
                showAndCalculate(_double_jump, doubleJumpObject);
            }
        }
    }

    void Awake()
    {
        base.Awake();
        // packObject has to be found before findPackObject runs, because that helper searches
        // under it.
        packObject = transform.Find("pack").gameObject;
        meatObject = findPackObject("meat");
        powerObject = findPackObject("power");
        immortalityObject = findPackObject("immortality");
        lifeObject = findPackObject("life");
        rebornObject = findPackObject("reborn");
        toughSkinObject = findPackObject("tough_skin");
        slowMotionObject = findPackObject("slow_motion");
        doubleJumpObject = findPackObject("double_jump");

        GameObject Canvas = transform.Find("Canvas").gameObject;
        boughtItem = Canvas.transform.Find("BOUGHT").gameObject;
        dolarPrice = Canvas.transform.Find("buy_dolars").gameObject;
        meatPrice = Canvas.transform.Find("buy_meats").gameObject;
    }

    GameObject findPackObject(string name)
    {
        GameObject go = packObject.transform.Find(name).gameObject;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Places the icon at the current end of the row, advances the end by 1.3 and shifts the whole
    /// pack left by half the used width minus half a slot. One icon sits at 0 with the pack at x =
    /// 0; two icons sit at 0 and 1.3, the width is 2.6 and the pack moves to -0.65, so they land at
    /// -0.65 and 0.65.
    /// </summary>
    void showAndCalculate(int count, GameObject o)
    {
        // Every icon needs a Canvas/Text child that holds a UI Text.
        Text countText = o.transform.Find("Canvas").Find("Text").GetComponent<Text>();
        countText.text = "x" + count.ToString();
        o.transform.localPosition = new Vector2(lastItemWidth,0f);
        lastItemWidth += 1.3f;
        packObject.transform.localPosition = new Vector2((-lastItemWidth/2f+0.65f), packObject.transform.localPosition.y);
        o.SetActive(true);
    }

    public event System.Action loadingAction;

    /// <summary>
    /// Shows the store's busy indicator and hides the three lists through their Animator "show"
    /// flag before the purchase by payID starts.
    /// </summary>
    public void payment()
    {
        GameObject.FindObjectOfType<StoreController>().indicator.gameObject.SetActive(true);
        GameObject.Find("StoreList").GetComponent<Animator>().SetBool("show", false);
        GameObject.Find("MeatList").GetComponent<Animator>().SetBool("show", false);
        GameObject.Find("SocialList").GetComponent<Animator>().SetBool("show", false);
        StoreData.Buy(payID);
    }

    public void paymentMeat()
    {
        // int.Parse throws FormatException when itemPriceMeat is not a plain integer.
        int price = int.Parse(itemPriceMeat);

        // Equal meat is enough: at a price of 300, 300 meat buys the item and 299 calls
        // tooFewMeat.
        if (GameManagerScript.Instance.heroGameState.currentMeatsCollected < price)
        {
            GameObject.FindObjectOfType<PointsManager>().tooFewMeat();
        }
        else
        {
            StoreData.BuyItemByMeat(price, payID);
        }

    }
}
