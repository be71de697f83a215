using System;

namespace BlueLink.Event.Socket {

    /// <summary>
    /// Socket Error Type
    /// </summary>
    public enum SocketErrorType { ErrorFroPacketInvalid, ErrorFroListenInvalid, ErrorFroReadFailed, ErrorFroWriteFailed };

    /// <summary>
    /// Event Delegate of Socket Error
    /// </summary>
    public delegate void SocketErrorEventDlg(object o, SocketErrorEventArgs ea);
}
