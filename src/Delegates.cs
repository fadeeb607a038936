/*
 * Declares the callback signatures the whiteboard form uses to hand data, text and requests
 * (culture, auto-paste, fit to screen, close) to its host, plus the form's own cancel and
 * title-text callbacks.
 */
using System.Collections;
using DrawControl;

namespace Whiteboard
{
	#region Host events
	public delegate void ClientSendData(ArrayList message);
	public delegate void ClientSendObject(GraphBase graph);
	public delegate void ClientSendMessageString(string message);
	public delegate void ClientSendCurrentCulture();
	public delegate void ClientSendAutoPaste();
	public delegate void ClientSendFitToScreen();
	public delegate void ClientSendClose();
	#endregion

	#region Form delegates
	public delegate void CancelHandler();
	public delegate void delegateSetTitelText(string text);
	#endregion
}
