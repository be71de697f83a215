using System;
using System.Runtime.CompilerServices;

using BlueLink.Event.Socket;
using DalteLix.Event.Port;
using DalteLix.Interface;

namespace DalteLix.Socket
{
    /// <summary>
    /// The event layer of a socket registry. On the socket side it is a BlueLink socket driver:
    /// command, control, data, error and debug events out, and handlers in. On the port side it
    /// hands received packets to the attached port services, takes their packets to send, and
    /// relays commands, errors and debug notices to the attached servlets.
    /// </summary>
    abstract class SocketCore : BlueLink.Interface.ISocketDriver
    {
        // socket side
        public virtual event SocketCommandEventDlg SocketCommandEvent;
        public virtual event SocketControlEventDlg SocketControlEvent;
        public virtual event SocketDataEventDlg SocketDataEvent;
        public virtual event SocketErrorEventDlg SocketErrorEvent;
        public virtual event SocketDebugEventDlg SocketDebugEvent;

        protected virtual void EvokeSocketControl(object o, SocketControlEventArgs ea)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            SocketControlEventDlg eh = SocketControlEvent;
            if (eh != null)
                eh(o, ea);
        }

        protected virtual void EvokeSocketData(object o, SocketDataEventArgs ea)
        {
            SocketDataEventDlg eh = SocketDataEvent;
            if (eh != null)
                eh(o, ea);
        }

        protected virtual void EvokeSocketError(object o, SocketErrorEventArgs ea)
        {
            SocketErrorEventDlg eh = SocketErrorEvent;
            if (eh != null)
                eh(o, ea);
        }

        /// <summary>
        /// These handlers are the inbound half of the socket driver: the socket layer calls them,
        /// and subclasses decide which socket IDs to act on.
        /// </summary>
        public abstract void SocketCommandHandler(object o, SocketCommandEventArgs ea);
        public abstract void SocketControlHandler(object o, SocketControlEventArgs ea);
        public abstract void SocketDataHandler(object o, SocketDataEventArgs ea);

        // port side
        private PortPacketEventDlg mPortPacketEventDlg;
        private PortCommandEventDlg mPortCommandEventDlg;
        private PortErrorEventDlg mPortErrorEventDlg;
        private PortDebugEventDlg mPortDebugEventDlg;

        protected virtual event PortPacketEventDlg MyPortPacketEvent
        {
            // Synchronized add and remove lock on this instance, so concurrent subscriptions
            // cannot lose a handler while the multicast delegate is rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortPacketEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortPacketEventDlg -= value; }
        }

        protected virtual void EvokeMyPortPacket(Object o, PortPacketEventArgs ea)
        {
            // Reading the field without the lock is enough, since a combined delegate cannot
            // change once built.
            PortPacketEventDlg eh = mPortPacketEventDlg;
            if (eh != null)
                eh(o, ea);
        }

        protected abstract void MyPortPacketHandler(Object o, PortPacketEventArgs ea);

        protected virtual event PortCommandEventDlg MyPortCommandEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortCommandEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortCommandEventDlg -= value; }
        }

        protected abstract void MyPortCommandHandler(Object o, PortCommandEventArgs ea);

        protected virtual event PortErrorEventDlg MyPortErrorEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortErrorEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortErrorEventDlg -= value; }
        }

        protected virtual event PortDebugEventDlg MyPortDebugEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortDebugEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortDebugEventDlg -= value; }
        }

        protected virtual void EvokeMyPortDebug(Object o, PortDebugEventArgs ea)
        {
            PortDebugEventDlg eh = mPortDebugEventDlg;
            if (eh != null)
                eh(o, ea);
        }

        // Received packets go out to the port services; the packets they send come back in.
        protected void AttachPortPacket(IPortPacket pp)
        {
            // Both directions are wired together. Attaching the same service twice subscribes it
            // twice, so each packet would reach it twice.
            MyPortPacketEvent += pp.PortPacketHandler;
            pp.PortPacketEvent += MyPortPacketHandler;
        }

        protected void DetachPortPacket(IPortPacket pp)
        {
            // This must remove exactly the pair added by AttachPortPacket. Leaving either
            // subscription in place keeps the service receiving packets or still sending into this
            // registry.
            MyPortPacketEvent -= pp.PortPacketHandler;
            pp.PortPacketEvent -= MyPortPacketHandler;
        }

        protected void AttachPortCommander(IPortCommander pc)
        {
            MyPortCommandEvent += pc.PortCommandHandler;
            pc.PortCommandEvent += MyPortCommandHandler;
        }

        protected void DetachPortCommander(IPortCommander pc)
        {
            MyPortCommandEvent -= pc.PortCommandHandler;
            pc.PortCommandEvent -= MyPortCommandHandler;
        }

        protected void AttachPortError(IPortError pe)
        {
            // Error and debug notices only flow out to the servlet; nothing is subscribed in the
            // reverse direction.
            MyPortErrorEvent += pe.PortErrorHandler;
            MyPortDebugEvent += pe.PortDebugHandler;
        }

        protected void DetachPortError(IPortError pe)
        {
            MyPortErrorEvent -= pe.PortErrorHandler;
            MyPortDebugEvent -= pe.PortDebugHandler;
        }
    }
}
