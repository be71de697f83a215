/*
 * Contract for raising and handling UUID command events.
 */
using BlueLink.Event.Uuid;

namespace DalteLix.Interface
{
	interface IUuidCommander
	{
		event UuidCommandEventDlg UuidCommandEvent;
		void UuidCommandHandler(object o, UuidCommandEventArgs st);
	}
}
