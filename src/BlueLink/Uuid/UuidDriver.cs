/*
 * Runs a Bluetooth RFCOMM service for one UUID. The constructor starts Winsock.
 * ControlToListenSocketCreate builds a listening socket, registers a service record through
 * WSASetService and starts a SocketCreator accept thread; ControlToListenSocketToClose deletes the
 * record and stops that thread. A new-connect command wraps the accepted socket in a SocketManager
 * driver. Thread start and stop notices keep the client list and terminals in step and are
 * re-raised as Uuid control and debug events. The native GUID and address block are built once,
 * reused for register and delete, and freed on Dispose along with WSACleanup.
 */
using System;

namespace BlueLink.Uuid {

    /// <summary>
    /// UUID Manager class
    /// </summary>
    public class UuidDriver : UuidKernel {

		/// <summary>
		/// Native copy of MyUUID, allocated on the first listen and used as the service class id of
		/// the record.
		/// </summary>
		unsafe _GUID* MyUUIDcptr;
		/// <summary>
		/// One zeroed heap block holding a CSADDR_INFO followed directly by the SOCKADDR_BTH it
		/// points at.
		/// </summary>
		unsafe _CSADDR_INFO* MyCSAddrInfoDataPtr;

        /// <summary>
        /// Constructors: Winsock is started here and cleaned up on Dispose.
        /// </summary>
        public unsafe UuidDriver(Guid g) : base(g) {
            MySocketManagerThreadList = new System.Collections.Generic.List<Socket.SocketManager>();
            // WSADATA is only filled during the call, so a stack buffer of WSADATALENGTH bytes is
            // enough; WSACleanup in CleanUp balances this start.
            byte* wsaData = stackalloc byte[WSADATALENGTH];
            Module1.WSAStartup(0x0202, wsaData);
        }

        /// <summary>
        /// Handling UuidControl event: creates the listening socket and registers the service, or
        /// withdraws the service and closes the listening socket.
        /// </summary>
        public override void UuidControlHandler(object o, Event.Uuid.UuidControlEventArgs ea) {
            if (!ea.UUID.Equals(MyUUID)) return;
            Socket.SocketCreator l = MySocketCreator;
            switch (ea.ControlType)
            {
            case Event.Uuid.UuidControlType.ControlToListenSocketCreate:
                // A listening socket that still runs is kept.
                if (l != null && l.ThreadIsAlive()) break;
                // On failure the error event is raised before the CreateFailed control, and
                // MySocketCreator keeps its old value.
                l = CreateListenSocket();
                if (l == null) {
                    EvokeUuidError(this, new Event.Uuid.UuidErrorEventArgs(MyUUID,
                        Event.Uuid.UuidErrorType.ErrorFroListenFailed, 0, null));
                    EvokeUuidControl(this, new Event.Uuid.UuidControlEventArgs(MyUUID,
                        Event.Uuid.UuidControlType.ControlFroListenSocketCreateFailed, null));
                    break;
                }
                // Set before the thread starts, so its start notice is told apart from a client's.
                lock (this) {
                    MySocketCreator = l;
                    AddSocketTerminal(l);
                }
                l.StartThread();
                EvokeUuidControl(this, new Event.Uuid.UuidControlEventArgs(MyUUID,
                    Event.Uuid.UuidControlType.ControlFroListenSocketCreated, null));
                break;

            case Event.Uuid.UuidControlType.ControlToListenSocketToClose:
                if (l == null) break;
                // The record is deleted with the same query data it was registered with, since
                // SetService reuses the kept native blocks.
                SetService(RNRSERVICE_DELETE);
                // Closing the socket ends the accept loop; its stop notice reports the close.
                l.StopThread();
                l.JoinThread();
                break;
            }
        }

        /// <summary>
        /// Creates, binds and listens on an RFCOMM socket and registers the service under MyUUID;
        /// null when any step fails.
        /// </summary>
        unsafe Socket.SocketCreator CreateListenSocket() {
            // socket reports failure as INVALID_SOCKET, which has all bits set, hence the
            // comparison with uint.MaxValue.
            uint s = Module1.socket(AF_BTH, SOCK_STREAM, BTHPROTO_RFCOMM);
            if (uint.MaxValue == s) return null;
            _SOCKADDR_BTH sa = new _SOCKADDR_BTH();
            sa.addressFamily = AF_BTH;
            // Any port lets the stack pick an RFCOMM channel; getsockname below reads back the one
            // assigned.
            sa.port = BT_PORT_ANY;
            int len = sizeof(_SOCKADDR_BTH);
            // Short-circuit order is bind, then listen, then getsockname; the first nonzero result
            // closes the socket and yields null.
            if (0 != Module1.bind(s, &sa, len) || 0 != Module1.listen(s, LISTENBACKLOG)
                || 0 != Module1.getsockname(s, &sa, &len)) {
                Module1.closesocket(s);
                return null;
            }
            // The service record's address is the one the socket was given, with its channel.
            if (MyUUIDcptr == null) {
                // Built once and kept for later listens and for the delete in SetService.
                MyUUIDcptr = (_GUID*)Module1.@new((uint)sizeof(_GUID));
                *(Guid*)MyUUIDcptr = (Guid)MyUUID;
            }
            if (MyCSAddrInfoDataPtr == null) {
                MyCSAddrInfoDataPtr = (_CSADDR_INFO*)Module1.HeapAlloc(Module1.GetProcessHeap(), HEAP_ZERO_MEMORY,
                    (uint)(sizeof(_CSADDR_INFO) + sizeof(_SOCKADDR_BTH)));
            }
            // Adding 1 to a _CSADDR_INFO pointer skips exactly one CSADDR_INFO, reaching the
            // SOCKADDR_BTH space allocated after it.
            _SOCKADDR_BTH* local = (_SOCKADDR_BTH*)(MyCSAddrInfoDataPtr + 1);
            *local = sa;
            MyCSAddrInfoDataPtr->LocalAddr.lpSockaddr = local;
            MyCSAddrInfoDataPtr->LocalAddr.iSockaddrLength = len;
            MyCSAddrInfoDataPtr->RemoteAddr.lpSockaddr = local;
            MyCSAddrInfoDataPtr->RemoteAddr.iSockaddrLength = len;
            MyCSAddrInfoDataPtr->iSocketType = SOCK_STREAM;
            MyCSAddrInfoDataPtr->iProtocol = BTHPROTO_RFCOMM;
            // If registration fails the socket is closed, but the native blocks stay allocated for
            // the next attempt.
            if (!SetService(RNRSERVICE_REGISTER)) {
                Module1.closesocket(s);
                return null;
            }
            return new Socket.SocketCreator(s);
        }

        /// <summary>
        /// Registers or deletes the service record that names MyUUID and the listening address.
        /// </summary>
        unsafe bool SetService(int op) {
            // Until CreateListenSocket has built the native blocks, nothing is sent and the result
            // is false.
            if (MyUUIDcptr == null || MyCSAddrInfoDataPtr == null) return false;
            _WSAQUERYSETW qs = new _WSAQUERYSETW();
            qs.dwSize = (uint)sizeof(_WSAQUERYSETW);
            qs.lpServiceClassId = MyUUIDcptr;
            qs.dwNameSpace = NS_BTH;
            qs.dwNumberOfCsAddrs = 1;
            qs.lpcsaBuffer = MyCSAddrInfoDataPtr;
            // fixed pins the name string for the WSASetService call, which reads it through a raw
            // pointer.
            fixed (char* name = SERVICENAME) {
                qs.lpszServiceInstanceName = name;
                return 0 == Module1.WSASetService(&qs, op, 0);
            }
        }

        /// <summary>
        /// Handling SocketCommand event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        protected override void MySocketCommandHandler(object o, BlueLink.Event.Socket.SocketCommandEventArgs ea) {
            Socket.SocketManager n;
            Socket.SocketCreator l;
            switch (ea.CommandType)
            {
            case Event.Socket.SocketCommandType.CommandFroNewConnect:
                // The new manager is only registered here; its thread starts later, when a
                // ControlToNewConnect control with its SID reaches it.
                n = new Socket.SocketManager(ea.SID);
                lock (this) {
                    AddSocketDriver (n);
                }
                // ea.Tag, the peer address taken at accept, is passed on with the new SID.
                EvokeUuidControl(o, new Event.Uuid.UuidControlEventArgs(MyUUID, ea.SID, 
                    Event.Uuid.ControlCommTab.CommFroNewConnect, ea.Tag));
                break;

            case Event.Socket.SocketCommandType.CommandThreadTab:
                switch (ea.ThreadTab)
                {
                case Event.Socket.CommandThreadTab.ThreadStarted:
                    // A start notice counts as a client's when its sender is not the current
                    // listener, compared by reference.
                    l = MySocketCreator;
                    if (o != null && l != o)
                        lock (this) {
                            try {
                                // A sender that is not a SocketManager throws on the cast and is
                                // skipped.
                                MySocketManagerThreadList.Add ((Socket.SocketManager)o);
                            }
                            catch {
                            }
                        }
                    EvokeUuidDebug(this, new BlueLink.Event.Uuid.UuidDebugEventArgs(MyUUID, ea.SID, 
                        Event.Uuid.DebugSocketTab.SocketLog, 0, "Thread Started", null));
                    break;

                case Event.Socket.CommandThreadTab.ThreadStopped:
                    l = MySocketCreator;
                    // A stop notice without a sender is ignored.
                    if (o == null) break;
                    // The listener's stop removes its terminal and reports the close; any other
                    // sender is handled as a client.
                    if (l == o) {
                        lock (this) {
                            try { RemoveSocketTerminal (l);}
                            catch {
                            }
                        }
                        EvokeUuidDebug(this, new BlueLink.Event.Uuid.UuidDebugEventArgs(MyUUID, ea.SID, 
                            Event.Uuid.DebugSocketTab.SocketLog, 0, "Listening Stopped", null));
                        EvokeUuidControl(o, new Event.Uuid.UuidControlEventArgs(MyUUID,  
                            Event.Uuid.UuidControlType.ControlFroListenSocketClosed, null));
                    }
                    else {
                        // Stays true unless the cast or a removal throws; only then are the
                        // closed-socket notices withheld.
                        bool yesSM = true;
                        lock (this) {
                            try {
                                Socket.SocketManager nn = (Socket.SocketManager)o;
                                if (nn != null) { 
                                    MySocketManagerThreadList.Remove (nn);
                                    RemoveSocketDriver (nn);
                                }
                            }
                            catch{yesSM = false;}
                        }
                        if (yesSM) {
                            EvokeUuidDebug(this, new BlueLink.Event.Uuid.UuidDebugEventArgs(MyUUID, ea.SID, 
                                Event.Uuid.DebugSocketTab.SocketLog, 0, "Thread Stopped", null));
                            EvokeUuidControl(o, new Event.Uuid.UuidControlEventArgs(MyUUID, ea.SID,
                                Event.Uuid.ControlCommTab.CommFroSocketClosed, null));
                        }
                    }
                    break;

                }
                break;

            }
        }

//<summary>
// private member variables
//</summary>
        Socket.SocketCreator MySocketCreator;
        /// <summary>
        /// Client managers whose threads have started; entries are added on the start notice and
        /// removed on the stop notice.
        /// </summary>
        System.Collections.Generic.List<Socket.SocketManager> MySocketManagerThreadList; // list of the client threads
        int MyBufferLength;

        /// <summary>
        /// Winsock Bluetooth and heap constants, passed straight to the native calls.
        /// </summary>
        const int AF_BTH = 32;
        const int SOCK_STREAM = 1;
        const int BTHPROTO_RFCOMM = 3;
        const uint BT_PORT_ANY = uint.MaxValue;
        const int LISTENBACKLOG = 5;
        const uint NS_BTH = 16;
        const int RNRSERVICE_REGISTER = 0;
        const int RNRSERVICE_DELETE = 2;
        const uint HEAP_ZERO_MEMORY = 8;
        const int WSADATALENGTH = 408;
        const string SERVICENAME = "DalteLix";
//<summary>
// End of protected and private member variables
//</summary>

        /// <summary>
        /// Clean up.
        /// </summary>
        unsafe void CleanUp_private() {
            // Winsock is ended before the native GUID and address block are released.
            CleanUp();
            Module1.delete(MyUUIDcptr);
            Module1.HeapFree(Module1.GetProcessHeap(), 0, MyCSAddrInfoDataPtr);
        }

        bool CleanUp() {
            return 0 == Module1.WSACleanup();
        }

            /// <summary>
            /// Dispose.
            /// </summary>
            protected override void Dispose(bool c) {
                // Only the disposing path runs the clean-up; base Dispose runs after it through
                // finally even if clean-up throws.
                if (! c) { base.Dispose(false); return; }
                try {
                    CleanUp_private();
                }
                finally { base.Dispose (true); }
            }
        

    }
}
