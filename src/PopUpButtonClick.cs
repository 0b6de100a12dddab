/*
 * Routes a ButtonClick's clicks to a UIClickReceiver, taken from the assigned pop-up or else the
 * nearest one on this object or its parents. It subscribes on enable, turning off the button's own
 * GUI click, and unsubscribes on disable, so handlers don't pile up across enable cycles.
 */
using UnityEngine;

[RequireComponent(typeof(ButtonClick))]
public class PopUpButtonClick : MonoBehaviour
{
    private ButtonClick buttonClick;

    public GameObject clickReceiverPopUp;
    private UIClickReceiver clickReceiver;

    public void Awake()
    {
        if (!clickReceiverPopUp)
        {
            FindReceiver(transform);
        }
        else
        {
            clickReceiver = clickReceiverPopUp.GetComponent<UIClickReceiver>();
        }
    }

    /// <summary>
    /// Stops at the first match or at the root, leaving clickReceiver null if none is found.
    /// </summary>
    private void FindReceiver(Transform transform)
    {
        clickReceiver = transform.GetComponent<UIClickReceiver>();
        if (clickReceiver == null && transform.parent)
        {
            FindReceiver(transform.parent);
        }
    }

    public void OnEnable()
    {
        buttonClick = GetComponent<ButtonClick>();
        buttonClick.GuiClickActive = false;

        if (clickReceiver != null)
        {
            buttonClick.OnClickEvent += clickReceiver.OnButtonClickEvent;
        }
        else
        {
            Debug.LogWarning("clickReceiverPopUp == null and UIClickReceiver not found in parents");
        }
    }

    public void OnDisable()
    {
        if (clickReceiver != null)
        {
            buttonClick.OnClickEvent -= clickReceiver.OnButtonClickEvent;
        }
    }
}
