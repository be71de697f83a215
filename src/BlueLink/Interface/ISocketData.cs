namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for Socket Data.
    /// </summary>
    public interface ISocketData {
        /// <summary>
        /// Event for command.
        /// </summary>
        event BlueLink.Event.Socket.SocketDataEventDlg SocketDataEvent;

        /// <summary>
        /// Event delegate function.
        /// </summary>
        void SocketDataHandler(object o, Event.Socket.SocketDataEventArgs ea);
    }
}
