using System;

namespace BlueLink.Event.Socket {

    /// <summary>
    /// Command type
    /// </summary>
    public enum SocketCommandType { CommandFroNewConnect, CommandThreadTab  };
    /// <summary>
    /// Sub command for thread tab
    /// </summary>
    public enum CommandThreadTab { ThreadStarted, ThreadStopped };

    /// <summary>
    /// Event Delegate of Command.
    /// </summary>
    public delegate void SocketCommandEventDlg(object o, SocketCommandEventArgs ea);
}
