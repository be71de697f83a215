using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BlueLink.Event.Uuid;
using DalteLix.Event.Port;
using DalteLix.Interface;
using DalteLix.Plugin;
using DalteLix.Port;
using DalteLix.Socket;
using DalteLix.Utils;

namespace DalteLix.Nexus
{
	/// <summary>
	/// The program's end of the phone link. It joins the socket stack through a NexusModule,
	/// asks for the listening socket, gives each connection a SocketRegistry with one port whose
	/// servlet wraps the plugin manager, and keeps the dashboard current on the window's thread.
	/// </summary>
	internal class NexusCommander : INexusCommander, ICustomRegistry, ICustomServlet
	{
		/// <summary>
		/// The service class the phone connects to.
		/// </summary>
		public static readonly Guid SERVICE = new Guid("d48b0508-e374-4f17-904e-4935e67a0742");
		/// <summary>
		/// The port that the phone's packets are addressed to (their destination).
		/// </summary>
		public const int PORT = 1;

		private UrWmpService MyUrWmpService;
		private PluginManager MyPluginManager;
		private NexusModule MyNexusModule;
		private Dictionary<uint, PortServlet> MyPortServlets = new Dictionary<uint, PortServlet>();

		public NexusCommander(UrWmpService bsrv, PluginManager pm)
		{
			MyUrWmpService = bsrv;
			MyPluginManager = pm;
		}

		public event UuidCommandEventDlg NexusCommandEvent;

		public void Start()
		{
			MyNexusModule = new NexusModule();
			MyNexusModule.AddRegistry(SERVICE, this);
			MyNexusModule.AddCommander(this);
			EvokeNexusCommand(new UuidCommandEventArgs(SERVICE, UuidCommandType.CommandToListenSocketCreate, null));
		}

		/// <summary>
		/// Closes every connection, then the listening socket.
		/// </summary>
		public void Stop()
		{
			EvokeNexusCommand(new UuidCommandEventArgs(SERVICE, null, 0, 0, 0, PortAddressType.AddressAll, CommandAdminTab.AdminToClose, null));
			EvokeNexusCommand(new UuidCommandEventArgs(SERVICE, UuidCommandType.CommandToListenSocketToClose, null));
			MyNexusModule.RemoveCommander(this);
		}

		/// <summary>
		/// The settings changed: each connected port passes them on to the plugins.
		/// </summary>
		public void Update()
		{
			List<PortServlet> servlets;
			lock (MyPortServlets)
			{
				servlets = new List<PortServlet>(MyPortServlets.Values);
			}
			foreach (PortServlet ps in servlets)
			{
				ps.Update();
			}
		}

		public ISocketRegistry Create(Guid uuid, byte[] cid, uint s)
		{
			SocketRegistry sr = new SocketRegistry(uuid, cid, s);
			PortServlet ps = (PortServlet)Create();
			lock (MyPortServlets)
			{
				MyPortServlets[s] = ps;
			}
			sr.AddPort(PORT, ps);
			return sr;
		}

		public IPortServlet Create()
		{
			return new PortServlet(MyUrWmpService, MyPluginManager, PacketHandler);
		}

		public void NexusCommandHandler(object o, UuidCommandEventArgs st)
		{
			if (st.CommandType == UuidCommandType.CommandFroListenSocketCreateFailed)
			{
				Console.Error.WriteLine("DalteLix: the phone link could not start listening.");
				return;
			}
			if (st.CommandType != UuidCommandType.CommandSocketTab)
				return;
			DalteLix.Widget.DashBoard dash = MyUrWmpService.GetDashBoard();
			switch (st.SocketTab)
			{
				case CommandSocketTab.SocketCommFroCreated:
					ulong address = 0;
					BluetoothAddress.BytesToULong(st.CID, ref address);
					Post(delegate { dash.Connected = true; dash.Address = address; });
					break;
				case CommandSocketTab.SocketCommFroClosed:
					PortServlet ps;
					int open;
					lock (MyPortServlets)
					{
						if (MyPortServlets.TryGetValue(st.SID, out ps))
							MyPortServlets.Remove(st.SID);
						open = MyPortServlets.Count;
					}
					if (ps != null)
						ps.PortCommandHandler(this, new PortCommandEventArgs(SERVICE, st.CID, st.SID, 0, 0, PortAddressType.AddressSID, PortCommandType.CommandSocketClose, null));
					if (open == 0)
						Post(delegate { dash.Connected = false; });
					break;
			}
		}

		public void NexusErrorHandler(object o, UuidErrorEventArgs st)
		{
		}

		public void NexusDebugHandler(object o, UuidDebugEventArgs st)
		{
		}

		// Each data packet, received or sent, is counted on the dashboard.
		private void PacketHandler(object o, PortDataEventArgs ea)
		{
			DalteLix.Widget.DashBoard dash = MyUrWmpService.GetDashBoard();
			if (ea.DataType == PortDataType.DataReceived)
				Post(delegate { dash.PacketReceived++; });
			else
				Post(delegate { dash.PacketSent++; });
		}

		private void EvokeNexusCommand(UuidCommandEventArgs ea)
		{
			UuidCommandEventDlg eh = NexusCommandEvent;
			if (eh != null)
				eh(this, ea);
		}

		// The dashboard belongs to the window's thread; a window already gone takes nothing.
		private void Post(MethodInvoker m)
		{
			try
			{
				MyUrWmpService.BeginInvoke(m);
			}
			catch (InvalidOperationException)
			{
			}
		}
	}
}
