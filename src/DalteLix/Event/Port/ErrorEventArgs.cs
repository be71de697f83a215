/*
 * Error event arguments for ports: a transport or packet error kind, each kind with its own null
 * and invalid codes, plus a numeric code and a tag. They are built on the common port event fields
 * with the type fixed to PortError.
 */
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

	public class PortErrorEventArgs : PortEventArgs
	{
		public PortErrorType ErrorType;
		public int ErrorCode;
		public object Tag;

		public PortErrorEventArgs(System.Guid g, byte[] c, uint s, int r, int l, PortAddressType at, PortErrorType t, int code, object o)
			: base(PortEventType.PortError, g, c, s, r, l, at)
		{
			this.ErrorType = t;
			this.ErrorCode = code;
			this.Tag = o;
		}
	}
}
