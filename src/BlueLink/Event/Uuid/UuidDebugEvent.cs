using System;

namespace BlueLink.Event.Uuid {

    /// <summary>
    /// Debug type for Uuid event.
    /// </summary>
    public enum UuidDebugType { DebugSocketTab, DebugMessage, DebugLog, DebugTest };
    /// <summary>
    /// Debug type for Socket Command tab
    /// </summary>
    public enum DebugSocketTab { SocketGeneral, SocketMessage, SocketLog, SocketTest };

    /// <summary>
    /// Event Delegate of "UUIDDebug"
    /// </summary>
    public delegate void UuidDebugEventDlg(object o, UuidDebugEventArgs ea);
}
