using System;

namespace DalteLix.Event.Port
{
	/// <summary>
	/// The address every port event carries: the service UUID, the peer's device address (CID),
	/// the socket (SID), the remote and local port IDs, and which of them the event is meant for.
	/// </summary>
	public class PortEventArgs : EventArgs
	{
		public PortEventType EventType;
		public Guid UUID;
		public byte[] CID;
		public uint SID;
		public int RID;
		public int LID;
		public PortAddressType AddressType;

		public PortEventArgs(PortEventType et, Guid g, byte[] c, uint s, int r, int l, PortAddressType at)
		{
			this.EventType = et;
			this.UUID = g;
			this.CID = c;
			this.SID = s;
			this.RID = r;
			this.LID = l;
			this.AddressType = at;
		}
	}
}
