/*
 * Shows or hides a table by setting the Animator's show flag and enabling or disabling this
 * component and any MonoBehaviour on its first child together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableAnimator : MonoBehaviour
{
	private Animator animator;
	public bool _active;
	public virtual bool active
	{
		get
		{
			return this._active;
		}
		set
		{
			base.gameObject.GetComponent<Animator>().SetBool("show", value);
			this._active = value;
			base.enabled = value;
			if (base.transform.GetChild(0).GetComponent<MonoBehaviour>())
			{
				base.transform.GetChild(0).GetComponent<MonoBehaviour>().enabled = value;
			}
		}
	}
}
