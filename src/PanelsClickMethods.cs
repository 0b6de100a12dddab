/*
 * An empty component whose Click handler does nothing when it is invoked.
 */
using UnityEngine;

public class PanelsClickMethods : MonoBehaviour
{
	public PanelsClickMethods()
	{
	}
	
	public void Click()
	{
	}
}
