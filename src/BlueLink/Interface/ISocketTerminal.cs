namespace BlueLink.Interface {
    /// <summary>
    /// Terminal interface: a socket thread that takes commands and controls and reports errors.
    /// </summary>
    public interface ISocketTerminal: ISocketCommander, ISocketError {
    }
}
