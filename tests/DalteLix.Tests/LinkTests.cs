using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CytaNor.Protocol;
using DalteLix.Message.Mobile;
using DalteLix.Widget;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The phone link from the program's start: a loopback phone connects, logs in and closes.
	/// </summary>
	public class LinkTests
	{
		[Fact]
		public void PhoneConnectsAndTheDashboardShowsItUntilTheLinkCloses()
		{
			UrWmpService service = PhoneClient.StartService();
			DashBoard dash = service.GetDashBoard();
			PhoneClient phone = new PhoneClient();
			Assert.True(phone.Handshake());
			Assert.True(PhoneClient.Pump(() => dash.Connected));

			IPEndPoint local = phone.LocalEndPoint;
			Assert.Equal((0x7F000001UL << 16) | (uint)local.Port, dash.Address);
			FieldInfo name = typeof(DashBoard).GetField("MyDeviceName", BindingFlags.NonPublic | BindingFlags.Instance);
			// The name arrives after the link does, so this is polled.
			Assert.True(PhoneClient.Pump(() => local.ToString() == (string)name.GetValue(dash)));
			// A device's record, once disposed, is gone: a second Dispose frees nothing.
			BluetoothDevice device = BluetoothScanner.ScanConnected().First(d => d.GetAddress() == dash.Address);
			device.Dispose();
			Assert.Null(device.GetName());
			device.Dispose();

			Assert.True(phone.Close(service));
			TestData.Exit(service);
		}

		[Fact]
		public void LoginIsAnsweredWithTheWaitPeriodOrRefusedWithItsCause()
		{
			UrWmpService service = PhoneClient.StartService();
			PhoneClient phone = new PhoneClient();
			Assert.True(phone.Handshake());

			PhoneClient.Reply accepted = phone.Login(service.GetConfigState().Password, UrWmpService.VERSION);
			// A login is answered on packet type 400. 1600 accepts it and carries the wait period.
			Assert.Equal(400, accepted.PacketType);
			Assert.Equal(1600, accepted.Command);
			Assert.Equal(service.GetConfigState().WaitPeriod, accepted.Ints[ADMINSTATE.INTS.PARM][ADMINSTATE.INTS.PARMS.WAITPERIOD]);

			PhoneClient.Reply wrong = phone.Login("not the password", UrWmpService.VERSION);
			Assert.Equal(1100, wrong.Command);
			Assert.Equal(ADMINBREAK.CAUSE.PASSWORD, wrong.Ints[ADMINBREAK.INTS.PARM][ADMINBREAK.INTS.PARMS.CAUSE]);

			// The tray item turns connections off for the next login on this same link.
			TestData.TrayItem(service, "Disable Connections").PerformClick();
			PhoneClient.Reply disabled = phone.Login(service.GetConfigState().Password, UrWmpService.VERSION);
			Assert.Equal(1100, disabled.Command);
			Assert.Equal(ADMINBREAK.CAUSE.DISABLED, disabled.Ints[ADMINBREAK.INTS.PARM][ADMINBREAK.INTS.PARMS.CAUSE]);

			phone.Close(service);
			TestData.Exit(service);
		}

		[Fact]
		public void DashBoardCountsTheDataPacketsEachWay()
		{
			UrWmpService service = PhoneClient.StartService();
			DashBoard dash = service.GetDashBoard();
			PhoneClient phone = new PhoneClient();
			Assert.True(phone.Handshake());
			Assert.True(PhoneClient.Pump(() => dash.Connected));
			Assert.Equal(0UL, dash.PacketReceived);

			Assert.NotNull(phone.Login(service.GetConfigState().Password, UrWmpService.VERSION));
			// An empty password is still answered, so it counts in both directions.
			Assert.NotNull(phone.Login("", UrWmpService.VERSION));
			// A command the admin plugin takes without an answer counts one way only.
			Assert.Null(phone.Request(PhoneClient.ADMIN, 1, null, null, null, 500));
			// Three received (two logins and the command) and two sent (the two answers).
			Assert.True(PhoneClient.Pump(() => dash.PacketReceived == 3 && dash.PacketSent == 2));

			phone.Close(service);
			TestData.Exit(service);
		}

		[Fact]
		public void AnInvalidPacketIsDroppedAndTheNextIsRead()
		{
			UrWmpService service = PhoneClient.StartService();
			PhoneClient phone = new PhoneClient();
			byte[] spoilt = PhoneClient.Frame(PhoneClient.SERVERPORT, PhoneClient.PHONEPORT, PhoneClient.SYN, 50, 0, 10, 0, null);
			// One flipped bit spoils the SYN's hash. The server drops it, and the handshake
			// afterwards still succeeds.
			spoilt[39] ^= 1;
			phone.SendBytes(spoilt);
			// Gives the server time to read and drop the spoilt packet before the real handshake.
			Thread.Sleep(300);
			Assert.True(phone.Handshake());
			Assert.NotNull(phone.Login(service.GetConfigState().Password, UrWmpService.VERSION));
			phone.Close(service);
			TestData.Exit(service);
		}

		[Fact]
		public void ExitClosesTheListeningSocketSoTheNextStartCanBindIt()
		{
			UrWmpService first = PhoneClient.StartService();
			TestData.Exit(first);
			// With the first service gone, nothing listens, so connecting throws.
			Assert.Throws<SocketException>(() => new PhoneClient());

			// Started directly, not through StartService, on the port the first service released.
			UrWmpService second = new UrWmpService(StartupOption.StartHidden);
			PhoneClient phone = new PhoneClient();
			Assert.True(phone.Handshake());
			phone.Close(second);
			TestData.Exit(second);
		}
	}
}
