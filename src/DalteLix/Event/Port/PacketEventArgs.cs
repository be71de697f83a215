namespace DalteLix.Event.Port
{
	public enum PortPacketType
	{
		PacketSend,
		PacketReceived,
	}
	public delegate void PortPacketEventDlg(object o, PortPacketEventArgs ea);

	/// <summary>
	/// A whole packet, received from the socket or to be sent to it.
	/// </summary>
	public class PortPacketEventArgs : PortEventArgs
	{
		public PortPacketType PacketType;
		public DalteLix.Port.CommonPacket Packet;

		public PortPacketEventArgs(System.Guid g, byte[] c, uint s, PortPacketType t, DalteLix.Port.CommonPacket p)
			: base(PortEventType.PortPacket, g, c, s, 0, 0, PortAddressType.AddressSID)
		{
			this.PacketType = t;
			this.Packet = p;
		}
	}
}
