using System.Collections.Generic;
using System.Windows.Forms;

namespace DalteLix.Input
{
	/// <summary>
	/// Keys and characters in the form that SendKeys takes them.
	/// </summary>
	public abstract class KeyMap
	{
		/// <summary>
		/// A character as a SendKeys token: SendKeys' own special characters are put in braces,
		/// every other character stands for itself.
		/// </summary>
		public static string ConvertCharToToken(char c)
		{
			switch (c)
			{
				case '+':
				case '^':
				case '%':
				case '~':
				case '(':
				case ')':
				case '{':
				case '}':
				case '[':
				case ']':
					return "{" + c + "}";
			}
			return c.ToString();
		}

		/// <summary>
		/// The keys that SendKeys names by a token, each with the token and the key's name.
		/// </summary>
		private static readonly Dictionary<Keys, string[]> ActionKeyTokens = new Dictionary<Keys, string[]>
		{
			{ Keys.Back, new string[] { "{BACKSPACE}", "Backspace" } },
			{ Keys.Tab, new string[] { "{TAB}", "Tab" } },
			{ Keys.Enter, new string[] { "{ENTER}", "Enter" } },
			{ Keys.Pause, new string[] { "{BREAK}", "Break" } },
			{ Keys.CapsLock, new string[] { "{CAPSLOCK}", "Caps Lock" } },
			{ Keys.Escape, new string[] { "{ESC}", "Esc" } },
			{ Keys.PageUp, new string[] { "{PGUP}", "Page Up" } },
			{ Keys.PageDown, new string[] { "{PGDN}", "Page Down" } },
			{ Keys.End, new string[] { "{END}", "End" } },
			{ Keys.Home, new string[] { "{HOME}", "Home" } },
			{ Keys.Left, new string[] { "{LEFT}", "Left" } },
			{ Keys.Up, new string[] { "{UP}", "Up" } },
			{ Keys.Right, new string[] { "{RIGHT}", "Right" } },
			{ Keys.Down, new string[] { "{DOWN}", "Down" } },
			{ Keys.PrintScreen, new string[] { "{PRTSC}", "Print Screen" } },
			{ Keys.Insert, new string[] { "{INSERT}", "Insert" } },
			{ Keys.Delete, new string[] { "{DELETE}", "Delete" } },
			{ Keys.Help, new string[] { "{HELP}", "Help" } },
			{ Keys.NumLock, new string[] { "{NUMLOCK}", "Num Lock" } },
			{ Keys.Scroll, new string[] { "{SCROLLLOCK}", "Scroll Lock" } },
			{ Keys.Add, new string[] { "{ADD}", "Num +" } },
			{ Keys.Subtract, new string[] { "{SUBTRACT}", "Num -" } },
			{ Keys.Multiply, new string[] { "{MULTIPLY}", "Num *" } },
			{ Keys.Divide, new string[] { "{DIVIDE}", "Num /" } },
		};

		/// <summary>
		/// A key that SendKeys names by a token (F1 gives "{F1}" and "F1"): send is the token and
		/// text the key's name. Any other key gives false, with both empty.
		/// </summary>
		public static bool GetActionKeyToken(Keys key, out string send, out string text)
		{
			string[] token;
			if ((key >= Keys.F1) && (key <= Keys.F16))
			{
				text = key.ToString();
				send = "{" + text + "}";
				return true;
			}
			if (ActionKeyTokens.TryGetValue(key, out token))
			{
				send = token[0];
				text = token[1];
				return true;
			}
			send = string.Empty;
			text = string.Empty;
			return false;
		}
	}
}
