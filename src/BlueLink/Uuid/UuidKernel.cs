using System;
using BlueLink.Interface;
using BlueLink.Event.Socket;
using BlueLink.Event.Uuid;
using System.Runtime.CompilerServices;

namespace BlueLink.Uuid
{
    /// <summary>
    /// Converts socket-level events from attached drivers and terminals into identifier-level
    /// events tagged with MyUUID.
    /// </summary>
    public abstract class UuidKernel : UuidHub, IUuidKernel 
    {
        /// <summary>
        /// Boxed identifier stamped on every event raised here; it is passed as is, so a null value
        /// is forwarded unchanged.
        /// </summary>
        public System.ValueType MyUUID;

        public UuidKernel(System.ValueType g)
        {
            MyUUID = g;
        }

        private void Cleanup() 
        { 
        }

        /// <summary>
        /// The way back: a transport event for this identifier is unwrapped, and the socket event
        /// it carries goes to the attached drivers and terminals.
        /// </summary>
        public override void UuidTransportHandler(object o, UuidTransportEventArgs ea)
        {
            if (!ea.UUID.Equals(MyUUID) || ea.TransportType != UuidTransportType.TransportSocketEvent)
                return;
            switch (ea.SocketEventArguments.EventType)
            {
                case SocketEventType.SocketData:
                    EvokeMySocketData(o, (SocketDataEventArgs)ea.SocketEventArguments);
                    break;
                case SocketEventType.SocketControl:
                    EvokeMySocketControl(o, (SocketControlEventArgs)ea.SocketEventArguments);
                    break;
                case SocketEventType.SocketCommand:
                    EvokeMySocketCommand(o, (SocketCommandEventArgs)ea.SocketEventArguments);
                    break;
            }
        }

        /// <summary>
        /// Drivers get data wiring in addition to the terminal wiring; the remove method must
        /// detach the same three sets.
        /// </summary>
        public virtual void AddSocketDriver(ISocketDriver n) { AttachSocketCommander(n); AttachSocketError(n); AttachSocketData(n); }
        public virtual void RemoveSocketDriver(ISocketDriver n) { DetachSocketCommander(n); DetachSocketError(n); DetachSocketData(n); }

        protected override void MySocketControlHandler(object o, SocketControlEventArgs ea)
        {
            // Control and data events both become transport events that wrap the original socket
            // arguments.
            EvokeUuidTransport(o, new UuidTransportEventArgs(MyUUID, ea, null));
        }

        protected override void MySocketErrorHandler(object o, SocketErrorEventArgs ea)
        {
            // Only the four listed error types are forwarded; any other ErrorType is dropped
            // silently.
            switch (ea.ErrorType)
            {
                case SocketErrorType.ErrorFroPacketInvalid:
                    // The SID and error code are copied from the socket event; the original sender
                    // o is kept as the sender.
                    EvokeUuidError(o, new UuidErrorEventArgs(MyUUID, ea.SID, ErrorSocketTab.SocketFroPacketInvalid, ea.ErrorCode, null));
                    break;
                case SocketErrorType.ErrorFroListenInvalid:
                    EvokeUuidError(o, new UuidErrorEventArgs(MyUUID, ea.SID, ErrorSocketTab.SocketFroListenInvalid, ea.ErrorCode, null));
                    break;
                case SocketErrorType.ErrorFroReadFailed:
                    EvokeUuidError(o, new UuidErrorEventArgs(MyUUID, ea.SID, ErrorSocketTab.SocketFroReadFailed, ea.ErrorCode, null));
                    break;
                case SocketErrorType.ErrorFroWriteFailed:
                    EvokeUuidError(o, new UuidErrorEventArgs(MyUUID, ea.SID, ErrorSocketTab.SocketFroWriteFailed, ea.ErrorCode, null));
                    break;
            }
        }

        protected override void MySocketDebugHandler(object o, SocketDebugEventArgs ea)
        {
            // Debug types other than these three are dropped silently.
            switch (ea.DebugType)
            {
                case SocketDebugType.DebugMessage:
                    EvokeUuidDebug(o, new UuidDebugEventArgs(MyUUID, ea.SID, DebugSocketTab.SocketMessage, ea.DebugCode, ea.Message, null));
                    break;
                case SocketDebugType.DebugTest:
                    EvokeUuidDebug(o, new UuidDebugEventArgs(MyUUID, ea.SID, DebugSocketTab.SocketTest, ea.DebugCode, ea.Message, null));
                    break;
                case SocketDebugType.DebugLog:
                    EvokeUuidDebug(o, new UuidDebugEventArgs(MyUUID, ea.SID, DebugSocketTab.SocketLog, ea.DebugCode, ea.Message, null));
                    break;
            }
        }

        /// <summary>
        /// The data buffer is not copied; the wrapped SocketDataEventArgs shares it with the
        /// source.
        /// </summary>
        protected override void MySocketDataHandler(object o, SocketDataEventArgs ea)
        {
            EvokeUuidTransport(o, new UuidTransportEventArgs(MyUUID, ea, null));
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
