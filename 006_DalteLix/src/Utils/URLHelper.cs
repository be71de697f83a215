using System.Diagnostics;

namespace DalteLix.Utils
{
	public class URLHelper
	{
		/// <summary>
		/// Opens a file or URL with the program the shell gives it (here xdg-open).
		/// </summary>
		public static void OpenUrl(string url)
		{
			ProcessStartInfo info = new ProcessStartInfo(url);
			info.UseShellExecute = true;
			Process.Start(info);
		}
	}
}
