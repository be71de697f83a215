using System.Diagnostics;

namespace DalteLix.Utils
{
	public class URLHelper
	{
		/// <summary>
		/// Opens a file or URL with the program the shell gives it. Under Mono the shell start
		/// runs only programs, so there the desktop's opener, xdg-open, is started with it.
		/// </summary>
		public static void OpenUrl(string url)
		{
#if STANDIN
			ProcessStartInfo info = new ProcessStartInfo("xdg-open", "\"" + url + "\"");
			info.UseShellExecute = false;
#else
			ProcessStartInfo info = new ProcessStartInfo(url);
			info.UseShellExecute = true;
#endif
			Process.Start(info);
		}
	}
}
