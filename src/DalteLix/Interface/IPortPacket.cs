/*
 * Contract for raising and handling port packet events.
 */
using DalteLix.Event.Port;

namespace DalteLix.Interface
{
	public interface IPortPacket
	{
		event PortPacketEventDlg PortPacketEvent;
		void PortPacketHandler(object o, PortPacketEventArgs ea);
	}
}
