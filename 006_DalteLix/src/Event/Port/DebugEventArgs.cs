namespace DalteLix.Event.Port
{
	public enum PortDebugType
	{
		DebugLog = 0,
		DebugMessage,
		DebugTest,
	}
	public delegate void PortDebugEventDlg(object o, PortDebugEventArgs ea);
}
