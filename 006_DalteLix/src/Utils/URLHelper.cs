using System;
using System.Diagnostics;

namespace DalteLix.Utils
{
	/// <summary>
	/// Hands a file or a URL to the shell, which opens it with the program it is registered for.
	/// </summary>
	public class URLHelper
	{
		public static bool OpenUrl(string url)
		{
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo(url);
				psi.UseShellExecute = true;
				Process.Start(psi);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
