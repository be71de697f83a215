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
}
