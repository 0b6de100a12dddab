/*
 * One social reward row. Awake looks up its description, button text, reward count, button and
 * received marker among its children. The property setters write into those, so they only work
 * after Awake. Pressing the button through buttonTriger marks the row received before it runs the
 * subscribed action.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialRow : MonoBehaviour
{
    string _itemDescription;
    string _itemButton;
    string _itemReward;
    bool received;

    Text description;
    Text buttonText;
    Text reward;
    GameObject receivedItem;
    GameObject button;
    public event System.Action buttonAction;

    public string itemDescription
    {
        get { return _itemDescription; }
        set
        {
            _itemDescription = value;
            description.text = _itemDescription;
        }
    }

    public string itemButton
    {
        get { return _itemButton; }
        set
        {
            _itemButton = value;
            buttonText.text = _itemButton;
        }
    }

    /// <summary>
    /// The value is shown with an x prefix, so "300" reads "x300".
    /// </summary>
    public string itemReward
    {
        get { return _itemReward; }
        set
        {
            _itemReward = value;
            reward.text = "x" + _itemReward;
        }
    }

    /// <summary>
    /// Showing the received marker hides both the button and its text, and hiding the marker shows
    /// them again.
    /// </summary>
    public bool Received
    {
        get
        {
            return received;
        }
        set
        {
            received = value;
            receivedItem.SetActive(received);
            button.SetActive(!received);
            buttonText.gameObject.SetActive(!received);
        }
    }

    void Awake()
    {
        GameObject canvas = transform.Find("Canvas").gameObject;

        description = canvas.transform.Find("Description").gameObject.GetComponent<Text>();
        buttonText = canvas.transform.Find("Text").gameObject.GetComponent<Text>();

        reward = transform.Find("pack_store_meat/Canvas/count").gameObject.GetComponent<Text>();

        button = transform.Find("buy_on").gameObject;
        receivedItem = transform.Find("received").gameObject;
    }

    public void buttonTriger()
    {
        Received = true;
        buttonAction();
    }
}
