using System;
using System.Collections.Generic;
using System.Threading;
using BlueLink.Base;
using DalteLix.Comm.Admin;
using DalteLix.Config;
using DalteLix.Event.Plugin;
using DalteLix.Event.Port;
using DalteLix.Message;
using DalteLix.Message.Mobile;
using DalteLix.Port;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The rules the phone link rests on: packet framing, the port's sequence checks, the message
	/// codec, and the login's answers.
	/// </summary>
	public class LinkRuleTests
	{
		[Fact]
		public void CommonPacketIsFramedAcrossSplitReadsAndRefusedWithABadHash()
		{
			// Arguments: destination, source, type, sequence, acknowledge, window, more, payload.
			// The count is the payload's length, 3.
			byte[] first = PhoneClient.Frame(1, 7, 530, 12, 34, 10, 1, new byte[] { 5, 6, 7 });
			byte[] second = PhoneClient.Frame(1, 7, 3, 13, 34, 10, 0, null);
			byte[] both = new byte[first.Length + second.Length];
			first.CopyTo(both, 0);
			second.CopyTo(both, first.Length);

			// One byte a read: only the last byte of the first packet completes it, and it comes
			// with four bytes of the next, which overflow.
			CommonPacket cp = new CommonPacket();
			byte[] extra = null;
			bool valid = false;
			// Each call feeds one byte. Every call short of the packet's last byte returns false.
			for (int i = 0; i < first.Length - 1; i++)
				Assert.False(cp.ConstructPacket(both, i, 1, ref extra, ref valid));
			// Five bytes: the first packet's last byte and four of the second. The four come back
			// in extra.
			Assert.True(cp.ConstructPacket(both, first.Length - 1, 5, ref extra, ref valid));
			Assert.True(valid);
			Assert.Equal(new int[] { 1, 7, 530, 12, 34, 10, 3, 1 }, new int[] { cp.GetDestination(), cp.GetSource(),
				cp.GetPacketType(), cp.GetSequence(), cp.GetAcknowledge(), cp.GetWindow(), cp.GetCount(), cp.GetMore() });
			Assert.Equal(new byte[] { 5, 6, 7 }, cp.GetPayLoad());
			Assert.Equal(4, extra.Length);

			CommonPacket next = new CommonPacket();
			// The four leftover bytes alone are not a packet. The rest of the second packet, from
			// its fifth byte, completes it.
			Assert.False(next.ConstructPacket(extra, 0, extra.Length, ref extra, ref valid));
			Assert.True(next.ConstructPacket(both, first.Length + 4, second.Length - 4, ref extra, ref valid));
			Assert.True(valid);
			Assert.Equal(3, next.GetPacketType());
			// With no payload, GetPayLoad is null, not an empty array.
			Assert.Null(next.GetPayLoad());

			// A changed header field no longer matches the hash.
			second[19] ^= 1;
			CommonPacket spoilt = new CommonPacket();
			// A complete packet with a bad hash still returns true. Only valid turns false.
			Assert.True(spoilt.ConstructPacket(second, 0, second.Length, ref extra, ref valid));
			Assert.False(valid);
		}

		[Fact]
		public void PortTransportTakesOnlyTheNextSequenceNumber()
		{
			Guid service = Guid.NewGuid();
			byte[] cid = { 1, 2, 3, 4, 5, 6 };
			List<CommonPacket> sent = new List<CommonPacket>();
			PortService port = new PortService(service, cid, 9, 1, null);
			port.PortPacketEvent += (o, ea) => sent.Add(ea.Packet);

			// Type 0 with sequence 100 opens the port. The answer is type 1 acknowledging 100 + 1
			// = 101.
			Receive(port, service, cid, 0, 100, 0);
			CommonPacket synack = sent[0];
			Assert.Equal(1, synack.GetPacketType());
			Assert.Equal(101, synack.GetAcknowledge());
			// Type 2 with the next sequence, 101, acknowledging the SYNACK's sequence + 1,
			// completes the handshake.
			Receive(port, service, cid, 2, 101, synack.GetSequence() + 1);
			Assert.True(port.IsEstablished());

			// A reply goes out only to the port it names: UUID, CID, LID and RID.
			DataSend(port, new PortDataEventArgs(service, new byte[] { 1, 2, 3, 4, 5, 6 }, 9, 7, 1, 400, null, 0, null));
			DataSend(port, new PortDataEventArgs(service, new byte[] { 1, 2, 3, 4, 5, 0 }, 9, 7, 1, 400, null, 0, null));
			DataSend(port, new PortDataEventArgs(service, cid, 9, 8, 1, 400, null, 0, null));
			Assert.Equal(2, sent.Count);
			// The first data packet takes the sequence after the SYNACK's.
			Assert.Equal(synack.GetSequence() + 1, sent[1].GetSequence());

			// Sequence 102, the one after 101, is taken and the port stays open.
			Receive(port, service, cid, 530, 102, synack.GetSequence() + 2);
			Assert.True(port.IsEstablished());

			// A second sender while the first packet goes out: the packet numbered first leaves
			// first.
			PortDataEventArgs reply = new PortDataEventArgs(service, cid, 9, 7, 1, 400, null, 0, null);
			List<int> order = new List<int>();
			bool first = true;
			port.PortPacketEvent += (o, ea) =>
			{
				if (first)
				{
					first = false;
					// If the second packet reached this handler during the join, it would be
					// recorded first and the order check would fail. The 500 ms bound keeps the
					// test from hanging meanwhile.
					Thread other = new Thread(() => DataSend(port, reply));
					other.Start();
					other.Join(500);
				}
				// Both senders' threads add here.
				lock (order) order.Add(ea.Packet.GetSequence());
			};
			DataSend(port, reply);
			Assert.True(SpinWait.SpinUntil(() => order.Count == 2, 2000));
			Assert.Equal(new[] { synack.GetSequence() + 2, synack.GetSequence() + 3 }, order);

			// An older acknowledgement with a closed window leaves the next sequence past the
			// limit: nothing more is sent.
			Receive(port, service, cid, 530, 103, synack.GetSequence() + 2, 0);
			DataSend(port, reply);
			// Four sent: the SYNACK, one reply and the two from the race. The send after the
			// closed window adds none.
			Assert.Equal(4, sent.Count);

			// Sequence 105 skips the expected 104, so the port turns invalid.
			Receive(port, service, cid, 530, 105, synack.GetSequence() + 4);
			Assert.True(port.IsInvalid());

			// The handshake's ACK must acknowledge the SYNACK's own sequence.
			PortService other = new PortService(service, cid, 9, 1, null);
			other.PortPacketEvent += (o, ea) => sent.Add(ea.Packet);
			Receive(other, service, cid, 0, 100, 0);
			// This acknowledges one past the + 1 that the first port's handshake used.
			Receive(other, service, cid, 2, 101, sent[sent.Count - 1].GetSequence() + 2);
			Assert.True(other.IsInvalid());
		}

		/// <summary>
		/// A signature that leaves a layer unset matches any value there. One that sets a layer
		/// must match it.
		/// </summary>
		[Fact]
		public void SignatureIsRecipientWhereItHoldsTheLayersTheOtherFillsIn()
		{
			Guid g = Guid.NewGuid();
			Signature port = new Signature(2, 3, 4, 5, g);
			Assert.True(port.IsRecipentOf(new Signature()));
			Assert.True(port.IsRecipentOf(new Signature(g)));
			Assert.True(port.IsRecipentOf(new Signature(4, 5, g)));
			Assert.True(port.IsRecipentOf(new Signature(port)));
			Assert.False(port.IsRecipentOf(new Signature(2, 9, 4, 5, g)));
			Assert.False(port.IsRecipentOf(new Signature(Guid.NewGuid())));
			Assert.True(port.Equals(new Signature(2, 3, 4, 5, g)));
		}

		[Fact]
		public void MessageCodexRoundTripsAndNotifiesOnlyWhenThereIsAnAnswer()
		{
			// A transaction above 32 bits checks that the id round-trips whole. The null inner
			// ints array and "wört" check their encoding.
			byte[] request = PhoneClient.Encode(0x1FFFFFFFFL, 42, new int[][] { new int[] { 1, 2 }, null },
				new string[][] { new string[] { "pass", "wört" } }, new byte[][][] { new byte[][] { new byte[] { 9 } } });
			long tid = 0;
			int cmd = 0;
			string[][] strs = null;
			MessageHandlerDlg answer = delegate (long t, int c, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in,
				ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
			{
				tid = t;
				cmd = c;
				strs = strs_in;
				// The out values start cleared: command 0 and no ints.
				Assert.Equal(0, cmd_out);
				Assert.Null(ints_out);
				cmd_out = 77;
				ints_out = ints_in;
				bytes_out = bytes_in;
				return true;
			};
			byte[] reply = null;
			bool notify = false;
			Assert.True(MessageCodex.Execute(request, ref reply, answer, ref notify));
			Assert.True(notify);
			Assert.Equal(0x1FFFFFFFFL, tid);
			Assert.Equal(42, cmd);
			Assert.Equal("wört", strs[0][1]);
			PhoneClient.Reply r = PhoneClient.Decode(reply);
			Assert.Equal(0x1FFFFFFFFL, r.Transaction);
			Assert.Equal(77, r.Command);
			Assert.Equal(new int[] { 1, 2 }, r.Ints[0]);
			// strs_out was left null, so the reply carries no strings.
			Assert.Null(r.Strs);
			Assert.Equal(new byte[] { 9 }, r.Bytes[0][0]);

			// Nothing built and no async answer: nothing to send. An async answer alone is sent;
			// a handler that fails sends nothing, whatever it built.
			Assert.False(Notifies(request, true, false, false));
			Assert.True(Notifies(request, true, true, false));
			Assert.False(Notifies(request, false, true, true));
			// Execute refuses this buffer and clears notify, which was true from the call before.
			Assert.False(MessageCodex.Execute(new byte[] { 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0, 9 }, ref reply, answer, ref notify));
			Assert.False(notify);
		}

		[Fact]
		public void LoginRefusesAnOlderVersionAndWhileDisabledRefusesAll()
		{
			ConfigState cs = new ConfigState(6);
			cs.Version = 3;
			cs.Password = "pw";
			AdminLoginExec login = new AdminLoginExec(null);
			// Connected hands the login the config state: version 3 and password "pw".
			login.PluginCommandHandler(null, new PluginCommandEventArgs(cs, PluginCommandType.CommandConnected));

			// Version 2, older than 3, is broken off with cause VERSION. Version 4, newer, is
			// accepted with the wait period.
			Assert.Equal(new int[] { 1100, ADMINBREAK.CAUSE.VERSION }, Login(login, "pw", 2));
			Assert.Equal(new int[] { 1600, cs.WaitPeriod }, Login(login, "pw", 4));

			cs.ConnectionsDisable = true;
			// Update passes the disabled flag on. With it set, any login, even with a wrong
			// password, gets cause DISABLED.
			login.PluginCommandHandler(null, new PluginCommandEventArgs(cs, PluginCommandType.CommandUpdate));
			Assert.Equal(new int[] { 1100, ADMINBREAK.CAUSE.DISABLED }, Login(login, "wrong", 2));

			int cmd_out = 0;
			int[][] ints_out = null;
			string[][] strs_out = null;
			byte[][][] bytes_out = null;
			bool respond = false;
			// With no strings at all, Call returns false and sends no answer.
			Assert.False(login.Call(new int[][] { new int[] { 3 } }, null, null, ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref respond));
			Assert.False(respond);
		}

		private static int[] Login(AdminLoginExec login, string password, int version)
		{
			int cmd_out = 0;
			int[][] ints_out = null;
			string[][] strs_out = null;
			byte[][][] bytes_out = null;
			bool respond = false;
			Assert.True(login.Call(new int[][] { new int[] { version } }, new string[][] { new string[] { password } }, null,
				ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref respond));
			Assert.True(respond);
			// The answer's first int: the cause on a break, the wait period on 1600.
			return new int[] { cmd_out, ints_out[0][0] };
		}

		private static bool Notifies(byte[] request, bool result, bool async, bool build)
		{
			MessageHandlerDlg handler = delegate (long t, int c, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in,
				ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
			{
				async_respond = async;
				if (build)
					strs_out = strs_in;
				return result;
			};
			byte[] reply = null;
			bool notify = false;
			Assert.Equal(result, MessageCodex.Execute(request, ref reply, handler, ref notify));
			return notify;
		}

		/// <summary>
		/// The window defaults to 10, the value the sent packets above also use.
		/// </summary>
		private static void Receive(PortService port, Guid service, byte[] cid, int type, int sequence, int acknowledge, int window = 10)
		{
			CommonPacket cp = new CommonPacket();
			cp.SetData(1, 7, type, sequence, acknowledge, window, 0, (byte[])null);
			port.PortPacketHandler(null, new PortPacketEventArgs(service, cid, 9, PortPacketType.PacketReceived, cp));
		}

		private static void DataSend(PortService port, PortDataEventArgs ea)
		{
			// What a servlet's PortDataEvent would hand to the port.
			typeof(PortTransport).GetMethod("MyPortDataHandler", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(port, new object[] { null, ea });
		}
	}
}
