using System;

namespace BlueLink.Event.Socket {

    /// <summary>
    /// Data Type for event "SocketData"
    /// </summary>
    public enum SocketDataType { DataReceived, DataSend };

    /// <summary>
    /// Event Delegate of "SocketData"
    /// </summary>
    public delegate void SocketDataEventDlg(object o, SocketDataEventArgs ea);
}
