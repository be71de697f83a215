/*
 * Contract with an event for raising UUID commands and handlers for incoming UUID commands, errors
 * and debug output.
 */
using BlueLink.Event.Uuid;

namespace DalteLix.Interface
{
	interface INexusCommander
	{
		event UuidCommandEventDlg NexusCommandEvent;
		void NexusCommandHandler(object o, UuidCommandEventArgs st);
		void NexusErrorHandler(object o, BlueLink.Event.Uuid.UuidErrorEventArgs st);
		void NexusDebugHandler(object o, BlueLink.Event.Uuid.UuidDebugEventArgs st);
	}
}
