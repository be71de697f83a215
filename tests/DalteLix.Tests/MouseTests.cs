using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DalteLix.Config;
using System.Windows.Forms;
using DalteLix.Comm.Mouse;
using DalteLix.Input;
using DalteLix.Message.Mobile;
using DalteLix.Message.Server;
using DalteLix.Mouse;
using WellaZo.Device;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The phone's mouse screen from the program's start: a loopback phone, logged in, sends
	/// MouseAction and MouseType on packet type 510 and reads the MouseState answers.
	/// </summary>
	public class MouseTests : IDisposable
	{
		/// <summary>
		/// Packet type of every mouse-screen request; Action expects each reply as packet type 400,
		/// command 1300.
		/// </summary>
		private const int MOUSE = 510;
		private UrWmpService MyService;
		private PhoneClient MyPhone;

		public MouseTests()
		{
			MyService = PhoneClient.StartService();
			MyPhone = new PhoneClient();
			Assert.True(MyPhone.Handshake());
			Assert.NotNull(MyPhone.Login(MyService.GetConfigState().Password, UrWmpService.VERSION));
		}

		/// <summary>
		/// Reset comes first so a test that fails while a button or quick key is held does not
		/// leave it down for the next test.
		/// </summary>
		public void Dispose()
		{
			Action(MOUSEACTION.MODE.RESET, STD_INPUT.NULL, STD_INPUT.EVENT.NULL);
			// Waits until the program sees the link close before Exit, which would otherwise wait
			// for the open port.
			MyPhone.Close(MyService);
			TestData.Exit(MyService);
		}

		private PhoneClient.Reply Action(int mode, int key, int event_type)
		{
			// Command 2200 with one row of {mode, key, event}; every action is answered with a
			// MouseState.
			PhoneClient.Reply r = MyPhone.Request(MOUSE, 2200, new int[][] { new int[] { mode, key, event_type } }, null, null);
			Assert.Equal(400, r.PacketType);
			Assert.Equal(1300, r.Command);
			return r;
		}

		private PhoneClient.Reply Key(int key, int event_type)
		{
			return Action(MOUSEACTION.MODE.INPUT, key, event_type);
		}

		private static int Mode(PhoneClient.Reply r)
		{
			return r.Ints[MOUSESTATE.INTS.PARM][MOUSESTATE.INTS.PARMS.MODE];
		}

		/// <summary>
		/// The pointer as the platform reports it, not Cursor.Position; fails the test if it cannot
		/// be read.
		/// </summary>
		private static Point Pointer()
		{
			Point p = new Point();
			Assert.True(ScreenController.GetCursorPosition(ref p));
			return p;
		}

		/// <summary>
		/// Gives the window the X focus, as a window manager would; bare Xvfb has none, and
		/// SendKeys types into the window that Mono has seen get the focus.
		/// </summary>
		internal static void Focus(Form window)
		{
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			XSetInputFocus(display, window.Handle, 2, IntPtr.Zero);
			XCloseDisplay(display);
			// The focus change arrives as an X event, so Mono sees it only once messages are
			// pumped.
			Assert.True(PhoneClient.Pump(() => Form.ActiveForm == window));
		}

		/// <summary>
		/// The ARGB of the one screen pixel at p.
		/// </summary>
		internal static int ScreenColor(Point p)
		{
			using (Bitmap b = new Bitmap(1, 1))
			{
				using (Graphics g = Graphics.FromImage(b))
				{
					g.CopyFromScreen(p, Point.Empty, b.Size);
				}
				return b.GetPixel(0, 0).ToArgb();
			}
		}

		[DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revert, IntPtr time);
		[DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);

		[Fact]
		public void HoldingAnArrowMovesThePointerFasterUntilReleased()
		{
			Cursor.Position = new Point(100, 300);
			// The move is awaited so the distances below are measured from x = 100.
			Assert.True(PhoneClient.Pump(() => Pointer() == new Point(100, 300)));
			Assert.Equal(MOUSESTATE.MODE.UPDATE, Mode(Key(STD_INPUT.ARROW.RIGHT, STD_INPUT.EVENT.PRESSED)));
			int interval = MyService.GetConfigState().MouseInterval;
			// Two equal windows of six mouse intervals each: the second covering more ground than
			// the first shows the steps grow while the arrow is held.
			PhoneClient.Pump(() => false, 6 * interval);
			int first = Pointer().X - 100;
			PhoneClient.Pump(() => false, 6 * interval);
			int second = Pointer().X - 100 - first;
			Assert.True(first > 0 && second > first, first + " then " + second);
			Key(STD_INPUT.ARROW.RIGHT, STD_INPUT.EVENT.RELEASED);
			Point stopped = Pointer();
			// Right only moves along X.
			Assert.Equal(300, stopped.Y);
			PhoneClient.Pump(() => false, 4 * interval);
			// No steps come after release: the pointer stays put for four more intervals.
			Assert.Equal(stopped, Pointer());

			Key(STD_INPUT.ARROW.UP, STD_INPUT.EVENT.PRESSED);
			Assert.True(PhoneClient.Pump(() => Pointer().Y < 300));
			Key(STD_INPUT.ARROW.UP, STD_INPUT.EVENT.RELEASED);
			// Up only moves along Y.
			Assert.Equal(stopped.X, Pointer().X);
		}

		[Fact]
		public void KeypadOneClicksTheLeftButtonHoldsItAndResetReleasesIt()
		{
			Form window = new Form();
			window.StartPosition = FormStartPosition.Manual;
			window.Bounds = new Rectangle(0, 0, 300, 300);
			int clicks = 0;
			window.MouseClick += delegate(object o, MouseEventArgs e) { if (e.Button == MouseButtons.Left) clicks++; };
			window.Show();
			Cursor.Position = new Point(150, 150);
			// Lets the window show and the pointer settle before the click.
			PhoneClient.Pump(() => false, 300);

			PhoneClient.Reply down = Key(STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.EVENT.PRESSED);
			Assert.Equal(1, down.Ints[MOUSESTATE.INTS.DOWN][MOUSESTATE.MAP.M00_LEFTCLICK]);
			// The left button slot is lockable, which is why holding it is possible below.
			Assert.Equal(1, down.Ints[MOUSESTATE.INTS.LOCKABLE][MOUSESTATE.MAP.M00_LEFTCLICK]);
			PhoneClient.Reply up = Key(STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.EVENT.RELEASED);
			Assert.Equal(0, up.Ints[MOUSESTATE.INTS.DOWN][MOUSESTATE.MAP.M00_LEFTCLICK]);
			Assert.True(PhoneClient.Pump(() => clicks == 1));

			// Pressed without release: the button is held until the reset.
			Key(STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.EVENT.PRESSED);
			PhoneClient.Pump(() => false, 200);
			bool toggle = false;
			Assert.True(KeyBoardController.GetVirtualKeyState(1, ref toggle));
			// Reset answers in update mode and lets go of the held button.
			PhoneClient.Reply reset = Action(MOUSEACTION.MODE.RESET, STD_INPUT.NULL, STD_INPUT.EVENT.NULL);
			Assert.Equal(MOUSESTATE.MODE.UPDATE, Mode(reset));
			Assert.Equal(0, reset.Ints[MOUSESTATE.INTS.DOWN][MOUSESTATE.MAP.M00_LEFTCLICK]);
			Assert.False(KeyBoardController.GetVirtualKeyState(1, ref toggle));
			window.Dispose();
		}

		[Fact]
		public void AQuickKeyPressesAndReleasesItsConfiguredKey()
		{
			// The fourth quick key (keypad *) holds key 3, Shift, unless the settings say otherwise.
			ConfigState cs = MyService.GetConfigState();
			bool success = false;
			// Index into the QuickKeyInfo tables of the fourth quick key.
			int index = cs.GetQuickKey(3, ref success);
			ushort vk = QuickKeyInfo.KEYVIRTUAL[index];
			Assert.Equal("Shift", QuickKeyInfo.GetKeyLabel(index));

			PhoneClient.Reply down = Key(STD_INPUT.KEYPAD.STAR, STD_INPUT.EVENT.PRESSED);
			Assert.True(KeyBoardController.GetVirtualKeyState(vk, ref success));
			Assert.Equal(1, down.Ints[MOUSESTATE.INTS.DOWN][MOUSESTATE.MAP.M09_QK4]);
			// While held, the quick key's slot reports both down and locked.
			Assert.Equal(1, down.Ints[MOUSESTATE.INTS.LOCK][MOUSESTATE.MAP.M09_QK4]);
			Assert.Equal("Shift", down.Strs[MOUSESTATE.STRS.QKLABEL][MOUSESTATE.STRS.QKLABELS.QK4]);
			Assert.Equal(index, down.Ints[MOUSESTATE.INTS.QKINDEX][MOUSESTATE.INTS.QKINDEXS.QK4]);

			PhoneClient.Reply up = Key(STD_INPUT.KEYPAD.STAR, STD_INPUT.EVENT.RELEASED);
			Assert.False(KeyBoardController.GetVirtualKeyState(vk, ref success));
			Assert.Equal(0, up.Ints[MOUSESTATE.INTS.DOWN][MOUSESTATE.MAP.M09_QK4]);
		}

		[Fact]
		public void TheTypeSlotOpensTheTextBoxAndTheTextIsTypedIntoTheFocusedBox()
		{
			Form window = new Form();
			TextBox box = new TextBox();
			window.Controls.Add(box);
			window.Show();
			box.Focus();
			// box.Focus alone is not enough on bare Xvfb; the window also needs the X focus.
			Focus(window);

			Assert.Equal(MOUSESTATE.MODE.TYPE, Mode(Key(STD_INPUT.KEYPAD.NUM.N4, STD_INPUT.EVENT.PRESSED)));
			// Releasing the type key returns to update mode.
			Assert.Equal(MOUSESTATE.MODE.UPDATE, Mode(Key(STD_INPUT.KEYPAD.NUM.N4, STD_INPUT.EVENT.RELEASED)));
			// The text request (command 2300) gets no reply, so Request returns null after its
			// short 500 ms timeout.
			Assert.Null(MyPhone.Request(MOUSE, 2300, null, new string[][] { new string[] { "hello" } }, null, 500));
			Assert.True(PhoneClient.Pump(() => box.Text == "hello"));

			PhoneClient.Reply action = Key(STD_INPUT.KEYPAD.NUM.N6, STD_INPUT.EVENT.PRESSED);
			Assert.Equal(MOUSESTATE.MODE.ACTION, Mode(action));
			Assert.Equal(DalteLix.Comm.List.ListSelectExec.ACTIONOPTS, action.Ints[MOUSESTATE.INTS.ACTIONOPT]);
			window.Dispose();
		}

		[Fact]
		public void TheShowSlotShowsTheLocatorAroundThePointerWhichFollowsItAndLetsClicksThroughUntilAgain()
		{
			Form window = new Form();
			window.StartPosition = FormStartPosition.Manual;
			window.Bounds = new Rectangle(250, 150, 300, 300);
			Button button = new Button();
			button.Bounds = new Rectangle(100, 100, 100, 100);
			int clicks = 0;
			button.Click += delegate { clicks++; };
			window.Controls.Add(button);
			window.Show();
			Point center = button.PointToScreen(new Point(50, 50));
			Cursor.Position = center;
			Assert.True(PhoneClient.Pump(() => Pointer() == center));
			// Shown, hidden and shown again: each show draws the locator anew.
			for (int press = 0; press < 3; press++)
			{
				Assert.Equal(MOUSESTATE.MODE.SHOW, Mode(Key(STD_INPUT.KEYPAD.NUM.N5, STD_INPUT.EVENT.PRESSED)));
				Key(STD_INPUT.KEYPAD.NUM.N5, STD_INPUT.EVENT.RELEASED);
			}
			MouseTracker tracker = null;
			foreach (Form f in Application.OpenForms)
			{
				// Only a visible locator counts; a hidden one left open would not.
				if (f is MouseTracker && f.Visible) tracker = (MouseTracker)f;
			}
			Assert.NotNull(tracker);
			// Centered on the pointer: a 100 by 100 locator around (400, 300) sits at (350, 250).
			Assert.Equal(new Point(center.X - tracker.Width / 2, center.Y - tracker.Height / 2), tracker.Location);
			// The locator's picture is on the screen around the pointer, and the window beneath
			// is seen where the picture is transparent.
			Assert.True(PhoneClient.Pump(() => ScreenColor(center) == Color.White.ToArgb()));
			// Five pixels in from the corner the picture is transparent.
			Assert.Equal(window.BackColor.ToArgb(), ScreenColor(new Point(tracker.Left + 5, tracker.Top + 5)));
			// The phone's left click goes through the locator to the button under the pointer.
			Key(STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.EVENT.PRESSED);
			Key(STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.EVENT.RELEASED);
			Assert.True(PhoneClient.Pump(() => clicks == 1));

			Cursor.Position = new Point(600, 500);
			// The locator follows a pointer moved by other means than the phone.
			Assert.True(PhoneClient.Pump(() => tracker.Location == new Point(600 - tracker.Width / 2, 500 - tracker.Height / 2)));

			// A fourth press hides it, and the reply still says show mode.
			Assert.Equal(MOUSESTATE.MODE.SHOW, Mode(Key(STD_INPUT.KEYPAD.NUM.N5, STD_INPUT.EVENT.PRESSED)));
			Assert.False(tracker.Visible);
			window.Dispose();
		}

		[Fact]
		public void SendKeysOwnCharactersAreTypedInBraces()
		{
			// Characters SendKeys gives a meaning to are wrapped in braces, even the closing brace
			// itself.
			Assert.Equal("a", KeyMap.ConvertCharToToken('a'));
			Assert.Equal("{+}", KeyMap.ConvertCharToToken('+'));
			Assert.Equal("{}}", KeyMap.ConvertCharToToken('}'));
		}

		[Fact]
		public void TheKeypadKeysAreTheSlotsInKeypadOrderAndFireIsTheLeftButton()
		{
			// Keypad order: 1 to 9, then *, 0 and #, so key 1 is slot 0 and key 0 is slot 10.
			int[] keys = { 1, 2, 3, 4, 5, 6, 7, 8, 9, STD_INPUT.KEYPAD.STAR, 0, STD_INPUT.KEYPAD.POUND };
			for (int slot = 0; slot < keys.Length; slot++)
			{
				Assert.Equal(slot, MouseActionExec.GetSlot(keys[slot]));
			}
			Assert.Equal(MOUSESTATE.MAP.M00_LEFTCLICK, MouseActionExec.GetSlot(STD_INPUT.ACTION.FIRE));
			// Keys with no slot give -1.
			Assert.Equal(-1, MouseActionExec.GetSlot(STD_INPUT.ARROW.UP));
			Assert.Equal(-1, MouseActionExec.GetSlot(STD_INPUT.GAME.A));
		}

		[Fact]
		public void AHeldArrowStepsAtTheSpeedGrowingByATenthOfTheAccelerationEachStep()
		{
			// First argument plus a tenth of the second times the third, rounded down: 5 + 25 * 1
			// / 10 = 7.
			Assert.Equal(5, MouseActionExec.GetStep(5, 10, 0));
			Assert.Equal(6, MouseActionExec.GetStep(5, 10, 1));
			Assert.Equal(25, MouseActionExec.GetStep(5, 10, 20));
			Assert.Equal(7, MouseActionExec.GetStep(5, 25, 1));
			Assert.Equal(7, MouseActionExec.GetStep(7, 0, 50));
		}
	}
}
