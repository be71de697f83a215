namespace DalteLix.Event.Port
{
	public enum PortDataType
	{
		DataSend = 0,
		DataReceived,
		DataSendAll,
		DataSendAllRemote,
		DataSendAllLocal,
	}
	public delegate void PortDataEventDlg(object o, PortDataEventArgs ea);

	/// <summary>
	/// The payload of a data packet. A received one takes RID from the packet's source and LID
	/// from its destination, so a reply that echoes them goes back to the same port.
	/// </summary>
	public class PortDataEventArgs : PortEventArgs
	{
		public PortDataType DataType;
		public int UserPacketType;
		public int More;
		public byte[] Data;
		public object Tag;

		public PortDataEventArgs(System.Guid g, byte[] c, uint s, DalteLix.Port.CommonPacket p, object o)
			: base(PortEventType.PortData, g, c, s, p.GetSource(), p.GetDestination(), PortAddressType.AddressPort)
		{
			this.DataType = PortDataType.DataReceived;
			this.UserPacketType = p.GetPacketType();
			this.More = p.GetMore();
			this.Data = p.GetPayLoad();
			this.Tag = o;
		}

		public PortDataEventArgs(System.Guid g, byte[] c, uint s, int r, int l, int type, byte[] d, int more, object o)
			: base(PortEventType.PortData, g, c, s, r, l, PortAddressType.AddressPort)
		{
			this.DataType = PortDataType.DataSend;
			this.UserPacketType = type;
			this.More = more;
			this.Data = d;
			this.Tag = o;
		}
	}
}
