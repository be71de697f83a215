namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for Uuid Controller.
    /// </summary>
    public interface IUuidController {
        /// <summary>
        /// Event for Uuid control.
        /// </summary>
        event BlueLink.Event.Uuid.UuidControlEventDlg UuidControlEvent;

        /// <summary>
        /// Receives control requests from the host, such as creating or closing the listening
        /// socket.
        /// </summary>
        void UuidControlHandler(object o, BlueLink.Event.Uuid.UuidControlEventArgs st);
    }
}
