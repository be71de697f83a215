namespace BlueLink.Socket {
    /// <summary>
    /// ListenSocket.
    /// </summary>
    public class SocketCreator : SocketTerminal {

        /// <summary>
        /// After Thread is started.
        /// </summary>
        protected override void ThreadStarted() {
            // The owner tells the listening thread apart from client threads by comparing the
            // sender with its own SocketCreator.
            Event.Socket.SocketCommandEventArgs eas = 
                new BlueLink.Event.Socket.SocketCommandEventArgs(MySID, 
                    Event.Socket.CommandThreadTab.ThreadStarted, null);

            EvokeSocketCommand(this, eas);
        }

        /// <summary>
        /// After Thread is stoped.
        /// </summary>
        protected override void ThreadStopped() {
            // Stopping the listener makes the owner remove it and report
            // ControlFroListenSocketClosed.
            Event.Socket.SocketCommandEventArgs eas = 
                new BlueLink.Event.Socket.SocketCommandEventArgs(MySID, 
                    Event.Socket.CommandThreadTab.ThreadStopped, null);

            EvokeSocketCommand(this, eas);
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
