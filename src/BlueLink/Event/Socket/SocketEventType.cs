namespace BlueLink.Event.Socket {
    /// <summary>
    /// Socket Event Type
    /// </summary>
    public enum SocketEventType { SocketData, SocketCommand, SocketControl, SocketError, SocketDebug };
}
