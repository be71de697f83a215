using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DalteLix.Utils;

namespace DalteLix.Tests
{
	/// <summary>
	/// A loopback "phone" for the tests: it connects to the program's link, does the packet
	/// handshake, sends plugin requests in MessageCodex's payload form and reads the decoded
	/// replies. Packets are framed here, not with the program's CommonPacket.
	/// </summary>
	public class PhoneClient : IDisposable
	{
		/// <summary>
		/// The program's port for the phone's packets, and the phone's own.
		/// </summary>
		public const int SERVERPORT = 1;
		public const int PHONEPORT = 7;
		public const int SYN = 0, SYNACK = 1, FWDACK = 2, ADMIN = 530, LOGIN = 2400;

		public class Packet
		{
			public int Destination, Source, Type, Sequence, Acknowledge, Window, More;
			public byte[] Payload;
		}

		public class Reply
		{
			public int PacketType;
			public long Transaction;
			public int Command;
			public int[][] Ints;
			public string[][] Strs;
			public byte[][][] Bytes;
		}

		private TcpClient MyClient;
		private MemoryStream MyInput = new MemoryStream();
		private int MySequence = 100;
		private int MyServerSequence;
		private int MyTransaction;

		/// <summary>
		/// Starts the program, hidden, in a new data folder and on a free link port.
		/// </summary>
		public static UrWmpService StartService()
		{
			TestData.NewDataFolder();
			Environment.SetEnvironmentVariable("DALTELIX_LINK_PORT", FreePort().ToString());
			return new UrWmpService(StartupOption.StartHidden);
		}

		/// <summary>
		/// A loopback port that nothing listens on now.
		/// </summary>
		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>
		/// Connects to the link port the last StartService chose.
		/// </summary>
		public PhoneClient()
		{
			MyClient = new TcpClient();
			MyClient.Connect(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("DALTELIX_LINK_PORT")));
		}

		public IPEndPoint LocalEndPoint
		{
			get { return (IPEndPoint)MyClient.Client.LocalEndPoint; }
		}

		/// <summary>
		/// SYN, then the program's SYNACK, then the ACK that establishes the port; false when no
		/// SYNACK for this SYN comes.
		/// </summary>
		public bool Handshake()
		{
			Send(SYN, MySequence, 0, null);
			Packet synack = Receive(5000);
			if (synack == null || synack.Type != SYNACK || synack.Acknowledge != MySequence + 1)
				return false;
			MyServerSequence = synack.Sequence;
			Send(FWDACK, ++MySequence, MyServerSequence + 1, null);
			return true;
		}

		/// <summary>
		/// A plugin request of the given packet type; the decoded reply, or null when none comes
		/// within the timeout.
		/// </summary>
		public Reply Request(int packetType, int command, int[][] ints, string[][] strs, byte[][][] bytes, int timeout = 5000)
		{
			Send(packetType, ++MySequence, MyServerSequence + 1, Encode(++MyTransaction, command, ints, strs, bytes));
			Packet p = Receive(timeout);
			if (p == null)
				return null;
			MyServerSequence = p.Sequence;
			Reply r = Decode(p.Payload);
			r.PacketType = p.Type;
			return r;
		}

		public Reply Login(string password, int version)
		{
			return Request(ADMIN, LOGIN, new int[][] { new int[] { version } }, new string[][] { new string[] { password } }, null);
		}

		public void Send(int type, int sequence, int acknowledge, byte[] payload)
		{
			SendBytes(Frame(SERVERPORT, PHONEPORT, type, sequence, acknowledge, 10, 0, payload));
		}

		public void SendBytes(byte[] data)
		{
			MyClient.GetStream().Write(data, 0, data.Length);
		}

		/// <summary>
		/// The next packet from the program, or null after the timeout. The window's messages are
		/// pumped meanwhile, since the plugins answer on the window's thread.
		/// </summary>
		public Packet Receive(int timeout)
		{
			Packet p = null;
			Pump(delegate
			{
				NetworkStream stream = MyClient.GetStream();
				if (stream.DataAvailable)
				{
					byte[] buffer = new byte[4096];
					MyInput.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));
				}
				p = TakePacket();
				return p != null;
			}, timeout);
			return p;
		}

		private Packet TakePacket()
		{
			byte[] data = MyInput.ToArray();
			if (data.Length < 40)
				return null;
			int count = Change.GetIntNetBytes(data, 28);
			if (data.Length < 44 + count)
				return null;
			Packet p = new Packet();
			p.Destination = Change.GetIntNetBytes(data, 0);
			p.Source = Change.GetIntNetBytes(data, 4);
			p.Type = Change.GetIntNetBytes(data, 12);
			p.Sequence = Change.GetIntNetBytes(data, 16);
			p.Acknowledge = Change.GetIntNetBytes(data, 20);
			p.Window = Change.GetIntNetBytes(data, 24);
			p.More = Change.GetIntNetBytes(data, 32);
			p.Payload = new byte[count];
			Array.Copy(data, 40, p.Payload, 0, count);
			MyInput = new MemoryStream();
			MyInput.Write(data, 44 + count, data.Length - 44 - count);
			return p;
		}

		public void Close()
		{
			MyClient.Close();
		}

		/// <summary>
		/// Closes, and waits until the program has seen the link close; an Exit while a port is
		/// still open waits for it to close first.
		/// </summary>
		public bool Close(UrWmpService service)
		{
			Close();
			return Pump(() => !service.GetDashBoard().Connected);
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// A packet: ten header ints (destination, source, random, type, sequence, acknowledge,
		/// window, count, more, and the hash of the nine before it), the payload, and the random
		/// again; all ints big-endian.
		/// </summary>
		public static byte[] Frame(int destination, int source, int type, int sequence, int acknowledge, int window, int more, byte[] payload)
		{
			payload = payload ?? new byte[0];
			int random = new Random().Next();
			int[] header = { destination, source, random, type, sequence, acknowledge, window, payload.Length, more, 0 };
			for (int i = 0; i < 9; i++)
			{
				for (int shift = 24; shift >= 0; shift -= 8)
					header[9] = 31 * header[9] + (sbyte)(header[i] >> shift);
			}
			byte[] data = new byte[44 + payload.Length];
			for (int i = 0; i < 10; i++)
				Change.SetIntNetBytes(data, 4 * i, header[i]);
			payload.CopyTo(data, 40);
			Change.SetIntNetBytes(data, 40 + payload.Length, random);
			return data;
		}

		/// <summary>
		/// A request payload: the transaction id as two ints, the command, then the arrays.
		/// </summary>
		public static byte[] Encode(long transaction, int command, int[][] ints, string[][] strs, byte[][][] bytes)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(IPAddress.HostToNetworkOrder((int)(transaction >> 32)));
			bw.Write(IPAddress.HostToNetworkOrder((int)transaction));
			bw.Write(IPAddress.HostToNetworkOrder(command));
			Change.SetIntArray2NetBytes(bw, ints);
			Change.SetStringArray2NetBytes(bw, strs);
			Change.SetByteArray3NetBytes(bw, bytes);
			return ms.ToArray();
		}

		public static Reply Decode(byte[] payload)
		{
			BinaryReader br = new BinaryReader(new MemoryStream(payload));
			Reply r = new Reply();
			int upper = IPAddress.NetworkToHostOrder(br.ReadInt32());
			r.Transaction = Change.ToLong(upper, IPAddress.NetworkToHostOrder(br.ReadInt32()));
			r.Command = IPAddress.NetworkToHostOrder(br.ReadInt32());
			bool ok = false;
			r.Ints = Change.GetIntArray2NetBytes(br, ref ok);
			r.Strs = Change.GetStringArray2NetBytes(br, ref ok);
			r.Bytes = Change.GetByteArray3NetBytes(br, ref ok);
			return r;
		}

		/// <summary>
		/// Pumps the window's messages until done() holds or the timeout passes.
		/// </summary>
		public static bool Pump(Func<bool> done, int timeout = 5000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(timeout);
			while (!done())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}
	}
}
