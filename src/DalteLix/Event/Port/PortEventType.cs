/*
 * Tags each port event with its kind: packet, data, command, control, error or debug.
 */
namespace DalteLix.Event.Port
{
	public enum PortEventType
	{
		PortPacket = 0,
		PortData,
		PortCommand,
		PortControl,
		PortError,
		PortDebug,
	}
}
