namespace DalteLix.Event.Port
{
	public enum PortPacketType
	{
		PacketSend,
		PacketReceived,
	}
	public delegate void PortPacketEventDlg(object o, PortPacketEventArgs ea);
}
