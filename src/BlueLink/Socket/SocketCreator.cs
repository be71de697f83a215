namespace BlueLink.Socket {
    /// <summary>
    /// ListenSocket.
    /// </summary>
    public class SocketCreator : SocketTerminal {

        /// <summary>
        /// Constructors: s is the listening socket.
        /// </summary>
        public SocketCreator(uint s) : base(s) {
            MyAcceptConnections = true;
        }

        /// <summary>
        /// Accept loop: each accepted socket is raised as a new-connect command whose Tag is the
        /// peer's device address; a failed accept, as when the socket is closed, ends the loop.
        /// </summary>
        unsafe protected override bool Procedure() {
            _SOCKADDR_BTH sa = new _SOCKADDR_BTH();
            int len = sizeof(_SOCKADDR_BTH);
            uint c = Module1.accept(MySID, &sa, &len);
            if (uint.MaxValue == c) {
                if (SocketStateType.SocketOpened == MyCurrentSocketState)
                    EvokeSocketError(this, new Event.Socket.SocketErrorEventArgs(MySID,
                        Event.Socket.SocketErrorType.ErrorFroListenInvalid, 0, null));
                return false;
            }
            // Lowest byte first, as a Bluetooth address is stored.
            byte[] address = new byte[BTHADDRBYTESLEN];
            for (int i = 0; i < BTHADDRBYTESLEN; i++)
                address[i] = (byte)(sa.btAddr >> (8 * i));
            EvokeSocketCommand(this, new Event.Socket.SocketCommandEventArgs(c,
                Event.Socket.SocketCommandType.CommandFroNewConnect, address));
            return MyAcceptConnections;
        }

        /// <summary>
        /// After Thread is started.
        /// </summary>
        protected override void ThreadStarted() {
            // The owner tells the listening thread apart from client threads by comparing the
            // sender with its own SocketCreator.
            EvokeSocketCommand(this, new Event.Socket.SocketCommandEventArgs(MySID, 
                Event.Socket.CommandThreadTab.ThreadStarted, null));
        }

        /// <summary>
        /// After Thread is stoped.
        /// </summary>
        protected override void ThreadStopped() {
            // Stopping the listener makes the owner remove it and report
            // ControlFroListenSocketClosed.
            EvokeSocketCommand(this, new Event.Socket.SocketCommandEventArgs(MySID, 
                Event.Socket.CommandThreadTab.ThreadStopped, null));
        }

        /// <summary>
        /// Handling SocketCommand event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        public override void SocketCommandHandler(object o, Event.Socket.SocketCommandEventArgs ea) {
        }

        /// <summary>
        /// Handling SocketControl event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        public override void SocketControlHandler(object o, Event.Socket.SocketControlEventArgs ea) {
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool c) {
            // The finalizer path skips to the base class without touching managed state.
            if (! c) { base.Dispose(false); return; }
            try {
            }
            finally { base.Dispose (true); }
        }


//<summary>
// Size of Bluetooth device address
//</summary>
        private static int BTHADDRBYTESLEN = 6;

//<summary>
// protected member vaiables
//</summary>
        protected bool MyAcceptConnections;

//<summary>
// End of protected and private member variables
//</summary>

    }
}
