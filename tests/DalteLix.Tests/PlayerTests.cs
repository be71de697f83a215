using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DalteLix.Display;
using DalteLix.Media;
using DalteLix.Message.Mobile;
using WellaZo.Device;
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

		private static UrWmpService Start(out MediaController mc)
		{
			// The library is set before the data folder, and both before the service is made.
			string playlist = PlayerTestData.Library();
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			mc = service.GetMediaController();
			mc.LoadMedia(playlist);
			return service;
		}

		[Fact]
		public void OSDShowsAPlayerChangeWhenEnabledAndNothingWhenOff()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			OnScreenDisplay osd = mc.GetOnScreenManager().GetOnScreenDisplay();

			// Mode on (the default, Show On Change), but no phone and no OSDStandalone.
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			// Without a phone or OSDStandalone the window stays hidden for the whole second.
			Assert.False(PlayerTestData.Pump(() => osd.Visible, 1));

			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			// The centre pixel must not be black, so the window has been drawn, not only mapped.
			Assert.True(PlayerTestData.Pump(() => osd.Visible && MouseTests.ScreenColor(new Point(osd.Left + osd.Width / 2, osd.Top + osd.Height / 2)) != Color.Black.ToArgb(), 3));

			TestData.TrayItem(service, "Off").PerformClick();
			// Off hides a shown window within 2 seconds.
			Assert.True(PlayerTestData.Pump(() => !osd.Visible, 2));
			// Showing the hidden window succeeds; a range of fewer steps than dots is drawn too.
			Assert.True(ScreenController.ShowWindow(osd.Handle, false));
			osd.Hide();
			// Five of ten steps.
			Assert.True(osd.DrawRange("VOLUME", 5, 10));
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.False(PlayerTestData.Pump(() => osd.Visible, 1));

			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			TestData.TrayItem(service, "Always Show").PerformClick();
			// With Always Show and a connected dashboard the window shows without any player
			// action.
			service.GetDashBoard().Connected = true;
			Assert.True(PlayerTestData.Pump(() => osd.Visible, 3));
			// Reset before exit, so the next start does not begin connected.
			service.GetDashBoard().Connected = false;
			TestData.Exit(service);
		}

		[Fact]
		public void MediaTypesFileIsWrittenAtFirstStartAndReadBack()
		{
			string folder = TestData.NewDataFolder();
			UrWmpService first = new UrWmpService(StartupOption.StartHidden);
			// The first start's default types include mkv.
			Assert.True(first.GetMediaController().IsMediaFile("/music/a.mkv"));
			TestData.Exit(first);
			string path = Path.Combine(folder, "MediaTypes.xml");
			Assert.True(File.Exists(path));

			MediaManager mm = new MediaManager(UrWmpService.VERSION);
			Assert.True(mm.ReadConfiguration(path));
			// Only XYZ and MP3 remain in the file the next start reads.
			mm.SetMediaTypes(new List<string> { "XYZ", "MP3" });
			Assert.True(mm.WriteConfiguration(path));

			UrWmpService second = new UrWmpService(StartupOption.StartHidden);
			MediaController mc = second.GetMediaController();
			Assert.True(mc.IsMediaFile("/music/a.xyz"));
			// Extensions match regardless of case.
			Assert.True(mc.IsMediaFile("/music/b.Mp3"));
			Assert.False(mc.IsMediaFile("/music/a.mkv"));
			// XYZ counts as a media file but not a native one; MP3 is both.
			Assert.False(mc.IsNativeFile("/music/a.xyz"));
			Assert.True(mc.IsNativeFile("/music/b.mp3"));
			TestData.Exit(second);
		}

		[Fact]
		public void StepsHoldLevelsAndPositionWithinTheirBounds()
		{
			MediaController mc;
			UrWmpService service = Start(out mc);
			// Twelve steps up stop at 100, twenty-five down at 0; TOOGLE leaves volume at 0.
			for (int i = 0; i < 12; i++) mc.ExecutePlayerAction(F.VOLUME, S.UP);
			Assert.Equal(100, State(mc)[1]);
			for (int i = 0; i < 25; i++) mc.ExecutePlayerAction(F.VOLUME, S.DOWN);
			Assert.Equal(0, State(mc)[1]);
			mc.ExecutePlayerAction(F.VOLUME, S.TOOGLE);
			Assert.Equal(0, State(mc)[1]);

			// Seven steps stop at the ceiling of 5; one step down gives 4.
			for (int i = 0; i < 7; i++) mc.ExecutePlayerAction(F.RATING, S.INCREASE);
			Assert.Equal(5, State(mc)[5]);
			mc.ExecutePlayerAction(F.RATING, S.DECREASE);
			Assert.Equal(4, State(mc)[5]);

			// REWIND at the start stops at 0, not below.
			mc.ExecutePlayerAction(F.REWIND, S.NULL);
			Assert.Equal(0, State(mc)[6]);

			// START turns shuffle on and NULL leaves it; STOP turns it off, and option 0 toggles
			// it back on.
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
			// The default mode is 1, the one the Show On Change item sets.
			Assert.Equal(1, osm.GetOSDMode(ref success));

			// TOOGLE goes 1 → 2 → 0; INCREASE leaves 2.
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
			// With the OSD not allowed to show, this event leaves the Volume state set above.
			osm.MediaControl_PlayerChange(null, new AxRalsaLia._IMediaViewEvents_PlayerChangeEvent(100, 3, 0));
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(osm));
			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			// Even with the OSD allowed, this event leaves Volume.
			osm.MediaControl_PlayerChange(null, new AxRalsaLia._IMediaViewEvents_PlayerChangeEvent(100, 1, 0));
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(osm));
			mc.ExecutePlayerAction(F.PLAY, S.NULL);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(osm));
			mc.ExecutePlayerAction(F.MUTE, S.TOOGLE);
			mc.ExecutePlayerAction(F.UPDATE, S.NULL);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(osm));
			// The second click puts the setting back.
			TestData.TrayItem(service, "OSD Without Phone").PerformClick();
			TestData.Exit(service);
		}

		[Fact]
		public void PlayerStateCarriesTheModeStateAndInfoAndRefusesWrongLengths()
		{
			int cmd = 0;
			int[][] ints = null;
			string[][] strs = null;
			byte[][][] bytes = null;
			// Arrays of exactly the expected lengths; Encode keeps these arrays themselves, not
			// copies, and leaves bytes null.
			int[] state = new int[PLAYERSTATE.INTS.STATES.LENGTH];
			string[] info = new string[PLAYERSTATE.STRS.INFOS.LENGTH];
			Assert.True(PlayerState.Encode(ref cmd, ref ints, ref strs, ref bytes, PLAYERSTATE.MODE.UPDATE, null, state, info));
			Assert.Equal(1400, cmd);
			Assert.Equal(new int[] { PLAYERSTATE.MODE.UPDATE }, ints[PLAYERSTATE.INTS.PARM]);
			Assert.Same(state, ints[PLAYERSTATE.INTS.STATE]);
			Assert.Same(info, strs[PLAYERSTATE.STRS.INFO]);
			Assert.Null(bytes);

			// A state one short fails and clears ints to null.
			Assert.False(PlayerState.Encode(ref cmd, ref ints, ref strs, ref bytes, 0, null, new int[PLAYERSTATE.INTS.STATES.LENGTH - 1], info));
			Assert.Null(ints);
			Assert.False(PlayerState.Encode(ref cmd, ref ints, ref strs, ref bytes, 0, null, state, new string[PLAYERSTATE.STRS.INFOS.LENGTH + 1]));
			// A mode equal to MODE.LENGTH is out of range and fails.
			Assert.False(PlayerState.Encode(ref cmd, ref ints, ref strs, ref bytes, PLAYERSTATE.MODE.LENGTH, null, state, info));
			Assert.False(PlayerState.Encode(ref cmd, ref ints, ref strs, ref bytes, 0, null, null, info));
		}
	}
}
