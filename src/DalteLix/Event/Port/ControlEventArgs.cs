namespace DalteLix.Event.Port
{
	public enum PortControlType
	{
		ControlStateTab,
		ControlDisconnect,
	}
	public enum ControlStateTab
	{
		StateInvalid = 0,
		StateEstablished,
		StateShutdown,
		StateChanged,
	}
	public delegate void PortControlEventDlg(object o, PortControlEventArgs ea);

	/// <summary>
	/// A change of a port's state; with StateChanged, Tag holds the new state's number.
	/// </summary>
	public class PortControlEventArgs : PortEventArgs
	{
		public PortControlType ControlType;
		public ControlStateTab StateTab;
		public object Tag;

		public PortControlEventArgs(System.Guid g, byte[] c, uint s, int r, int l, PortAddressType at, ControlStateTab st, object o)
			: base(PortEventType.PortControl, g, c, s, r, l, at)
		{
			this.ControlType = PortControlType.ControlStateTab;
			this.StateTab = st;
			this.Tag = o;
		}
	}
}
