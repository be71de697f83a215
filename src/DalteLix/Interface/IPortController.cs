/*
 * Contract for raising and handling port control events.
 */
using DalteLix.Event.Port;

namespace DalteLix.Interface
{
	public interface IPortController
	{
		event PortControlEventDlg PortControlEvent;
		void PortControlHandler(object o, PortControlEventArgs ea);
	}
}
