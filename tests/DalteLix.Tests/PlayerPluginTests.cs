using System;
using System.Drawing;
using DalteLix.Config;
using DalteLix.Display;
using DalteLix.Media;
using DalteLix.Message.Mobile;
using DalteLix.Video;
using Xunit;
using F = DalteLix.Message.Server.PLAYERACTION.FUNCTION;
using S = DalteLix.Message.Server.PLAYERACTION.STEP;
using ST = DalteLix.Message.Mobile.PLAYERSTATE.INTS.STATES;
using IN = DalteLix.Message.Mobile.PLAYERSTATE.STRS.INFOS;

namespace DalteLix.Tests
{
	/// <summary>
	/// The phone's player commands from the program's start: a loopback phone, logged in, sends
	/// PlayerAction (2100) on packet type 520 and reads the PlayerState (1400) answers, with the
	/// small tagged library playing.
	/// </summary>
	public class PlayerPluginTests : IDisposable
	{
		/// <summary>
		/// Packet type on which the phone sends PlayerAction (2100); answers come back on packet
		/// type 400.
		/// </summary>
		private const int PLAYER = 520;
		private UrWmpService MyService;
		private PhoneClient MyPhone;
		private MediaController MyMediaController;
		private OnScreenManager MyOnScreenManager;

		public PlayerPluginTests()
		{
			// Called before the service starts, so DALTELIX_LIBRARY is already set when it does.
			string playlist = PlayerTestData.Library();
			MyService = PhoneClient.StartService();
			MyMediaController = MyService.GetMediaController();
			MyOnScreenManager = MyMediaController.GetOnScreenManager();
			// Off the settings, so that the connection's plugin command is seen to apply them.
			MyOnScreenManager.ForeGroundColor = Color.Red;
			MyOnScreenManager.DisplayTime = 9;
			MyPhone = new PhoneClient();
			Assert.True(MyPhone.Handshake());
			Assert.NotNull(MyPhone.Login(MyService.GetConfigState().Password, UrWmpService.VERSION));
			MyMediaController.LoadMedia(playlist);
		}

		public void Dispose()
		{
			MyPhone.Close(MyService);
			TestData.Exit(MyService);
		}

		/// <summary>
		/// The third value, 1, asks for an answer: with 0 the action runs and nothing replies.
		/// Every answer must be PlayerState (1400) on packet type 400, or the test fails here.
		/// </summary>
		private PhoneClient.Reply Player(int function, int step)
		{
			PhoneClient.Reply r = MyPhone.Request(PLAYER, 2100, new int[][] { new int[] { function, step, 1 } }, null, null);
			Assert.Equal(400, r.PacketType);
			Assert.Equal(1400, r.Command);
			return r;
		}

		/// <summary>
		/// One slot of the answer's state array, picked by an ST index.
		/// </summary>
		private int Player(int function, int step, int slot)
		{
			return Player(function, step).Ints[PLAYERSTATE.INTS.STATE][slot];
		}

		[Fact]
		public void PlayTogglesPauseStopStopsNextMovesOnAndTheReplyCarriesTheMedia()
		{
			ConfigState cs = MyService.GetConfigState();
			// Login has replaced the Red and 9 set in the constructor with the configured values.
			Assert.Equal(cs.ForeColor, MyOnScreenManager.ForeGroundColor);
			Assert.Equal(cs.DisplayTime, MyOnScreenManager.DisplayTime);

			// The first PLAY after loading answers 2, the second 1, and STOP 0.
			PhoneClient.Reply paused = Player(F.PLAY, S.NULL);
			Assert.Equal(2, paused.Ints[PLAYERSTATE.INTS.STATE][ST.PLAYSTATE]);
			// Song 0 is 300 frames of 26 ms, so 7.8 s. It is reported as 7 and "00:07", cut rather
			// than rounded.
			Assert.Equal(7, paused.Ints[PLAYERSTATE.INTS.STATE][ST.DURATION]);
			string[] info = paused.Strs[PLAYERSTATE.STRS.INFO];
			Assert.Equal(new string[] { PlayerTestData.Titles[0], "Ann", "Album 0", "Rock", "00:07" }, new string[] { info[IN.TITLE], info[IN.ARTIST], info[IN.ALBUM], info[IN.GENRE], info[IN.DURATION] });
			Assert.EndsWith("song0.mp3", info[IN.URL]);
			Assert.Equal(1, Player(F.PLAY, S.NULL, ST.PLAYSTATE));

			// NEXT moves to the second title and keeps the state at 1.
			PhoneClient.Reply next = Player(F.NEXT, S.INCREASE);
			Assert.Equal(1, next.Ints[PLAYERSTATE.INTS.STATE][ST.PLAYSTATE]);
			Assert.Equal(PlayerTestData.Titles[1], next.Strs[PLAYERSTATE.STRS.INFO][IN.TITLE]);
			Assert.Equal(0, Player(F.STOP, S.NULL, ST.PLAYSTATE));
		}

		[Fact]
		public void LevelsAndSwitchesAnswerWithTheirNewValuesAndShowOnTheOSD()
		{
			// The second song, paused: long enough to skip in, and still.
			Player(F.NEXT, S.INCREASE);
			Assert.Equal(2, Player(F.PLAY, S.NULL, ST.PLAYSTATE));
			Assert.Equal(55, Player(F.VOLUME, S.INCREASE, ST.VOLUME));
			Assert.Equal(OSDState.Volume, PlayerTestData.OSDStateOf(MyOnScreenManager));
			Assert.Equal(1, Player(F.MUTE, S.TOOGLE, ST.MUTE));
			Assert.Equal(OSDState.Mute, PlayerTestData.OSDStateOf(MyOnScreenManager));
			Assert.Equal(1, Player(F.SHUFFLE, S.TOOGLE, ST.SHUFFLE));
			Assert.Equal(OSDState.Shuffle, PlayerTestData.OSDStateOf(MyOnScreenManager));
			Assert.Equal(1, Player(F.REPEAT, S.TOOGLE, ST.REPEAT));
			Assert.Equal(OSDState.Repeat, PlayerTestData.OSDStateOf(MyOnScreenManager));
			Assert.Equal(1, Player(F.RATING, S.INCREASE, ST.RATING));
			Assert.Equal(OSDState.Rating, PlayerTestData.OSDStateOf(MyOnScreenManager));
			// Paused near the start, one FORWARD moves by SkipStep; the range allows one second
			// more.
			int position = Player(F.FORWARD, S.NULL, ST.POSITION);
			Assert.InRange(position, MyService.GetConfigState().SkipStep, MyService.GetConfigState().SkipStep + 1);
			Assert.Equal(OSDState.PlayState, PlayerTestData.OSDStateOf(MyOnScreenManager));
			// REWIND moves back by exactly SkipStep from wherever FORWARD left it.
			Assert.Equal(position - MyService.GetConfigState().SkipStep, Player(F.REWIND, S.NULL, ST.POSITION));

			// Without the reply flag the action runs and nothing answers.
			Assert.Null(MyPhone.Request(PLAYER, 2100, new int[][] { new int[] { F.WINDOW, S.TOOGLE, 0 } }, null, null, 500));
			// The unanswered WINDOW toggle took effect: UPDATE reports full screen on.
			Assert.Equal(1, Player(F.UPDATE, S.NULL, ST.FULLSCREEN));
			// The options reflect the shuffle, repeat and mute toggles made earlier in this test.
			Assert.Equal(new string[] { "Shuffle: On", "Repeat: On", "Mute: On", "Full Screen: On" }, MyMediaController.GetPlayerOptions());
		}

		[Fact]
		public void PictureLevelsComeBackAsCurrentFromThePlayer()
		{
			VideoController vc = MyMediaController.GetVideoController();
			bool success = false;
			Player(F.BRIGHTNESS, S.INCREASE);
			Player(F.CONTRAST, S.DECREASE);
			Player(F.COLOR, S.INCREASE);
			Player(F.COLOR, S.INCREASE);
			Assert.Equal(OSDState.Color, PlayerTestData.OSDStateOf(MyOnScreenManager));

			// The levels reach the video controller only while the message loop runs, so Pump
			// waits up to 5 seconds for colour to reach 60.
			Assert.True(PlayerTestData.Pump(() => vc.GetCurrentColor(ref success) == 60, 5));
			Assert.Equal(55, vc.GetCurrentBrightness(ref success));
			Assert.Equal(45, vc.GetCurrentContrast(ref success));
			Assert.True(vc.GetPollActive());
			int[] state = Player(F.UPDATE, S.NULL).Ints[PLAYERSTATE.INTS.STATE];
			Assert.Equal(new int[] { 55, 45, 60 }, new int[] { state[ST.BRIGHTNESS], state[ST.CONTRAST], state[ST.COLOR] });
		}

		[Fact]
		public void AMalformedRequestOrAnotherCommandIsNotAnswered()
		{
			// Two values instead of three: no answer within 500 ms.
			Assert.Null(MyPhone.Request(PLAYER, 2100, new int[][] { new int[] { F.STOP, S.NULL } }, null, null, 500));
			// Command 2200 on the same packet type is not answered either.
			Assert.Null(MyPhone.Request(PLAYER, 2200, new int[][] { new int[] { F.STOP, S.NULL, 1 } }, null, null, 500));
			// PLAY still answers 2, as the first PLAY after loading does.
			Assert.Equal(2, Player(F.PLAY, S.NULL, ST.PLAYSTATE));
		}
	}
}
