namespace DalteLix.Input
{
	/// <summary>
	/// The keys a quick key slot can hold: the label shown on the phone, the Windows virtual-key
	/// code sent for it, and whether it may stay held down (the modifier keys). The three arrays
	/// share one index, which is what the settings file stores for each slot.
	/// </summary>
	public abstract class QuickKeyInfo
	{
		public static readonly string[] KEYLIST =
		{
			"Esc", "Enter", "Tab", "Shift", "Ctrl", "Alt", "Win", "Space", "BkSp", "Del", "Ins",
			"Home", "End", "PgUp", "PgDn", "Up", "Down", "Left", "Right", "Menu", "PrtSc",
			"F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
		};

		public static readonly ushort[] KEYVIRTUAL =
		{
			0x1B, 0x0D, 0x09, 0x10, 0x11, 0x12, 0x5B, 0x20, 0x08, 0x2E, 0x2D,
			0x24, 0x23, 0x21, 0x22, 0x26, 0x28, 0x25, 0x27, 0x5D, 0x2C,
			0x70, 0x71, 0x72, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7A, 0x7B,
		};

		private static readonly bool[] KEYLOCKABLE =
		{
			false, false, false, true, true, true, true, false, false, false, false,
			false, false, false, false, false, false, false, false, false, false,
			false, false, false, false, false, false, false, false, false, false, false, false,
		};

		/// <summary>
		/// An index outside KEYLIST gives an empty label.
		/// </summary>
		public static string GetKeyLabel(int idx)
		{
			if (idx >= 0 && idx < KEYLIST.Length)
			{
				return KEYLIST[idx];
			}
			return "";
		}

		/// <summary>
		/// An index outside KEYLIST is not lockable.
		/// </summary>
		public static bool GetKeyLockable(int idx)
		{
			if (idx >= 0 && idx < KEYLOCKABLE.Length)
			{
				return KEYLOCKABLE[idx];
			}
			return false;
		}
	}
}
