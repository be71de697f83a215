namespace BlueLink.Socket {
    /// <summary>
    /// Lifecycle of a terminal's worker thread; ThreadNull means no thread has been started yet.
    /// </summary>
    public enum ThreadStateType { ThreadNull, ThreadRunning, ThreadStopped };


    /// <summary>
    /// Terminal class for SocketManger class.
    /// </summary>
    public abstract class SocketTerminal : SocketThread, Interface.ISocketTerminal {

        /// <summary>
        /// Constructors.
        /// </summary>
        public SocketTerminal(uint s) : base(s) {
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool c) {
            // On the finalizer path only the base class is released; managed members must not be
            // touched from there.
            if (! c) { base.Dispose(false); return; }
            try {
            }
            finally { base.Dispose (true); }
        }


        /// <summary>
        /// Error notifications for the host; the raise method is the only place it fires, and
        /// nothing fires when no handler is attached.
        /// </summary>
        public virtual event Event.Socket.SocketErrorEventDlg SocketErrorEvent;
        /// <summary>
        /// Raise public virtual event SocketError
        /// </summary>
        protected virtual void raise_SocketErrorEvent(object o, Event.Socket.SocketErrorEventArgs ea) {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null test and the call cannot cause a null dereference.
            Event.Socket.SocketErrorEventDlg handler = this.SocketErrorEvent;
            if (handler != null)
                handler(o, ea);
        }
        /// <summary>
        /// Debug and log messages for the host, raised the same way as errors.
        /// </summary>
        public virtual event Event.Socket.SocketDebugEventDlg SocketDebugEvent;
        /// <summary>
        /// Raise public virtual event SocketDebug
        /// </summary>
        protected virtual void raise_SocketDebugEvent(object o, Event.Socket.SocketDebugEventArgs ea) {
            Event.Socket.SocketDebugEventDlg handler = this.SocketDebugEvent;
            if (handler != null)
                handler(o, ea);
        }
        /// <summary>
        /// Evoke event SocketError
        /// </summary>
        protected virtual void EvokeSocketError(object o, Event.Socket.SocketErrorEventArgs ea) {
            // Derived classes override this hook to filter or redirect errors before they reach
            // subscribers.
            raise_SocketErrorEvent(o, ea);
        }
        /// <summary>
        /// Evoke event SocketDebug
        /// </summary>
        protected virtual void EvokeSocketDebug(object o, Event.Socket.SocketDebugEventArgs ea) {
            raise_SocketDebugEvent(o, ea);
        }
        /// <summary>
        /// Thread start and stop notices and new connection commands flow to the owner through this
        /// event.
        /// </summary>
        public virtual event Event.Socket.SocketCommandEventDlg SocketCommandEvent;
        /// <summary>
        /// Raise public virtual event SocketCommand
        /// </summary>
        protected virtual void raise_SocketCommandEvent(object o, Event.Socket.SocketCommandEventArgs ea) {
            // The same local-copy pattern as the error event guards against a concurrent
            // unsubscribe.
            Event.Socket.SocketCommandEventDlg handler = this.SocketCommandEvent;
            if (handler != null)
                handler(o, ea);
        }
        /// <summary>
        /// Control requests sent towards terminals, such as starting or closing a connection.
        /// </summary>
        public virtual event Event.Socket.SocketControlEventDlg SocketControlEvent;
        /// <summary>
        /// Raise public virtual event SocketControl
        /// </summary>
        protected virtual void raise_SocketControlEvent(object o, Event.Socket.SocketControlEventArgs ea) {
            Event.Socket.SocketControlEventDlg handler = this.SocketControlEvent;
            if (handler != null)
                handler(o, ea);
        }
        /// <summary>
        /// Evoke event SocketCommand
        /// </summary>
        protected virtual void EvokeSocketCommand(object o, Event.Socket.SocketCommandEventArgs ea) {
            raise_SocketCommandEvent(o, ea);
        }
        /// <summary>
        /// Evoke event SocketControl
        /// </summary>
        protected virtual void EvokeSocketControl(object o, Event.Socket.SocketControlEventArgs ea) {
            raise_SocketControlEvent(o, ea);
        }
        /// <summary>
        /// Handling SocketCommand event
        /// </summary>
		public abstract void SocketCommandHandler(object o, Event.Socket.SocketCommandEventArgs ea);
        /// <summary>
        /// Handling SocketControl event
        /// </summary>
		public abstract void SocketControlHandler(object o, Event.Socket.SocketControlEventArgs ea);

    }
}
