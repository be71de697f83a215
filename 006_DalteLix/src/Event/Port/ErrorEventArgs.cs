namespace DalteLix.Event.Port
{
	public enum PortErrorType
	{
		ErrorTransportTab = 0,
		ErrorPacketTab,
	}
	public enum ErrorTransportTab
	{
		TransportNull = 0,
		TransportInvalid = 1,
	}
	public enum ErrorPacketTab
	{
		PacketNull = 0,
		PacketInvalid = 1,
	}
	public delegate void PortErrorEventDlg(object o, PortErrorEventArgs ea);
}
