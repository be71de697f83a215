/*
 * Base for a port: keeps its local and remote IDs and provides five events, a public one for
 * packets and protected ones for data, control, error and debug, each raised by an Evoke method.
 * The attach helpers wire a servlet to the port. Data and control go both ways: the port's events
 * call the servlet's handlers, and the servlet's events call the port's abstract MyPortDataHandler
 * and MyPortControlHandler. Error and debug go only from port to servlet. Subclasses supply those
 * handlers and PortPacketHandler.
 */
using System;
using System.Runtime.CompilerServices;
using DalteLix.Event.Port;
using DalteLix.Interface;
using DalteLix.Port;

namespace DalteLix.Socket
{
    public abstract class PortFactory : IPortPacket
    {
        protected int MyLocalID;
        /// <summary>
        /// Zero until a subclass sets it; PortTransport takes it from the source of the client's
        /// SYN.
        /// </summary>
        protected int MyRemoteID;

        public PortFactory(int local)
        {
            MyLocalID = local;
        }

        public int LID
        {
            get { return MyLocalID; }
        }

        public int RID
        {
            get { return MyRemoteID; }
        }

        private PortPacketEventDlg mPortPacketEventDlg;

        public virtual event PortPacketEventDlg PortPacketEvent
        {
            // Synchronized add and remove lock on the port object itself, the same monitor
            // PortTransport takes with lock(this), so subscribing waits while a packet or a send
            // is being handled.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortPacketEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortPacketEventDlg -= value; }
        }

        protected virtual void EvokePortPacket(Object o, PortPacketEventArgs ea)
        {
            // The handler list is copied first, so a remove on another thread between the null
            // check and the call cannot leave a null delegate. Handlers run on the raising thread
            // in the order added, and an exception from one stops the rest.
            PortPacketEventDlg eh = mPortPacketEventDlg;

            if (eh != null)
            {
                eh(o, ea);
            }
        }

        public abstract void PortPacketHandler(Object o, PortPacketEventArgs ea);

        private PortDataEventDlg mPortDataEventDlg;

        protected virtual event PortDataEventDlg MyPortDataEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortDataEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortDataEventDlg -= value; }
        }

        protected virtual void EvokeMyPortData(Object o, PortDataEventArgs ea)
        {
            PortDataEventDlg eh = mPortDataEventDlg;

            if (eh != null)
            {
                eh(o, ea);
            }
        }

        protected abstract void MyPortDataHandler(Object o, PortDataEventArgs ea);

        private PortControlEventDlg mPortControlEventDlg;

        protected virtual event PortControlEventDlg MyPortControlEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortControlEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortControlEventDlg -= value; }
        }

        protected virtual void EvokeMyPortControl(Object o, PortControlEventArgs ea)
        {
            PortControlEventDlg eh = mPortControlEventDlg;

            if (eh != null)
            {
                eh(o, ea);
            }
        }

        protected abstract void MyPortControlHandler(Object o, PortControlEventArgs ea);

        private PortErrorEventDlg mPortErrorEventDlg;

        protected virtual event PortErrorEventDlg MyPortErrorEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { mPortErrorEventDlg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { mPortErrorEventDlg -= value; }
        }

        protected virtual void EvokeMyPortError(Object o, PortErrorEventArgs ea)
        {
            PortErrorEventDlg eh = mPortErrorEventDlg;

            if (eh != null)
            {
                eh(o, ea);
            }
        }

        private PortDebugEventDlg mPortDebugEventDlg;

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
            {
                eh(o, ea);
            }
        }

        // Helper attach functions for subclasses to wire in the IPort? handlers

        protected void AttachPortData(IPortData pd)
        {
            // factory raises action event when its ports send data(outbound service)
            MyPortDataEvent += pd.PortDataHandler;
            // port data wants received data(inbound service)
            pd.PortDataEvent += MyPortDataHandler;
        }

        /// <summary>
        /// Removes exactly what AttachPortData added; removing a handler that is not attached
        /// changes nothing, while attaching the same servlet twice makes each event reach it twice.
        /// </summary>
        protected void DetachPortData(IPortData pd)
        {
            MyPortDataEvent -= pd.PortDataHandler;
            pd.PortDataEvent -= MyPortDataHandler;
        }

        protected void AttachPortControl(IPortController pc)
        {
            MyPortControlEvent += pc.PortControlHandler;
            pc.PortControlEvent += MyPortControlHandler;
        }

        protected void DetachPortControl(IPortController pc)
        {
            MyPortControlEvent -= pc.PortControlHandler;
            pc.PortControlEvent -= MyPortControlHandler;
        }

        /// <summary>
        /// Error and debug are one way: the servlet gets the port's notices, but the port takes
        /// none from it.
        /// </summary>
        protected void AttachPortError(IPortError pe)
        {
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
