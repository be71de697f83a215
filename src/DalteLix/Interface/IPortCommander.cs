/*
 * Contract for raising and handling port command events.
 */
using DalteLix.Event.Port;

namespace DalteLix.Interface
{
	public interface IPortCommander
	{
		event PortCommandEventDlg PortCommandEvent;
		void PortCommandHandler(object o, PortCommandEventArgs ea);
	}
}
