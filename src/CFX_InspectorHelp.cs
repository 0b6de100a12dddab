/*
 * Holds a title and help text for the Inspector; a context-menu command clears Locked.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour {
	
	public bool Locked;
	
	public string Title;
	
	[TextArea]
	public string HelpText;

	public int MsgType;

	[ContextMenu ("Unlock editing")]
	void Unlock(){Locked = false;}

}
