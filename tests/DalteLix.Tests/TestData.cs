using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalteLix.Tests
{
	/// <summary>
	/// Test helpers: a new data folder for each program start, and the tray menu's items.
	/// </summary>
	public static class TestData
	{
		/// <summary>
		/// Points the program's data folder at a new temporary folder, through the variable that
		/// Mono's ApplicationData reads, and returns the program's folder inside it.
		/// </summary>
		public static string NewDataFolder()
		{
			string home = Path.Combine(Path.GetTempPath(), "daltelix-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
			return Path.Combine(home, "DalteLix");
		}

		/// <summary>
		/// Puts an xdg-open first on PATH that writes each path it is asked to open, a line each,
		/// into the file it returns (in folder, beside its bin/); the caller restores PATH.
		/// </summary>
		public static string FakeOpener(string folder)
		{
			string bin = Path.Combine(folder, "bin");
			string opened = Path.Combine(folder, "opened");
			string opener = Path.Combine(bin, "xdg-open");
			Directory.CreateDirectory(bin);
			File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> '" + opened + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
			return opened;
		}

		public static ToolStripMenuItem TrayItem(UrWmpService service, string text)
		{
			FieldInfo field = typeof(UrWmpService).GetField("MyContextMenu", BindingFlags.NonPublic | BindingFlags.Instance);
			return Find(((ContextMenuStrip)field.GetValue(service)).Items, text);
		}

		private static ToolStripMenuItem Find(ToolStripItemCollection items, string text)
		{
			foreach (ToolStripItem item in items)
			{
				ToolStripMenuItem menu = item as ToolStripMenuItem;
				if (menu == null) continue;
				if (menu.Text == text) return menu;
				ToolStripMenuItem found = Find(menu.DropDownItems, text);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Ends a program started by a test: Exit from the tray, as the user would.
		/// </summary>
		public static void Exit(UrWmpService service)
		{
			TrayItem(service, "Exit").PerformClick();
			service.Dispose();
		}
	}
}
