/*
 * Base for the store rows. Awake finds the title text and both buy buttons with their price texts,
 * and the property setters write straight into them. The bought marker and the two price objects
 * are left for a subclass Awake to assign before itemBought is set. payment sends payID to the IAP
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreRow : MonoBehaviour
{
    protected GameObject boughtItem;
    protected GameObject dolarPrice;
    protected GameObject meatPrice;

    protected bool _itemBought;
    string _itemTitle;
    string _itemPrice;
    string _itemPriceMeat;
    GUIManager buyButton;
    GUIManager buyButtonMeat;
    Text title;
    Text price;
    Text priceMeat;
    public string payID;
    public string itemUrl;
    public virtual event System.Action loadingAction;

    public bool itemBought
    {
        get { return _itemBought; }
        set
        {
            _itemBought = value;
            boughtItem.SetActive(_itemBought);
            dolarPrice.SetActive(!_itemBought);
            meatPrice.SetActive(!_itemBought);
        }
    }

    public string itemTitle
    {
        get { return _itemTitle; }
        set
        {
            _itemTitle = value;
            title.text = _itemTitle;
        }
    }

    public string itemPrice
    {
        get { return _itemPrice; }
        set
        {
            _itemPrice = value;
            // An empty or null price is shown as CONNECT.
            if (_itemPrice == string.Empty || itemPrice == null)
            {
                _itemPrice = "CONNECT";
            }
            price.text = _itemPrice;
        }
    }

    public string itemPriceMeat
    {
        get { return _itemPriceMeat; }
        set
        {
            _itemPriceMeat = value;
            priceMeat.text = _itemPriceMeat;
            // The meat button shows only for a positive price on an item not yet bought, and
            // int.Parse throws on non-integer text. In SingleStoreRow, meatPrice is this same
            // buy_meats object, so itemBought must be set before this; setting it afterwards
            // reactivates the button whatever the price.
            buyButtonMeat.gameObject.SetActive(int.Parse(_itemPriceMeat) > 0 && !itemBought);
        }
    }

    protected void Awake()
    {
        buyButton = transform.Find("Canvas/buy_dolars").gameObject.GetComponent<GUIManager>();
        price = buyButton.gameObject.transform.Find("price").gameObject.GetComponent<Text>();
        buyButtonMeat = transform.Find("Canvas/buy_meats").gameObject.GetComponent<GUIManager>();
        priceMeat = buyButtonMeat.gameObject.transform.Find("price").gameObject.GetComponent<Text>();

        GameObject canvas = transform.Find("Canvas").gameObject;
        title = canvas.transform.Find("Title").gameObject.GetComponent<Text>();
        title.text = itemTitle;
        price.text = itemPrice;
    }

    public virtual void payment()
    {
        IAP.Instance.Buy(payID);
    }
}
