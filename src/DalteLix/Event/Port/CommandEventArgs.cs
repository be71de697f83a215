/*
 * Port command event arguments carrying a command code and a tag, plus the delegate type that
 * handles them.
 */
namespace DalteLix.Event.Port
{
	public enum PortCommandType
	{
		CommandSocketClose = 0,
	}
	public delegate void PortCommandEventDlg(object o, PortCommandEventArgs ea);

	public class PortCommandEventArgs : PortEventArgs
	{
		public PortCommandType CommandType;
		public object Tag;

		/// <summary>
		/// Passes the address fields to PortEventArgs with the event type fixed to PortCommand.
		/// </summary>
		public PortCommandEventArgs(System.Guid g, byte[] c, uint s, int r, int l, PortAddressType at, PortCommandType ct, object o)
			: base(PortEventType.PortCommand, g, c, s, r, l, at)
		{
			this.CommandType = ct;
			this.Tag = o;
		}
	}
}
