namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for Socket Command.
    /// </summary>
    public interface ISocketCommander {
        /// <summary>
        /// Event for command.
        /// </summary>
        event BlueLink.Event.Socket.SocketCommandEventDlg SocketCommandEvent;

        /// <summary>
        /// Event delegate function.
        /// </summary>
        void SocketCommandHandler(object o, Event.Socket.SocketCommandEventArgs ea);

        /// <summary>
        /// Event for control.
        /// </summary>
        event BlueLink.Event.Socket.SocketControlEventDlg SocketControlEvent;

        /// <summary>
        /// Event function for control.
        /// </summary>
        void SocketControlHandler(object o, Event.Socket.SocketControlEventArgs ea);
    }
}
