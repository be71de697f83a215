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
}
