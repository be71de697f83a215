using System;

namespace BlueLink.Event.Uuid {

    /// <summary>
    /// Error type for Uuid event.
    /// </summary>
    public enum UuidErrorType { ErrorSocketTab, ErrorFroListenFailed };
    /// <summary>
    /// Error type for socket tab
    /// </summary>
    public enum ErrorSocketTab { SocketFroPacketInvalid, SocketFroListenInvalid, SocketFroReadFailed, SocketFroWriteFailed };

    /// <summary>
    /// Event Delegate of "UUIDError"
    /// </summary>
    public delegate void UuidErrorEventDlg(object o, UuidErrorEventArgs ea);
}
