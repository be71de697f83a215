using System;
using BlueLink.Event.Socket;

namespace BlueLink.Event.Uuid
{
    /// <summary>
    /// Identifier-level transport event; g is the identifier this event is reported under.
    /// </summary>
    public class UuidTransportEventArgs : UuidEventArgs
    {
        public UuidTransportType TransportType;
        public object Tag;
        public SocketEventArgs SocketEventArguments;

        /// <summary>
        /// Wraps a socket event unchanged, so TransportType is fixed to TransportSocketEvent and
        /// the socket arguments stay reachable.
        /// </summary>
        public UuidTransportEventArgs(System.ValueType g, SocketEventArgs ea, object o): base(g, UuidEventType.UuidTransport) 
        {
            TransportType = UuidTransportType.TransportSocketEvent;
            Tag = o;
            SocketEventArguments = ea;
        }

        /// <summary>
        /// SocketEventArguments stays null with this form; handlers must check TransportType before
        /// using it.
        /// </summary>
        public UuidTransportEventArgs(System.ValueType g, UuidTransportType h, object o): base(g, UuidEventType.UuidTransport) 
        {
            TransportType = h;
            Tag = o;
        }

        private void Cleanup()
        {

        }

        /// <summary>
        /// The flag is true for an explicit dispose and false for a finalizer path; in both cases
        /// the base Dispose runs.
        /// </summary>
        protected override void Dispose(bool c)
        {
            if (c)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    // Placed in finally so the base class is disposed even if Cleanup throws.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Identifier-level control event; the SID travels only with the ControlCommTab form.
    /// </summary>
    public class UuidControlEventArgs : UuidEventArgs
    {
        public UInt32 SID;
        public UuidControlType ControlType;
        public ControlCommTab CommTab;
        public Object Tag;

        public UuidControlEventArgs(System.ValueType g, UInt32 s, ControlCommTab c, Object o): base(g, UuidEventType.UuidControl) 
        {
            SID = s;
            ControlType = UuidControlType.ControlCommTab;
            CommTab = c;
            Tag = o;
        }

        /// <summary>
        /// SID and CommTab keep their default values with this form.
        /// </summary>
        public UuidControlEventArgs(System.ValueType g, UuidControlType c, Object o): base(g, UuidEventType.UuidControl) 
        {
            ControlType = c;
            Tag = o;
        }

        private void Cleanup()
        {
        }

        protected override void Dispose(bool c)
        {
            if (c)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Identifier-level error event; the socket-specific form also records the SID and the
    /// ErrorSocketTab category.
    /// </summary>
    public class UuidErrorEventArgs : UuidEventArgs
    {
        public UInt32 SID;
        public ErrorSocketTab SocketTab;
        public UuidErrorType ErrorType;
        public Int32 ErrorCode;
        public Object Tag;

        public UuidErrorEventArgs(System.ValueType g, UInt32 s, ErrorSocketTab t, Int32 e, Object o): base(g, UuidEventType.UuidError) 
        {
            SID = s;
            SocketTab = t;
            ErrorType = UuidErrorType.ErrorSocketTab;
            ErrorCode = e;
            Tag = o;
        }

        /// <summary>
        /// SID and SocketTab are left at defaults; only ErrorType and ErrorCode are meaningful.
        /// </summary>
        public UuidErrorEventArgs(System.ValueType g, UuidErrorType t , Int32 e, Object o): base(g, UuidEventType.UuidError) 
        {
            ErrorType = t;
            ErrorCode = e;
            Tag = o;
        }

        private void Cleanup()
        {

        }

        protected override void Dispose(bool c)
        {
            if (c)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Identifier-level debug event carrying a code and a message.
    /// </summary>
    public class UuidDebugEventArgs : UuidEventArgs
    {
        public UInt32 SID;
        public DebugSocketTab SocketTab;
        public UuidDebugType DebugType;
        public Int32 DebugCode;
        public String Message;
        public Object Tag;

        public UuidDebugEventArgs(System.ValueType g, UInt32 s, DebugSocketTab t, Int32 e, String m, Object o): base(g, UuidEventType.UuidDebug)
        {
            SID = s;
            SocketTab = t;
            DebugType = UuidDebugType.DebugSocketTab;
            DebugCode = e;
            Message = m;
            Tag = o;
        }

        /// <summary>
        /// SID and SocketTab are left at defaults with this form.
        /// </summary>
        public UuidDebugEventArgs(System.ValueType g, UuidDebugType t, Int32 e, String m, Object o): base(g, UuidEventType.UuidDebug)
        {
            DebugType = t;
            DebugCode = e;
            Message = m;
            Tag = o;
        }

        private void Cleanup()
        {
        }

        protected override void Dispose(bool c)
        {
            if (c)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
