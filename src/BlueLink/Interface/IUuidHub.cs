/*
 * Extends a Uuid node with pairs of calls that attach or detach socket event participants and add
 * or remove socket terminals, one object per call.
 */
namespace BlueLink.Interface {
    /// <summary>
    /// Hub interface of Uuid library
    /// </summary>
    public interface IUuidHub: IUuidNode {

        void AttachSocketCommander(ISocketCommander n);
        void DetachSocketCommander(ISocketCommander n);

        void AttachSocketError(ISocketError n);
        void DetachSocketError(ISocketError n);

        void AttachSocketData(ISocketData n);
        void DetachSocketData(ISocketData n);

        void AddSocketTerminal(ISocketTerminal n);
        void RemoveSocketTerminal(ISocketTerminal n);
    }
}
