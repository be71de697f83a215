/*
 * Contract for raising and handling port data events.
 */
using DalteLix.Event.Port;

namespace DalteLix.Interface
{
	public interface IPortData
	{
		event PortDataEventDlg PortDataEvent;
		void PortDataHandler(object o, PortDataEventArgs ea);
	}
}
