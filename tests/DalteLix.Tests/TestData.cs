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
