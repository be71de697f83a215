namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for "UUID Transportation".
    /// </summary>
    public interface IUuidTransport {
        /// <summary>
        /// Event for UuidTransport.
        /// </summary>
        event BlueLink.Event.Uuid.UuidTransportEventDlg UuidTransportEvent;

        /// <summary>
        /// Receives socket events that are passed on in UUID event form.
        /// </summary>
        void UuidTransportHandler(object o, BlueLink.Event.Uuid.UuidTransportEventArgs ea);
    }
}
