namespace BlueLink.Interface {
    /// <summary>
    /// Node interface of Uuid library: control, transport, error and debug events of one node.
    /// </summary>
    public interface IUuidNode: IUuidController, IUuidTransport, IUuidError {
    }
}
