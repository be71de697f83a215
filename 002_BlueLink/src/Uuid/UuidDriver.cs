using System;

namespace BlueLink.Uuid {

    /// <summary>
    /// UUID Manager class
    /// </summary>
    public class UuidDriver : UuidKernel {

		/// <summary>
		/// Native GUID and address info buffers, released in CleanUp_private by delete and HeapFree
		/// respectively.
		/// </summary>
		unsafe _GUID* MyUUIDcptr;
		ValueType MyUUID;
		unsafe _CSADDR_INFO* MyCSAddrInfoDataPtr;

        /// <summary>
        /// Handling SocketCommand event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        protected override void MySocketCommandHandler(object o, BlueLink.Event.Socket.SocketCommandEventArgs ea) {
            Socket.SocketManager n;
            Socket.SocketCreator l;
            // One handler serves both the listener and every client thread; the sender object is
            // what tells them apart.
            Event.Socket.SocketCommandType st = ea.CommandType;

            switch (st)
            {
            case Event.Socket.SocketCommandType.CommandFroNewConnect:
                // Each accepted connection gets its own SocketManager keyed by the new socket id;
                // it is registered here but its thread starts only on a later control request.
                n = new Socket.SocketManager(ea.SID);
                // The driver collections are changed from several socket threads, so every change
                // is made under this object's lock.
                lock (this) {
                    AddSocketDriver (n);
                }
                EvokeUuidControl(o, new Event.Uuid.UuidControlEventArgs(MyUUID, ea.SID, 
                    Event.Uuid.ControlCommTab.CommFroNewConnect, ea.Tag));
                break;

            case Event.Socket.SocketCommandType.CommandThreadTab:
                switch (ea.ThreadTab)
                {
                case Event.Socket.CommandThreadTab.ThreadStarted:
                    l = MySocketCreator;
                    // Only client threads go into the thread list; the listener's own start is
                    // just logged.
                    if (o != null && l != o)
                        lock (this) {
                            try {
                                // A sender of another type throws here, and the exception is
                                // swallowed so the start is still logged.
                                Socket.SocketManager nn = (Socket.SocketManager)o;
                                MySocketManagerThreadList.Add (nn);
                            }
                            catch {
                            }
                        }
                    EvokeUuidDebug(this, new BlueLink.Event.Uuid.UuidDebugEventArgs(MyUUID, ea.SID, 
                        Event.Uuid.DebugSocketTab.SocketLog, 0, "Thread Started", null));
                    break;

                case Event.Socket.CommandThreadTab.ThreadStopped:
                    l = MySocketCreator;
                    // A stop notice with no sender cannot be matched to a terminal, so it is
                    // ignored.
                    if (o == null) break;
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
                        // Close notices go out only if the sender really was a SocketManager; a
                        // failed cast clears this flag.
                        bool yesSM = true;
                        lock (this) {
                            try {
                                Socket.SocketManager nn = (Socket.SocketManager)o;
                                if (nn != null) { 
                                    // The manager is taken out of both the thread list and the
                                    // driver set so neither keeps a stopped connection.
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
        /// Client threads that have reported ThreadStarted and not yet ThreadStopped.
        /// </summary>
        System.Collections.Generic.List<Socket.SocketManager> MySocketManagerThreadList; // list of the client threads
        int MyBufferLength;
//<summary>
// End of protected and private member variables
//</summary>

        /// <summary>
        /// Clean up.
        /// </summary>
        unsafe void CleanUp_private() {
            // Winsock is cleaned up before the native buffers it may refer to are freed.
            CleanUp();
            Module1.delete(MyUUIDcptr);
            Module1.HeapFree(Module1.GetProcessHeap(), 0, MyCSAddrInfoDataPtr);
        }

        bool CleanUp() {
            // WSACleanup returns zero on success.
            return 0 == Module1.WSACleanup() ? true : false;
        }

            /// <summary>
            /// Dispose.
            /// </summary>
            protected override void Dispose(bool c) {
                if (! c) { base.Dispose(false); return; }
                try {
                    // Native resources are freed only on explicit disposal, never from the
                    // finalizer.
                    CleanUp_private();
                }
                finally { base.Dispose (true); }
            }
        

    }
}
