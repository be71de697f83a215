/*
 * Contract for handling port error and debug events; it declares no events of its own.
 */
using DalteLix.Event.Port;

namespace DalteLix.Interface
{
	public interface IPortError
	{
		void PortErrorHandler(object o, PortErrorEventArgs ea);
		void PortDebugHandler(object o, PortDebugEventArgs ea);
	}
}
