namespace BlueLink.Interface{
    /// <summary>
    /// Kernel interface of Uuid library
    /// </summary>
    public interface IUuidKernel: IUuidHub {

        /// <summary>
        /// Drivers are data-carrying terminals, one for each accepted connection.
        /// </summary>
        void AddSocketDriver(ISocketDriver n);
        void RemoveSocketDriver(ISocketDriver n);
    }
}
