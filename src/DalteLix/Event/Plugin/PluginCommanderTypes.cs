/*
 * Event and command codes for plugin events, plus the delegate type that receives plugin command
 * events.
 */
namespace DalteLix.Event.Plugin
{
	public enum PluginEventType
	{
		PluginCommand = 0,
	}

	public enum PluginCommandType
	{
		CommandConnected = 0,
		CommandUpdate,
		CommandDisconnected,
	}

	public delegate void PluginCommandEventDlg(object o, PluginCommandEventArgs ea);
}
