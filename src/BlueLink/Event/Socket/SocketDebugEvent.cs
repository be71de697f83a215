using System;

namespace BlueLink.Event.Socket {

    /// <summary>
    /// Debug type
    /// </summary>
    public enum SocketDebugType { DebugMessage, DebugTest, DebugLog };

    /// <summary>
    /// Event Delegate of Socket Debug
    /// </summary>
    public delegate void SocketDebugEventDlg(object o, SocketDebugEventArgs ea);
}
