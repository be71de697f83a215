namespace BlueLink.Event.Uuid {
    /// <summary>
    /// Event types of UUID event.
    /// </summary>
    public enum UuidEventType { UuidTransport, UuidCommand, UuidControl, UuidError, UuidDebug };

    /// <summary>
    /// Event Delegate of UUID event.
    /// </summary>
    public delegate void UuidEventDelegate(object o, UuidEventArgs ea);
}
