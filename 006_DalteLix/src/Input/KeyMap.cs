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
	}
}
