using System;

namespace BlueLink.Event.Socket
{
    /// <summary>
    /// Socket-level command event; s is the socket identifier passed to the base class.
    /// </summary>
    public class SocketCommandEventArgs : SocketEventArgs
    {
        public CommandThreadTab ThreadTab;
        public SocketCommandType CommandType;
        public Object Tag;

        public SocketCommandEventArgs(UInt32 s, CommandThreadTab c, Object o): base(s, SocketEventType.SocketCommand)
        {
            ThreadTab = c;
            CommandType = SocketCommandType.CommandThreadTab;
            Tag = o;
        }

        /// <summary>
        /// ThreadTab keeps its default value with this form; it is set only by the CommandThreadTab
        /// form.
        /// </summary>
        public SocketCommandEventArgs(UInt32 s, SocketCommandType c, Object o): base(s, SocketEventType.SocketCommand)
        {
            CommandType = c;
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

    public class SocketControlEventArgs : SocketEventArgs
    {
        public SocketControlType ControlType;
        public Object Tag;

        public SocketControlEventArgs(UInt32 s, SocketControlType c, Object o): base(s, SocketEventType.SocketControl) 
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
    /// Data may be longer than the payload; only the first ValidLength bytes are meaningful.
    /// </summary>
    public class SocketDataEventArgs : SocketEventArgs
    {
        public SocketDataType DataType;
        public Int32 ValidLength;
        public byte[] Data;

        /// <summary>
        /// The buffer is stored as a reference, so later changes to it by the caller are visible to
        /// handlers.
        /// </summary>
        public SocketDataEventArgs(UInt32 s, SocketDataType t, byte[] d, Int32 l): base(s, SocketEventType.SocketData)
        {
            DataType = t;
            ValidLength = l;
            Data = d;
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
    /// Socket-level error; the ErrorType value decides which identifier-level category UuidKernel
    /// uses.
    /// </summary>
    public class SocketErrorEventArgs : SocketEventArgs
    {
        public SocketErrorType ErrorType;
        public Int32 ErrorCode;
        public Object Tag;

        public SocketErrorEventArgs(UInt32 s, SocketErrorType e, Int32 error_code, Object o): base(s, SocketEventType.SocketError)
        {
            ErrorType = e;
            ErrorCode = error_code;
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
    /// Socket-level debug message; UuidKernel forwards only DebugMessage, DebugTest and DebugLog.
    /// </summary>
    public class SocketDebugEventArgs : SocketEventArgs
    {        
        public SocketDebugType DebugType;
        public Int32 DebugCode;
        public String Message;
        public Object Tag;

        public SocketDebugEventArgs(UInt32 s, SocketDebugType t, Int32 debug_code, String m, Object o): base(s, SocketEventType.SocketDebug)
        {
            DebugType = t;
            DebugCode = debug_code;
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
