using System;

namespace BlueLink.Event.Socket {

    /// <summary>
    /// Socket Control type
    /// </summary>
    public enum SocketControlType { ControlToNewConnect, ControlToSocketClose };

    /// <summary>
    /// Event Delegate of Socket Control.
    /// </summary>
    public delegate void SocketControlEventDlg(object o, SocketControlEventArgs ea);
}
