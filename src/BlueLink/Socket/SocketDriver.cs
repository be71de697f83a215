namespace BlueLink.Socket {
    /// <summary>
    /// The send path writes only while the socket is in SocketOpened.
    /// </summary>
    public enum SocketStateType { SocketOpened, SocketClosed };


    /// <summary>
    /// Driver class for SocketManger class.
    /// </summary>
    public abstract class SocketDriver : SocketTerminal, Interface.ISocketDriver {

        /// <summary>
        /// Constructors.
        /// </summary>
        public SocketDriver(uint s) : base(s) {
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool c) {
            if (! c) { base.Dispose(false); return; }
            try {
            }
            finally { base.Dispose (true); }
        }


        /// <summary>
        /// Carries both received data and data to send; SocketDataType tells the two apart.
        /// </summary>
        public virtual event Event.Socket.SocketDataEventDlg SocketDataEvent;
        /// <summary>
        /// Raise public virtual event SocketData
        /// </summary>
        protected virtual void raise_SocketDataEvent(object o, Event.Socket.SocketDataEventArgs ea) {
            // Copied to a local so a concurrent unsubscribe cannot null the delegate between the
            // test and the call.
            Event.Socket.SocketDataEventDlg handler = this.SocketDataEvent;
            if (handler != null)
                handler(o, ea);
        }
        /// <summary>
        /// Evoke event SocketData
        /// </summary>
        protected virtual void EvokeSocketData(object o, Event.Socket.SocketDataEventArgs ea) {
            // Overridable hook that sits between producing data and notifying subscribers.
            raise_SocketDataEvent(o, ea);
        }
        /// <summary>
        /// Handling SocketData event
        /// </summary>
		public abstract void SocketDataHandler(object o, Event.Socket.SocketDataEventArgs ea);

    }
}
