/*
 * Holds a help title, text and message type, with a context menu command that clears Locked.
 */
using UnityEngine;



public class CFX_InspectorHelp : MonoBehaviour
{	
	public bool Locked = false;
	public string Title;
	public string HelpText;
	public int MsgType;
	
	#region Context Menu Commands
	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
	#endregion
}
