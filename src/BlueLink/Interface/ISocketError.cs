namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for Socket Error.
    /// </summary>
    public interface ISocketError {
        /// <summary>
        /// Event for command.
        /// </summary>
        event BlueLink.Event.Socket.SocketErrorEventDlg SocketErrorEvent;

		/// <summary>
        /// Event for debug.
        /// </summary>
        event BlueLink.Event.Socket.SocketDebugEventDlg SocketDebugEvent;
    }
}
