using System;
using System.Collections;

using BlueLink.Interface;
using BlueLink.Event.Socket;

namespace DalteLix.Socket
{
	using DalteLix.Interface;
	using DalteLix.Port;
	using DalteLix.Event.Port;
	using DalteLix.Disk;

    /// <summary>
    /// Owns the port services of one socket. Each AddPort wires a servlet and a PortService in, and
    /// every removal path must detach both.
    /// </summary>
    internal class SocketRegistry : SocketMuxer, ISocketRegistry
    {
		const int	C_WAIT_PERIOD = 200;
		const int	C_RETRY = 50;

        ArrayList	PortServiceList = new ArrayList();

        public SocketRegistry( Guid uuid, byte[] cid, UInt32 s ) : base( s )
        {
            // The id bytes are copied so later changes to the caller's array never reach this
            // registry. GetCID hands out a copy for the same reason.
            MyUUID = new Guid( uuid.ToByteArray() );
            MyCID = null;
            if( cid != null )
            {
                MyCID = new byte[cid.Length];
                for( int i=0; i<cid.Length; i++ )
                {
                    MyCID[i] = cid[i];
                }
            }
        }
		public virtual UInt32	GetSID()
		{
			return MySID;
		}

        public virtual byte[]	GetCID()
        {
            if( MyCID == null )
                return null;
            byte[] cids = new byte[MyCID.Length];
            for( int i=0; i<MyCID.Length; i++ )
            {
                cids[i] = MyCID[i];
            }
            return cids;
        }

        public virtual void	Start()
        {
            EvokeSocketControl( this, new SocketControlEventArgs( MySID, SocketControlType.ControlToNewConnect, null ) );
        }

        public virtual void	Clear()
        {
            // Both event attachments are detached before the list is cleared, so no dropped
            // service stays wired in.
            for( int p=0; p<PortServiceList.Count; p++ )
            {
                PortService	ps = (PortService)PortServiceList[p];
                DetachPortService( ps );
                DetachPortServlet( ps.GetPortServlet() );
            }
            PortServiceList.Clear();
        }

        public virtual void	Close()
        {
            // Only established ports are asked to close, but the wait below checks every port for
            // a live connection.
            for( int p=0; p<PortServiceList.Count; p++ )
            {
                if( ((PortService)PortServiceList[p]).IsEstablished() )
                
                    ((PortService)PortServiceList[p]).StartClose();
            }

            // Polls at most C_RETRY times C_WAIT_PERIOD ms, which is 50 × 200 ms = 10 s, blocking
            // the calling thread. Shutdown is raised either way, even if some port never
            // disconnected.
            for( int r=0; r<C_RETRY; r++ )
            {
                bool	all_closed = true;
                for( int p=0; p<PortServiceList.Count; p++ )
                {
                    all_closed = all_closed && !((PortService)PortServiceList[p]).IsConnected();
                }
                
                if( all_closed )
                {
                    Clear();

                    EvokeSocketControl( this, new SocketControlEventArgs( MySID, SocketControlType.ControlToSocketClose, null ) );
                    return;
                }

                // A timed Join on the current thread simply sleeps for the wait period.
                System.Threading.Thread.CurrentThread.Join( C_WAIT_PERIOD );
            }

            Clear();

            EvokeSocketControl( this, new SocketControlEventArgs( MySID, SocketControlType.ControlToSocketClose, null ) );
        }

        public virtual void	ClosePort( int p )
        {
            int		index = -1;

            // If several established services share this LID, the last one found is closed.
            for( int i=0; i<PortServiceList.Count; i++ )
            {
                if( ((PortService)PortServiceList[i]).LID == p && ((PortService)PortServiceList[i]).IsEstablished() )
                {
                    index = i;
                }
            }
            if( index != -1 )
            {
                ((PortService)PortServiceList[index]).StartClose();
                // Waits up to 10 s for shutdown, then removes the port regardless.
                for( int r=0; r<C_RETRY; r++ )
                {
                    if( ((PortService)PortServiceList[index]).IsShutDown() )
                    {
                        RemovePort( p );
                        return;
                    }
                    System.Threading.Thread.CurrentThread.Join( C_WAIT_PERIOD );
                }
                RemovePort( p );
            }
        }

        public virtual void	AddPort( int port, IPortServlet servlet )
        {
            // The servlet is attached before the PortService built on it.
            AttachPortServlet( servlet );
            PortService ps = new PortService( MyUUID, MyCID, MySID, port, servlet );
            AttachPortService( ps );
            PortServiceList.Add( ps );
        }

        public virtual void	RemovePort( int port )
        {
            bool	removed = false;
            // Stops after the first service with a matching LID.
            for( int p=0; p<PortServiceList.Count && !removed; p++ )
            {
                PortService	ps = (PortService)PortServiceList[p];
                if( ps.LID == port )
                {
                    DetachPortService( ps );
                    DetachPortServlet( ps.GetPortServlet() );
                    PortServiceList.RemoveAt( p );
                    removed = true;
                }
            }
            // Logs whenever the list ends up empty, including when no port matched.
            if( PortServiceList.Count == 0 )
            {
                EvokeMyPortDebug( this, new PortDebugEventArgs( MyUUID, MyCID, MySID, 0, 0, PortAddressType.AddressSID, PortDebugType.DebugLog, 0, "All port Closed", null ) );
            }
        }

	    protected virtual void	AttachPortService( IPortService ps )
	    {
		    AttachPortPacket( ps );
	    }
	    protected virtual void	DetachPortService( IPortService ps )
	    {
		    DetachPortPacket( ps );
	    }

        protected virtual void	AttachPortServlet( IPortServlet ps )
        {
            AttachPortCommander( ps );
            AttachPortError( ps );
        }
	    protected virtual void	DetachPortServlet( IPortServlet ps )
	    {
            DetachPortCommander( ps );
            DetachPortError( ps );
        }

	    public override	void	SocketCommandHandler( object o, SocketCommandEventArgs ea )
	    {
	    }

	    public override	void	SocketControlHandler( object o, SocketControlEventArgs ea )
	    {
            switch( ea.ControlType )
            {
            }
	    }

        protected override void	MyPortCommandHandler( object o, PortCommandEventArgs ea )
		{
		}
    }
}
