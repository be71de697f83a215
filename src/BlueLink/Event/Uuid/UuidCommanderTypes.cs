/*
 * Command codes for UUID command events, sub-codes for the admin and socket tabs, and the delegate
 * type that handles those events.
 */
namespace BlueLink.Event.Uuid
{
	public enum UuidCommandType
	{
		CommandToListenSocketCreate = 0,
		CommandFroListenSocketCreated,
		CommandFroListenSocketCreateFailed,
		CommandToListenSocketToClose,
		CommandFroListenSocketClosed,
		CommandAdminTab,
		CommandSocketTab
	}
	public enum CommandAdminTab
	{
		AdminToClose = 0,
	}
	public enum CommandSocketTab
	{
		SocketCommFroCreated = 0,
		SocketCommFroClosed,
	}
	public delegate void UuidCommandEventDlg(object o, UuidCommandEventArgs ea);
}
