/*
 * A popup that subclasses GUIController, remembers the controller instance found at Start and puts
 * it back into Instance when the popup is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TrialPopUp : GUIController
{
    GUIController oldInstance;
    void Start()
    {
        oldInstance = GUIController.getInstance();
        transform.position = new Vector3(0, 0, -20);

    }

    public override void ButtonClick(string name)
    {

        if (name == "btnContinueTrail")
        {
            // Continue closes the popup, and OnDestroy then restores the saved controller.
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(WaitForShopResponse());
        }
    }

    private IEnumerator WaitForShopResponse()
    {
        yield return null;
    }
    void OnDestroy()
    {
        Instance = oldInstance;
    }
}
