namespace BlueLink.Interface {
    /// <summary>
    /// Driver interface: a terminal that also carries data.
    /// </summary>
    public interface ISocketDriver: ISocketTerminal, ISocketData {
    }
}
