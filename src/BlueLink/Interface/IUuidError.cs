namespace BlueLink.Interface {
    /// <summary>
    /// Event handler interface for UuidError and UuidDebug.
    /// </summary>
    public interface IUuidError {
        /// <summary>
        /// Event for UuidError.
        /// </summary>
        event BlueLink.Event.Uuid.UuidErrorEventDlg UuidErrorEvent;

        /// <summary>
        /// Event for UuidDebug.
        /// </summary>
        event BlueLink.Event.Uuid.UuidDebugEventDlg UuidDebugEvent;
    }
}
