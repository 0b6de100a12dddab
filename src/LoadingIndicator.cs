/*
 * Shows or hides a loading indicator in two ways: enabled toggles the renderers of the object and
 * its direct children, and the static active switches the found indicator's game object on or off.
 */
using System;
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
	private bool _enabled;
	private static bool _active;
	public bool enabled
	{
		get
		{
			return this._enabled;
		}
		set
		{
			this._enabled = value;
			foreach (Transform child in base.transform)
			{
				child.gameObject.GetComponent<Renderer>().enabled = this._enabled;
			}
			base.GetComponent<Renderer>().enabled = this._enabled;
		}
	}
	public static bool active
	{
		get
		{
			return LoadingIndicator._active;
		}
		set
		{
			LoadingIndicator._active = value;
            // The flag is stored even when no indicator is found, in which case nothing is shown
            // or hidden.
            LoadingIndicator loadingIndicator = UnityEngine.Object.FindObjectOfType<LoadingIndicator>();
			if ((bool)loadingIndicator)
			{
				loadingIndicator.gameObject.SetActive(LoadingIndicator._active);
			}
		}
	}
}
