/*
 * Adds transform feedback to a category button: after redrawing the sprite, a selected button is
 * enlarged and tilted, and every other state goes back to normal size and angle.
 */
using UnityEngine;

public class GUIManagerToCategories : GUIManager
{
    public void RefreshItem()
    {
		refresIcon();
		switch (_state)
		{
			// SELECTED is scaled to 1.2 and turned 11 degrees about the back axis; HOVER and the
			// default case both reset scale to 1 and angle to 0.
			case BUTTON_STATE.SELECTED:
				gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);;
gameObject.transform.rotation = Quaternion.AngleAxis(11f,Vector3.back);
		break;
			case BUTTON_STATE.HOVER:
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject.transform.rotation = Quaternion.AngleAxis(0f,Vector3.back);
				break;					
			default:
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);;
				gameObject.transform.rotation = Quaternion.AngleAxis(0f,Vector3.back);
				break;
        }
    }

}
