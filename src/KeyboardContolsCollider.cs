/*
 * On click, clears the dialog's highlighted colliders, shows this sprite, and passes this object
 * and its control slot to the dialog.
 */
using UnityEngine;

public class KeyboardContolsCollider : MonoBehaviour {
	private ControlsSwitchDialog controlsSwitchDialog;
	public int controlArrayPosition;

	void OnEnable () {
		controlsSwitchDialog = FindObjectOfType<ControlsSwitchDialog> ();
	}



	void OnMouseDown() {
		controlsSwitchDialog.ClearColliders ();
		GetComponent<SpriteRenderer> ().enabled = true;
		controlsSwitchDialog.ActiveColliders (gameObject, controlArrayPosition);
	}
}
