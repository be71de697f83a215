using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalteLix.Display;

namespace DalteLix.Tests
{
	/// <summary>
	/// The player tests' helpers: a small tagged library (three MP3 files of silence and a
	/// playlist of them), made once in a temporary folder that DALTELIX_LIBRARY points at.
	/// </summary>
	public static class PlayerTestData
	{
		public static readonly string[] Titles = { "First Light", "Second Wind", "Third Time" };
		private static string MyLibrary;

		/// <summary>
		/// The playlist file of the library; song n lasts 7.8 * (n + 1) seconds.
		/// </summary>
		public static string Library()
		{
			if (MyLibrary == null)
			{
				MyLibrary = Path.Combine(Path.GetTempPath(), "daltelix-library-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(MyLibrary);
				for (int n = 0; n < Titles.Length; n++)
				{
					string path = Path.Combine(MyLibrary, "song" + n + ".mp3");
					// MPEG-1 layer III frames, 32 kbit/s at 44.1 kHz: 104 bytes, 26 ms each.
					byte[] frame = new byte[104];
					frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x10;
					using (FileStream fs = File.Create(path))
					{
						for (int i = 0; i < 300 * (n + 1); i++) fs.Write(frame, 0, frame.Length);
					}
					using (TagLib.File f = TagLib.File.Create(path))
					{
						f.Tag.Title = Titles[n];
						f.Tag.Performers = new string[] { n < 2 ? "Ann" : "Bob" };
						f.Tag.Album = "Album " + n;
						f.Tag.Genres = new string[] { "Rock" };
						f.Save();
					}
				}
				File.WriteAllLines(Path.Combine(MyLibrary, "mix.m3u"), new string[] { "#EXTM3U", "song0.mp3", "song1.mp3", "song2.mp3" });
			}
			Environment.SetEnvironmentVariable("DALTELIX_LIBRARY", MyLibrary);
			return Path.Combine(MyLibrary, "mix.m3u");
		}

		/// <summary>
		/// Runs the message loop until the condition holds, or the time is up.
		/// </summary>
		public static bool Pump(Func<bool> until, double seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!until() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return until();
		}

		public static OSDState OSDStateOf(OnScreenManager osm)
		{
			FieldInfo field = typeof(OnScreenManager).GetField("CurrentOSDState", BindingFlags.NonPublic | BindingFlags.Instance);
			return (OSDState)field.GetValue(osm);
		}
	}
}
