using System;
using System.IO;
using System.Runtime.InteropServices;
using DalteLix.Config;
using WellaZo.Device;
using Xunit;

namespace DalteLix.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheWindowOrOnlyTheTrayWhenHidden()
		{
			TestData.NewDataFolder();
			UrWmpService normal = new UrWmpService(StartupOption.StartNormal);
			normal.Show();
			Assert.True(normal.Visible);
			Assert.False(normal.GetDashBoard().Connected);
			TestData.Exit(normal);

			UrWmpService hidden = new UrWmpService(StartupOption.StartHidden);
			hidden.Show();
			Assert.False(hidden.Visible);
			Assert.True(hidden.IsHandleCreated);
			TestData.Exit(hidden);
		}

		[Fact]
		public void SettingsAreWrittenAtFirstStartAndReadAtTheNext()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService first = new UrWmpService(StartupOption.StartHidden);
			TestData.Exit(first);
			string path = Path.Combine(folder, "Config.xml");
			Assert.True(File.Exists(path));

			ConfigManager edit = new ConfigManager(null, UrWmpService.VERSION, 6);
			Assert.True(edit.ReadConfiguration(path));
			ConfigState cs = edit.GetState();
			cs.PageSize = 7;
			cs.Password = "secret";
			edit.SetState(cs);
			Assert.True(edit.WriteConfiguration(path));

			UrWmpService second = new UrWmpService(StartupOption.StartHidden);
			Assert.Equal(7, second.GetConfigState().PageSize);
			Assert.Equal("secret", second.GetConfigState().Password);
			TestData.Exit(second);
		}

		[Fact]
		public void TrayToggleIsSavedAndSurvivesRestart()
		{
			TestData.NewDataFolder();
			UrWmpService first = new UrWmpService(StartupOption.StartHidden);
			TestData.TrayItem(first, "Disable Connections").PerformClick();
			TestData.TrayItem(first, "Always Show").PerformClick();
			TestData.Exit(first);

			UrWmpService second = new UrWmpService(StartupOption.StartHidden);
			Assert.True(second.GetConfigState().ConnectionsDisable);
			Assert.Equal(2, second.GetConfigState().OnScreenDisplay);
			Assert.True(TestData.TrayItem(second, "Disable Connections").Checked);
			TestData.Exit(second);
		}

		[Fact]
		public void ScreenSaverIsHeldOffWhileTheSettingIsSet()
		{
			TestData.NewDataFolder();
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			Assert.NotEqual(IntPtr.Zero, display);
			int timeout, interval, blanking, exposures;
			XSetScreenSaver(display, 600, 0, 1, 1);
			XFlush(display);

			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			TestData.TrayItem(service, "Disable Screen Saver").PerformClick();
			XGetScreenSaver(display, out timeout, out interval, out blanking, out exposures);
			Assert.Equal(0, timeout);

			TestData.TrayItem(service, "Disable Screen Saver").PerformClick();
			XGetScreenSaver(display, out timeout, out interval, out blanking, out exposures);
			Assert.Equal(600, timeout);
			TestData.Exit(service);
			XCloseDisplay(display);
		}

		[Fact]
		public void MissingOrMalformedSettingsAreRefusedAndReplacedByTheDefaults()
		{
			string folder = TestData.NewDataFolder();
			ConfigManager manager = new ConfigManager(null, UrWmpService.VERSION, 6);
			Assert.False(manager.ReadConfiguration(Path.Combine(folder, "none.xml")));

			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "Config.xml");
			File.WriteAllText(path, "<ConfigCollection xmlns=\"urn:DalteLix:config\"><MouseCollection><MouseSpeed>x</MouseSpeed>");
			Assert.False(manager.ReadConfiguration(path));

			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			Assert.Equal(new ConfigState(6).PageSize, service.GetConfigState().PageSize);
			TestData.Exit(service);
			Assert.True(new ConfigManager(null, UrWmpService.VERSION, 6).ReadConfiguration(path));
		}

		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XGetScreenSaver(IntPtr display, out int timeout, out int interval, out int blanking, out int exposures);
		[DllImport("libX11.so.6")] static extern int XSetScreenSaver(IntPtr display, int timeout, int interval, int blanking, int exposures);
	}
}
