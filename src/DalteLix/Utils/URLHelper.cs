using System;
using System.Diagnostics;

namespace DalteLix.Utils
{
	/// <summary>
	/// Hands a file or a URL to the shell, which opens it with the program it is registered for.
	/// Under Mono the shell start runs only programs, so there the desktop's opener, xdg-open, is
	/// started with it.
	/// </summary>
	public class URLHelper
	{
		public static bool OpenUrl(string url)
		{
			try
			{
#if STANDIN
				ProcessStartInfo psi = new ProcessStartInfo("xdg-open", "\"" + url + "\"");
				psi.UseShellExecute = false;
#else
				ProcessStartInfo psi = new ProcessStartInfo(url);
				psi.UseShellExecute = true;
#endif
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
