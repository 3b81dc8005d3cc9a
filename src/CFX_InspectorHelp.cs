/*
 * Holds a lock flag, title, help text and message type as plain data; the only behaviour is the
 * context menu item that clears the lock.
 */
using UnityEngine;

/// <summary>
/// Utility class for displaying help box in inspector
/// In addition, it implements a lock edit function that prevent editing fields of the gameobject containing it
/// </summary>
public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;
	public string Title;
	public string HelpText;

	public int MsgType;

    // ContextMenu item method
	[UnityEngine.ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
}
