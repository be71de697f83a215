using System;
using DalteLix.Port;
using DalteLix.Interface;
using DalteLix.Event.Port;
using DalteLix.Event.Plugin;

namespace DalteLix.Port
{
    // constructed PortData and PortController here for much simpler design... DbServer and Socket could also be provided with an
    // implementation from strategy pattern template here. for now only need one // implementation of port servlet here.

    // Stateless server
    // Server Side State
    //  Server State Name
    //  ST_CLOSED                     100
    //  ST_LISTEN                     201   
    //  ST_CON_SYN_RCVD               202
    //  ST_CON_SYNACK_SENT            203
    //  ST_CON_FWDACK_RCVD            204
    //  ST_ESTABLISHED                301
    //  ST_RDIS_FIN_RCVD              401
    //  ST_RDIS_ACK_SENT              402
    //  ST_RDIS_FIN_SENT              403   
    //  ST_RDIS_ACK_RCVD              405
    //  ST_LDIS_FIN_SENT              501   
    //  ST_LDIS01_ACK_RCVD            601
    //  ST_LDIS01_FIN_RCVD            602
    //  ST_LDIS01_ACK_SENT            603
    //  ST_LDIS02_FIN_RCVD            701
    //  ST_LDIS02_ACK_SENT            702
    //  ST_LDIS02_ACK_RCVD            704
    //  ST_INVALID                    801
    //  ST_SHUTDOWN                   901

    internal class SERVER_STATE
    {
        /// <summary>
        /// Equals the 0 that PortPacketHandler uses for both states when no packet was handled, so
        /// no change is reported in that case.
        /// </summary>
        public const int ST_NULL = 0; // Artificial for uninitialized
        public const int ST_CLOSED = 100;

        public const int ST_LISTEN = 201;
        public const int ST_CON_SYN_RCVD = 202;
        public const int ST_CON_SYNACK_SENT = 203;
        public const int ST_CON_FWDACK_RCVD = 204;

        public const int ST_ESTABLISHED = 301;

        public const int ST_RDIS_FIN_RCVD = 401;
        public const int ST_RDIS_ACK_SENT = 402;
        public const int ST_RDIS_FIN_SENT = 403;
        public const int ST_RDIS_ACK_RCVD = 405;

        public const int ST_LDIS_FIN_SENT = 501;
        public const int ST_LDIS01_ACK_RCVD = 601;
        public const int ST_LDIS01_FIN_RCVD = 602;
        public const int ST_LDIS01_ACK_SENT = 603;
        public const int ST_LDIS02_FIN_RCVD = 701;
        public const int ST_LDIS02_ACK_SENT = 702;
        public const int ST_LDIS02_ACK_RCVD = 704;

        public const int ST_INVALID = 801;
        public const int ST_SHUTDOWN = 901;
    }

    /// <summary>
    /// Binds a transport to one servlet and puts it in LISTEN once its identity is set.
    /// </summary>
    internal class PortService : PortTransport, IPortService
    {
        private IPortServlet MyIPortServlet;

        public PortService(Guid uuid, byte[] cid, uint s, int local, IPortServlet ps)
            : base(local)
        {
            // extend the base class first
            MyUUID = new Guid(uuid.ToByteArray());
            MyCID = null;

            // The CID is copied element by element, so later changes to the caller's array cannot
            // change which DataSend requests match.
            if (cid != null)
            {
                MyCID = new byte[cid.Length];
                for (int ite = 0; ite < cid.Length; ite++)
                {
                    MyCID[ite] = cid[ite];
                }
            }

            MySID = s;
            MyIPortServlet = ps;  // used to access app and app->socket stats

            // Add stuff for events
            if (ps != null)
            {
                AddPortServlet(MyIPortServlet);
            }

            // Listen comes last, so a SYN is only accepted after identity and wiring are in place.
            Listen();
        }

        public IPortServlet GetPortServlet()
        {
            return MyIPortServlet;
        }

        protected void AddPortServlet(IPortServlet ps)
        {
            AttachPortData(ps);
            AttachPortControl(ps);
            AttachPortError(ps);
        }

        /// <summary>
        /// Must be given the same servlet passed to AddPortServlet, otherwise nothing is detached.
        /// </summary>
        protected void RemovePortServlet(IPortServlet ps)
        {
            DetachPortData(ps);
            DetachPortControl(ps);
            DetachPortError(ps);
        }
    }

    /// <summary>
    /// The servlet of one connection's port: the port's data goes to the plugin manager, and the
    /// plugins' replies for this connection go back to the port. It raises the plugin commands:
    /// Connected when the port is established, Update when the settings change, and Disconnected
    /// when the port or its socket closes. Each data packet, either way, also goes to the counter.
    /// </summary>
    internal class PortServlet : IPortServlet
    {
        private UrWmpService MyUrWmpService;
        private DalteLix.Plugin.PluginManager MyPluginManager;
        private PortDataEventDlg MyCounter;
        private bool MyConnected = false;
        private bool MyClosed = false;
        private uint MySID;

        public PortServlet(UrWmpService bsrv, DalteLix.Plugin.PluginManager pm, PortDataEventDlg counter)
        {
            MyUrWmpService = bsrv;
            MyPluginManager = pm;
            MyCounter = counter;
            MyPluginManager.PortDataEvent += PluginDataHandler;
        }

        public event PortDataEventDlg PortDataEvent;
        public event PortControlEventDlg PortControlEvent;
        public event PortCommandEventDlg PortCommandEvent;

        public void PortDataHandler(object o, PortDataEventArgs ea)
        {
            if (ea.DataType != PortDataType.DataReceived)
                return;
            MyCounter(this, ea);
            MyPluginManager.PortDataHandler(this, ea);
        }

        // The plugins answer every connection through the one manager; only this one's go on.
        private void PluginDataHandler(object o, PortDataEventArgs ea)
        {
            PortDataEventDlg eh = PortDataEvent;
            if (eh == null || ea.SID != MySID || !MyConnected)
                return;
            MyCounter(this, ea);
            eh(o, ea);
        }

        public void PortControlHandler(object o, PortControlEventArgs ea)
        {
            switch (ea.StateTab)
            {
                case ControlStateTab.StateEstablished:
                    lock (this)
                    {
                        if (MyClosed)
                            return;
                        MySID = ea.SID;
                        MyConnected = true;
                    }
                    Command(PluginCommandType.CommandConnected);
                    break;
                case ControlStateTab.StateShutdown:
                case ControlStateTab.StateInvalid:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// CommandSocketClose: the socket under this port has closed.
        /// </summary>
        public void PortCommandHandler(object o, PortCommandEventArgs ea)
        {
            if (ea.CommandType == PortCommandType.CommandSocketClose)
                Close();
        }

        public void PortErrorHandler(object o, PortErrorEventArgs ea)
        {
        }

        public void PortDebugHandler(object o, PortDebugEventArgs ea)
        {
        }

        public void Update()
        {
            if (MyConnected)
                Command(PluginCommandType.CommandUpdate);
        }

        private void Close()
        {
            bool connected;
            lock (this)
            {
                if (MyClosed)
                    return;
                MyClosed = true;
                connected = MyConnected;
                MyConnected = false;
            }
            MyPluginManager.PortDataEvent -= PluginDataHandler;
            if (connected)
                Command(PluginCommandType.CommandDisconnected);
        }

        private void Command(PluginCommandType ct)
        {
            MyPluginManager.PluginCommandHandler(this, new PluginCommandEventArgs(MyUrWmpService.GetConfigState(), ct));
        }
    }
}
