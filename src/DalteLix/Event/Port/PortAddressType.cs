/*
 * Lists the ways a port event can be addressed, from all ports to one port.
 */
namespace DalteLix.Event.Port
{
	public enum PortAddressType
	{
		AddressAll = 0,
		AddressUUID,
		AddressCID,
		AddressSID,
		AddressPort
	}
}
