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
#if STANDIN
				// Mono's shell execute does not reach the desktop's opener here: xdg-open is asked
				// directly, with the location as its one argument.
				ProcessStartInfo psi = new ProcessStartInfo("xdg-open", "\"" + url.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
				psi.UseShellExecute = false;
#else
				ProcessStartInfo psi = new ProcessStartInfo(url);
				psi.UseShellExecute = true;
#endif
				using (Process.Start(psi))
				{
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
