using UnityEngine;

/// <summary>
/// The "something went wrong" dialog (store not reachable, purchase not possible). Any of its
/// buttons closes it.
/// </summary>
public class ErrorDialogScript : MonoBehaviour, UIClickReceiver
{
    public static void ShowErrorDialog()
    {
        Instantiate(Resources.Load<ErrorDialogScript>("ErrorDialog"));
    }

    public void OnButtonClickEvent(string name)
    {
        Destroy(gameObject);
    }
}
