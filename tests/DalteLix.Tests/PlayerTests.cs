using System.Collections.Generic;
using System.IO;
using DalteLix.Display;
using DalteLix.Media;
using DalteLix.Video;
using Xunit;
using F = DalteLix.Message.Server.PLAYERACTION.FUNCTION;
using S = DalteLix.Message.Server.PLAYERACTION.STEP;

namespace DalteLix.Tests
{
	public class PlayerTests
	{
		// GetCurrentMediaState: play state, volume, mute, shuffle, repeat, rating, position,
		// duration, brightness, contrast, colour, full screen.
		private static int[] State(MediaController mc)
		{
			int[] state = null;
			mc.GetCurrentMediaState(ref state);
			return state;
		}

		private static string Title(MediaController mc)
		{
			string[] info = null;
			mc.GetCurrentMediaInfo(ref info);
			return info[0];
		}

		private static UrWmpService Start(out MediaController mc)
		{
			string playlist = PlayerTestData.Library();
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			mc = service.GetMediaController();
			mc.LoadMedia(playlist);
			return service;
		}

		[Fact]
		public void PlayTogglesPauseStopStopsNextMovesOn()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			Assert.Equal(1, State(mc)[0]);
			Assert.Equal(PlayerTestData.Titles[0], Title(mc));

			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.Equal(2, State(mc)[0]);
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.Equal(1, State(mc)[0]);

			mc.ExecutePlayerAction(F.NEXT, S.INCREASE);
			Assert.Equal(PlayerTestData.Titles[1], Title(mc));
			Assert.Equal(1, State(mc)[0]);

			mc.ExecutePlayerAction(F.STOP, S.NULL);
			Assert.Equal(0, State(mc)[0]);
			TestData.Exit(service);
		}

		[Fact]
		public void LevelsAndSwitchesChangeThePlayerAndTheOSDState()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			OnScreenManager osm = mc.GetOnScreenManager();
			mc.ExecutePlayerAction(F.NEXT, S.INCREASE);
			int[] before = State(mc);

			mc.ExecutePlayerAction(F.VOLUME, S.INCREASE);
			Assert.Equal(before[1] + MediaController.LEVELSTEP, State(mc)[1]);
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(osm));

			mc.ExecutePlayerAction(F.MUTE, S.TOOGLE);
			Assert.Equal(1, State(mc)[2]);
			Assert.Equal(OSDState.Mute, PlayerTestData.OSDStateOf(osm));

			mc.ExecutePlayerAction(F.SHUFFLE, S.TOOGLE);
			Assert.Equal(1, State(mc)[3]);
			Assert.Equal(OSDState.Shuffle, PlayerTestData.OSDStateOf(osm));

			mc.ExecutePlayerAction(F.REPEAT, S.TOOGLE);
			Assert.Equal(1, State(mc)[4]);
			Assert.Equal(OSDState.Repeat, PlayerTestData.OSDStateOf(osm));

			mc.ExecutePlayerAction(F.RATING, S.INCREASE);
			mc.ExecutePlayerAction(F.RATING, S.INCREASE);
			Assert.Equal(2, State(mc)[5]);
			Assert.Equal(OSDState.Rating, PlayerTestData.OSDStateOf(osm));

			int position = State(mc)[6];
			mc.ExecutePlayerAction(F.FORWARD, S.NULL);
			Assert.InRange(State(mc)[6], position + 10, position + 11);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(osm));
			mc.ExecutePlayerAction(F.REWIND, S.NULL);
			Assert.InRange(State(mc)[6], position, position + 1);

			mc.ExecutePlayerAction(F.WINDOW, S.TOOGLE);
			Assert.Equal(1, State(mc)[11]);
			Assert.Equal(new string[] { "Shuffle: On", "Repeat: On", "Mute: On", "Full Screen: On" }, mc.GetPlayerOptions());
			TestData.Exit(service);
		}

		[Fact]
		public void PictureLevelsComeBackAsCurrentFromThePlayer()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			VideoController vc = mc.GetVideoController();
			bool success = false;

			mc.ExecutePlayerAction(F.BRIGHTNESS, S.INCREASE);
			mc.ExecutePlayerAction(F.CONTRAST, S.DECREASE);
			mc.ExecutePlayerAction(F.COLOR, S.INCREASE);
			mc.ExecutePlayerAction(F.COLOR, S.INCREASE);
			Assert.Equal(OSDState.Color, PlayerTestData.OSDStateOf(mc.GetOnScreenManager()));

			Assert.True(PlayerTestData.Pump(() => vc.GetCurrentColor(ref success) == 60, 5));
			Assert.Equal(55, vc.GetCurrentBrightness(ref success));
			Assert.Equal(45, vc.GetCurrentContrast(ref success));
			Assert.True(vc.GetPollActive());
			int[] state = State(mc);
			Assert.Equal(new int[] { 55, 45, 60 }, new int[] { state[8], state[9], state[10] });
			TestData.Exit(service);
		}

		[Fact]
		public void OSDShowsAPlayerChangeWhenEnabledAndNothingWhenOff()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			OnScreenDisplay osd = mc.GetOnScreenManager().GetOnScreenDisplay();

			// Mode on (the default, Show On Change), but no phone and no OSDStandalone.
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.False(PlayerTestData.Pump(() => osd.Visible, 1));

			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.True(PlayerTestData.Pump(() => osd.Visible && osd.BackgroundImage != null, 3));

			TestData.TrayItem(service, "Off").PerformClick();
			Assert.True(PlayerTestData.Pump(() => !osd.Visible, 2));
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.False(PlayerTestData.Pump(() => osd.Visible, 1));

			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			TestData.TrayItem(service, "Always Show").PerformClick();
			service.GetDashBoard().Connected = true;
			Assert.True(PlayerTestData.Pump(() => osd.Visible, 3));
			service.GetDashBoard().Connected = false;
			TestData.Exit(service);
		}

		[Fact]
		public void MediaTypesFileIsWrittenAtFirstStartAndReadBack()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService first = new UrWmpService(StartupOption.StartHidden);
			Assert.True(first.GetMediaController().IsMediaFile("/music/a.mkv"));
			TestData.Exit(first);
			string path = Path.Combine(folder, "MediaTypes.xml");
			Assert.True(File.Exists(path));

			MediaManager mm = new MediaManager(UrWmpService.VERSION);
			Assert.True(mm.ReadConfiguration(path));
			mm.SetMediaTypes(new List<string> { "XYZ", "MP3" });
			Assert.True(mm.WriteConfiguration(path));

			UrWmpService second = new UrWmpService(StartupOption.StartHidden);
			MediaController mc = second.GetMediaController();
			Assert.True(mc.IsMediaFile("/music/a.xyz"));
			Assert.True(mc.IsMediaFile("/music/b.Mp3"));
			Assert.False(mc.IsMediaFile("/music/a.mkv"));
			Assert.False(mc.IsNativeFile("/music/a.xyz"));
			Assert.True(mc.IsNativeFile("/music/b.mp3"));
			TestData.Exit(second);
		}

		[Fact]
		public void StepsHoldLevelsAndPositionWithinTheirBounds()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			for (int i = 0; i < 12; i++) mc.ExecutePlayerAction(F.VOLUME, S.UP);
			Assert.Equal(100, State(mc)[1]);
			for (int i = 0; i < 25; i++) mc.ExecutePlayerAction(F.VOLUME, S.DOWN);
			Assert.Equal(0, State(mc)[1]);
			mc.ExecutePlayerAction(F.VOLUME, S.TOOGLE);
			Assert.Equal(0, State(mc)[1]);

			for (int i = 0; i < 7; i++) mc.ExecutePlayerAction(F.RATING, S.INCREASE);
			Assert.Equal(5, State(mc)[5]);
			mc.ExecutePlayerAction(F.RATING, S.DECREASE);
			Assert.Equal(4, State(mc)[5]);

			mc.ExecutePlayerAction(F.REWIND, S.NULL);
			Assert.Equal(0, State(mc)[6]);

			mc.ExecutePlayerAction(F.SHUFFLE, S.START);
			mc.ExecutePlayerAction(F.SHUFFLE, S.NULL);
			Assert.Equal(1, State(mc)[3]);
			mc.ExecutePlayerAction(F.SHUFFLE, S.STOP);
			Assert.Equal(0, State(mc)[3]);
			mc.TogglePlayerOption(0);
			Assert.Equal(1, State(mc)[3]);
			TestData.Exit(service);
		}

		[Fact]
		public void OSDModeStepsAndPlayerChangesSetTheOSDState()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			OnScreenManager osm = mc.GetOnScreenManager();
			bool success = false;
			Assert.Equal(1, osm.GetOSDMode(ref success));

			mc.ExecutePlayerAction(F.OSD, S.TOOGLE);
			Assert.Equal(2, osm.GetOSDMode(ref success));
			mc.ExecutePlayerAction(F.OSD, S.INCREASE);
			Assert.Equal(2, osm.GetOSDMode(ref success));
			mc.ExecutePlayerAction(F.OSD, S.TOOGLE);
			Assert.Equal(0, osm.GetOSDMode(ref success));
			TestData.TrayItem(service, "Show On Change").PerformClick();
			Assert.Equal(1, osm.GetOSDMode(ref success));

			// A player change shows the play state only while the OSD may show, and not on stop.
			mc.ExecutePlayerAction(F.VOLUME, S.INCREASE);
			osm.MediaControl_PlayerChange(null, new AxRalsaLia._IMediaViewEvents_PlayerChangeEvent(100, 3, 0));
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(osm));
			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			osm.MediaControl_PlayerChange(null, new AxRalsaLia._IMediaViewEvents_PlayerChangeEvent(100, 1, 0));
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(osm));
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(osm));
			mc.ExecutePlayerAction(F.MUTE, S.TOOGLE);
			mc.ExecutePlayerAction(F.UPDATE, S.NULL);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(osm));
			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			TestData.Exit(service);
		}
	}
}
