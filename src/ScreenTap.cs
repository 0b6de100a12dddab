/*
 * Turns screen input into the two slot-machine steps: the first tap stops the lottery and makes
 * the pterodactyl attack, and once endLottery has armed it, a later tap returns to the previous
 * scene. Each step fires only once, guarded by its own flag.
 */
#region
using UnityEngine;

#endregion
public class ScreenTap : MonoBehaviour
{
	GUIController GUIController;														// Контроллер GUI действий.
	SlotMachinePterodactylController pteroController;									// Контроллер птерозавра.
	lotteryController lotController;													// Контроллер яиц.
	bool isTouch;                                                                       //коснулся ли экрана игрок
	bool end;

	// Use this for initialization
	void Start ()
	{
		GUIController = GUIController.getInstance ();
		pteroController = GetComponentInChildren<SlotMachinePterodactylController>();
		lotController = GetComponentInChildren<lotteryController>();
	}

	// Update is called once per frame
	void Update ()
	{
        if(!isTouch)
        {
            if (Input.touchSupported)
            {
                // Exactly one touch counts; with a mouse a held left button is enough, so a press
                // still held when endLottery runs also triggers the exit.
                if (Input.touchCount == 1)
                {
                    isTouch = true;
                    GetComponent<SlotMachineController>().stopLottery();
                    pteroController.stopAndAttack();
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    isTouch = true;
                    GetComponent<SlotMachineController>().stopLottery();
                    pteroController.stopAndAttack();
                }
            }
        }

        // SlotMachineController sets this through endLottery 1.5 s after the award appears; it is
        // cleared before leaving so the scene change is requested once.
        if(end)
        {
            if (Input.touchSupported)
            {
                if (Input.touchCount == 1)
                {
                    end = false;
                    GetComponent<SlotMachineController>().backToPrevScene();
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    end = false;
                    GetComponent<SlotMachineController>().backToPrevScene();
                }
            }
        }
    }

    public void endLottery()
    {
        end = true;
    }
}
