/*
 * Debug event arguments for ports: a log, message or test kind, a numeric code, text and a tag,
 * layered on the common port event fields with the type fixed to PortDebug.
 */
namespace DalteLix.Event.Port
{
	public enum PortDebugType
	{
		DebugLog = 0,
		DebugMessage,
		DebugTest,
	}
	public delegate void PortDebugEventDlg(object o, PortDebugEventArgs ea);

	public class PortDebugEventArgs : PortEventArgs
	{
		public PortDebugType DebugType;
		public int DebugCode;
		public string Message;
		public object Tag;

		public PortDebugEventArgs(System.Guid g, byte[] c, uint s, int r, int l, PortAddressType at, PortDebugType t, int code, string m, object o)
			: base(PortEventType.PortDebug, g, c, s, r, l, at)
		{
			this.DebugType = t;
			this.DebugCode = code;
			this.Message = m;
			this.Tag = o;
		}
	}
}
