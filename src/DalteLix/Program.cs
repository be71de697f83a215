using System;
using System.Windows.Forms;

namespace DalteLix
{
	static class Program
	{
		/// <summary>
		/// Starts the main window; "/hidden" starts with only the tray icon shown.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			StartupOption option = StartupOption.StartNormal;
			foreach (string arg in args)
			{
				if (string.Equals(arg, "/hidden", StringComparison.OrdinalIgnoreCase))
				{
					option = StartupOption.StartHidden;
				}
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			UrWmpService service = new UrWmpService(option);
			Application.Run(service.CreateApplicationContext());
		}
	}
}
