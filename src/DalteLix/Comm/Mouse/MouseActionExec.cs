using System;
using System.Windows.Forms;

using DalteLix.Config;
using DalteLix.Event.Plugin;
using DalteLix.Input;
using DalteLix.Message.Mobile;
using DalteLix.Message.Server;
using DalteLix.Mouse;

using WellaZo.Device;

namespace DalteLix.Comm.Mouse
{
	/// <summary>
	/// The phone's mouse screen. The keypad's 12 keys are the 12 slots of MOUSESTATE.MAP: the
	/// buttons and the quick keys go down on PRESSED and up on RELEASED; the type, show and action
	/// slots answer with their own mode. The arrows move the pointer until RELEASED, and FIRE is
	/// the left button. RESET lets go of every button and key still down.
	/// </summary>
	internal class MouseActionExec : Executor
	{
		/// <summary>
		/// The keypad's keys in slot order: 1 2 3 / 4 5 6 / 7 8 9 / * 0 #.
		/// </summary>
		private static readonly int[] SLOTKEYS =
		{
			STD_INPUT.KEYPAD.NUM.N1, STD_INPUT.KEYPAD.NUM.N2, STD_INPUT.KEYPAD.NUM.N3,
			STD_INPUT.KEYPAD.NUM.N4, STD_INPUT.KEYPAD.NUM.N5, STD_INPUT.KEYPAD.NUM.N6,
			STD_INPUT.KEYPAD.NUM.N7, STD_INPUT.KEYPAD.NUM.N8, STD_INPUT.KEYPAD.NUM.N9,
			STD_INPUT.KEYPAD.STAR, STD_INPUT.KEYPAD.NUM.N0, STD_INPUT.KEYPAD.POUND,
		};

		private ConfigState MyConfigState = null;
		private object MyStateLock = new object();
		private MouseTracker MyMouseTracker;
		private Timer MyMoveTimer;
		private int MyMoveX = 0;
		private int MyMoveY = 0;
		private int MyMoveStep = 0;

		/// <summary>
		/// Built on the window's thread, where the plugin calls it.
		/// </summary>
		public MouseActionExec()
		{
			MyMouseTracker = new MouseTracker();
			MyMoveTimer = new Timer();
			MyMoveTimer.Tick += new EventHandler(MyMoveTimer_Tick);
		}

		/// <summary>
		/// Each plugin command carries the settings in force; a clone of them is kept. When the
		/// phone goes, the pointer stops.
		/// </summary>
		public override void PluginCommandHandler(object o, PluginCommandEventArgs ea)
		{
			lock (MyStateLock)
			{
				if (ea.State != null)
					MyConfigState = ea.State.Clone();
				if (ea.CommandType == PluginCommandType.CommandDisconnected)
					MyMoveX = MyMoveY = 0;
			}
		}

		/// <summary>
		/// The slot of a key, or -1: the keypad in MAP order, and FIRE as the left button.
		/// </summary>
		public static int GetSlot(int key)
		{
			if (key == STD_INPUT.ACTION.FIRE)
				return MOUSESTATE.MAP.M00_LEFTCLICK;
			return Array.IndexOf(SLOTKEYS, key);
		}

		/// <summary>
		/// The pixels of the n-th step (from 0) of a held arrow: the speed, growing by a tenth of
		/// the acceleration each step.
		/// </summary>
		public static int GetStep(int speed, int acceleration, int n)
		{
			return speed + (acceleration * n) / 10;
		}

		public override bool Call(int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
		{
			int mode = 0, key = 0, event_type = 0;
			if (!MouseAction.Decode(ints_in, strs_in, bytes_in, ref mode, ref key, ref event_type))
				return false;

			ConfigState cs;
			lock (MyStateLock)
			{
				cs = MyConfigState;
			}
			if (cs == null)
				return false;

			int answer = MOUSESTATE.MODE.UPDATE;
			if (mode == MOUSEACTION.MODE.RESET)
			{
				Move(cs, 0, 0);
				cs.ResetKeyState();
			}
			else if (key >= STD_INPUT.ARROW.UP && key <= STD_INPUT.ARROW.RIGHT)
			{
				if (event_type == STD_INPUT.EVENT.PRESSED)
					Move(cs, (key == STD_INPUT.ARROW.LEFT) ? -1 : (key == STD_INPUT.ARROW.RIGHT) ? 1 : 0,
						(key == STD_INPUT.ARROW.UP) ? -1 : (key == STD_INPUT.ARROW.DOWN) ? 1 : 0);
				else if (event_type == STD_INPUT.EVENT.RELEASED)
					Move(cs, 0, 0);
			}
			else if (event_type == STD_INPUT.EVENT.PRESSED || event_type == STD_INPUT.EVENT.RELEASED)
			{
				answer = Press(cs, GetSlot(key), event_type == STD_INPUT.EVENT.PRESSED);
			}

			bool[] lockables = null, locks = null, downs = null;
			int[] idxs = null;
			string[] quickkeys = null;
			cs.GetKeyStateInfo(ref lockables, ref locks, ref downs, ref idxs, ref quickkeys);
			async_respond = MouseState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
				lockables, locks, downs, idxs, quickkeys, DalteLix.Comm.List.ListSelectExec.ACTIONOPTS, answer);
			return async_respond;
		}

		/// <summary>
		/// Presses or releases the slot; returns the mode to answer with.
		/// </summary>
		private int Press(ConfigState cs, int slot, bool down)
		{
			switch (slot)
			{
				case MOUSESTATE.MAP.M00_LEFTCLICK:
					MouseController.LeftButton(down);
					break;
				case MOUSESTATE.MAP.M01_MIDDLECLICK:
					MouseController.MidButton(down);
					break;
				case MOUSESTATE.MAP.M02_RIGHTCLICK:
					MouseController.RightButton(down);
					break;
				case MOUSESTATE.MAP.M03_TYPE:
					if (down)
						return MOUSESTATE.MODE.TYPE;
					break;
				case MOUSESTATE.MAP.M04_MAP:
					if (down)
					{
						MyMouseTracker.ToggleTrack();
						return MOUSESTATE.MODE.SHOW;
					}
					break;
				case MOUSESTATE.MAP.M05_ACTION:
					if (down)
						return MOUSESTATE.MODE.ACTION;
					break;
				default:
					bool success = false;
					int idx = cs.GetQuickKey(slot - MOUSESTATE.MAP.M06_QK1, ref success);
					if (success)
						KeyBoardController.SendVirtualKey(QuickKeyInfo.KEYVIRTUAL[idx], down);
					break;
			}
			return MOUSESTATE.MODE.UPDATE;
		}

		/// <summary>
		/// Starts moving the pointer in the direction dx, dy, one step now and one every
		/// MouseInterval; 0, 0 stops it.
		/// </summary>
		private void Move(ConfigState cs, int dx, int dy)
		{
			lock (MyStateLock)
			{
				MyMoveX = dx;
				MyMoveY = dy;
				MyMoveStep = 0;
			}
			MyMoveTimer.Stop();
			if (dx == 0 && dy == 0)
				return;
			MyMoveTimer.Interval = cs.MouseInterval;
			MyMoveTimer_Tick(this, EventArgs.Empty);
			MyMoveTimer.Start();
		}

		private void MyMoveTimer_Tick(object sender, EventArgs e)
		{
			int dx, dy, step;
			lock (MyStateLock)
			{
				dx = MyMoveX;
				dy = MyMoveY;
				step = GetStep(MyConfigState.MouseSpeed, MyConfigState.MouseAcceleration, MyMoveStep++);
			}
			if (dx == 0 && dy == 0)
			{
				MyMoveTimer.Stop();
				return;
			}
			MouseController.MoveCursor(dx * step, dy * step);
		}
	}
}
