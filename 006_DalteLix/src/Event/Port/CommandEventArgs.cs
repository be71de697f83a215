namespace DalteLix.Event.Port
{
	public enum PortCommandType
	{
		CommandSocketClose = 0,
	}
	public delegate void PortCommandEventDlg(object o, PortCommandEventArgs ea);
}
