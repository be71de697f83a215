using BlueLink.Interface;
using System.Runtime.CompilerServices;
using BlueLink.Event.Socket;

namespace BlueLink.Uuid
{
    public abstract partial class UuidHub : UuidNode, IUuidHub 
    {
        private void Cleanup()
        {
        }

        /// <summary>
        /// Subscribes both error and debug handlers together; DetachSocketError must remove the
        /// same pair.
        /// </summary>
        public virtual void AttachSocketError(ISocketError n) 
        {
            // Attaching the same source twice adds the handlers twice, so each event is then
            // handled twice.
            n.SocketErrorEvent += MySocketErrorHandler;
            n.SocketDebugEvent += MySocketDebugHandler;
        }
        public virtual void DetachSocketError(ISocketError n) 
        {
            n.SocketErrorEvent -= MySocketErrorHandler;
            n.SocketDebugEvent -= MySocketDebugHandler;
        }

        /// <summary>
        /// Commands and controls go both ways: the hub's events reach the participant's handlers,
        /// and the participant's events reach the hub's handlers.
        /// </summary>
        public virtual void AttachSocketCommander(ISocketCommander n)
        {
            MySocketCommandEvent += n.SocketCommandHandler;
            MySocketControlEvent += n.SocketControlHandler;
            n.SocketCommandEvent += MySocketCommandHandler;
            n.SocketControlEvent += MySocketControlHandler;
        }
        public virtual void DetachSocketCommander(ISocketCommander n)
        {
            MySocketCommandEvent -= n.SocketCommandHandler;
            MySocketControlEvent -= n.SocketControlHandler;
            n.SocketCommandEvent -= MySocketCommandHandler;
            n.SocketControlEvent -= MySocketControlHandler;
        }

        public virtual void AttachSocketData(ISocketData n)
        {
            MySocketDataEvent += n.SocketDataHandler;
            n.SocketDataEvent += MySocketDataHandler;
        }
        public virtual void DetachSocketData(ISocketData n)
        {
            MySocketDataEvent -= n.SocketDataHandler;
            n.SocketDataEvent -= MySocketDataHandler;
        }

        /// <summary>
        /// A terminal gets command and error wiring, but no data wiring; that is only added for
        /// drivers in UuidKernel.
        /// </summary>
        public virtual void AddSocketTerminal(ISocketTerminal n) { AttachSocketCommander(n); AttachSocketError(n); }
        public virtual void RemoveSocketTerminal(ISocketTerminal n) { DetachSocketCommander(n); DetachSocketError(n); }

        protected virtual event SocketCommandEventDlg MySocketCommandEvent = null;
        protected virtual void raise_MySocketCommandEvent(object o, SocketCommandEventArgs ea)
        {
            // Copies the delegate first, so an unsubscribe on another thread between the null test
            // and the call cannot cause a null call.
            SocketCommandEventDlg handler = MySocketCommandEvent;
            if (handler != null)
                handler(o, ea);
        }
        protected virtual void EvokeMySocketCommand(object o, SocketCommandEventArgs ea)
        {
            raise_MySocketCommandEvent(o, ea);
        }

        protected virtual event SocketControlEventDlg MySocketControlEvent = null;
        protected virtual void raise_MySocketControlEvent(object o, SocketControlEventArgs ea)
        {
            SocketControlEventDlg handler = MySocketControlEvent;
            if (handler != null)
                handler(o, ea);
        }
        protected virtual void EvokeMySocketControl(object o, SocketControlEventArgs ea)
        {
            raise_MySocketControlEvent(o, ea);
        }

        protected virtual event SocketDataEventDlg MySocketDataEvent = null;
        protected virtual void raise_MySocketDataEvent(object o, SocketDataEventArgs ea)
        {
            SocketDataEventDlg handler = MySocketDataEvent;
            if (handler != null)
                handler(o, ea);
        }
        protected virtual void EvokeMySocketData(object o, SocketDataEventArgs ea)
        {
            raise_MySocketDataEvent(o, ea);
        }

        /// <summary>
        /// Concrete hubs decide how each socket-level event turns into identifier-level events.
        /// </summary>
        protected abstract void MySocketCommandHandler(object o, SocketCommandEventArgs ea);

        protected abstract void MySocketControlHandler(object o, SocketControlEventArgs ea);

        protected abstract void MySocketDataHandler(object o, SocketDataEventArgs ea);

        protected abstract void MySocketErrorHandler(object o, SocketErrorEventArgs ea);

        protected abstract void MySocketDebugHandler(object o, SocketDebugEventArgs ea);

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
