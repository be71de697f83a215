using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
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
			foreach (bool hidden in new bool[] { false, true })
			{
				// The on-screen display always on, without a phone: its timer shows it.
				string folder = TestData.NewDataFolder();
				ConfigManager settings = new ConfigManager(null, UrWmpService.VERSION, 6);
				ConfigState cs = settings.GetState();
				// 2 is the value the Always Show item saves.
				cs.OnScreenDisplay = 2;
				cs.OSDStandalone = true;
				settings.SetState(cs);
				// NewDataFolder makes only the home folder, not the program's folder inside it.
				Directory.CreateDirectory(folder);
				Assert.True(settings.WriteConfiguration(Path.Combine(folder, "Config.xml")));

				// The child process inherits XDG_CONFIG_HOME, so it reads the settings just
				// written.
				Process program = StartProgram(hidden ? "/hidden" : "");
				try
				{
					Rectangle screen = Screen.PrimaryScreen.Bounds;
					// The display is found by its geometry in the tree: on a 1920 × 1080 screen
					// "1620x303+". The "+" ends the size before the offset.
					string osd = (screen.Width * 27 / 32) + "x" + (screen.Height * 9 / 32) + "+";
					string expected = hidden ? "IsUnMapped" : "IsViewable", window = null, display = null;
					// Up to 100 tries 100 ms apart, 10 seconds, until both states are as expected.
					for (int i = 0; i < 100 && (window != expected || display != "IsViewable"); i++)
					{
						Thread.Sleep(100);
						// xwininfo prints window names in quotes.
						window = MapState("\"DalteLix\"");
						display = MapState(osd);
					}
					Assert.Equal(expected, window);
					Assert.Equal("IsViewable", display);
				}
				finally
				{
					// Killed in finally, so a failed assertion leaves no program on the display
					// for the next run.
					program.Kill();
					program.WaitForExit();
				}
			}
		}

		/// <summary>
		/// Starts DalteLix.exe in its own process, on a free link port, with the data folder set.
		/// </summary>
		private static Process StartProgram(string arguments)
		{
			// The path is quoted in case it holds spaces.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DalteLix.exe") + "\" " + arguments);
			start.UseShellExecute = false;
			// A free port for each start, so it cannot clash with another program's link.
			start.EnvironmentVariables["DALTELIX_LINK_PORT"] = PhoneClient.FreePort().ToString();
			return Process.Start(start);
		}

		/// <summary>
		/// The map state of the first window whose line in xwininfo's tree holds the text.
		/// </summary>
		private static string MapState(string text)
		{
			foreach (string line in Run("xwininfo", "-root -tree").Split('\n'))
			{
				if (line.Contains(text))
				{
					// The first field of a tree line is the window id.
					string id = line.Trim().Split(' ')[0];
					foreach (string info in Run("xwininfo", "-id " + id).Split('\n'))
					{
						// "Map State: IsViewable" gives "IsViewable".
						if (info.Contains("Map State:")) return info.Split(':')[1].Trim();
					}
				}
			}
			// Null when no window matches yet; the caller keeps polling.
			return null;
		}

		private static string Run(string file, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(file, arguments);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process p = Process.Start(start))
			{
				// Output is read before waiting, so a full pipe cannot stall xwininfo.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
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
			// Written between the two starts; the second must read these values.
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
			// Both clicks are saved at once; the second start reads them back.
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
			// A known 600-second timeout, flushed to the server before the service starts.
			XSetScreenSaver(display, 600, 0, 1, 1);
			XFlush(display);

			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			TestData.TrayItem(service, "Disable Screen Saver").PerformClick();
			XGetScreenSaver(display, out timeout, out interval, out blanking, out exposures);
			// 0 while the setting is on.
			Assert.Equal(0, timeout);

			TestData.TrayItem(service, "Disable Screen Saver").PerformClick();
			XGetScreenSaver(display, out timeout, out interval, out blanking, out exposures);
			// Turning it off restores the 600 set before.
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
			// Truncated XML whose MouseSpeed is not a number.
			File.WriteAllText(path, "<ConfigCollection xmlns=\"urn:DalteLix:config\"><MouseCollection><MouseSpeed>x</MouseSpeed>");
			Assert.False(manager.ReadConfiguration(path));

			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			// The service starts on the defaults instead.
			Assert.Equal(new ConfigState(6).PageSize, service.GetConfigState().PageSize);
			TestData.Exit(service);
			// After the service, the file reads again: it was replaced by readable settings.
			Assert.True(new ConfigManager(null, UrWmpService.VERSION, 6).ReadConfiguration(path));
		}

		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XGetScreenSaver(IntPtr display, out int timeout, out int interval, out int blanking, out int exposures);
		[DllImport("libX11.so.6")] static extern int XSetScreenSaver(IntPtr display, int timeout, int interval, int blanking, int exposures);
	}
}
