using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalteLix.Display;

namespace DalteLix.Tests
{
	/// <summary>
	/// The player and menu tests' helpers: a small tagged library in a temporary folder that
	/// DALTELIX_LIBRARY points at: three MP3 files of silence (Ann on Album 0 and Album 1, Rock;
	/// Bob on Album 2, Jazz) and a playlist of them, two AVI videos (Cal in Drama, Dee in Comedy)
	/// and two JPEG pictures (keywords Beach and Snow).
	/// </summary>
	public static class PlayerTestData
	{
		public static readonly string[] Titles = { "First Light", "Second Wind", "Third Time" };
		public static readonly string[] Videos = { "Harbour", "Summit" };
		public static readonly string[] Pictures = { "Shore", "Peak" };
		private static string MyLibrary;

		/// <summary>
		/// The playlist file of the library, made once; song n lasts 7.8 * (n + 1) seconds.
		/// </summary>
		public static string Library()
		{
			if (MyLibrary == null)
			{
				MyLibrary = Path.GetDirectoryName(NewLibrary());
			}
			Environment.SetEnvironmentVariable("DALTELIX_LIBRARY", MyLibrary);
			return Path.Combine(MyLibrary, "mix.m3u");
		}

		/// <summary>
		/// A new library, for tests that change it; its playlist file.
		/// </summary>
		public static string NewLibrary()
		{
			string library = Path.Combine(Path.GetTempPath(), "daltelix-library-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(library);
			for (int n = 0; n < Titles.Length; n++)
			{
				string path = Path.Combine(library, "song" + n + ".mp3");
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
					f.Tag.Genres = new string[] { n < 2 ? "Rock" : "Jazz" };
					f.Save();
				}
			}
			for (int n = 0; n < Videos.Length; n++)
			{
				string path = Path.Combine(library, "video" + n + ".avi");
				File.WriteAllBytes(path, Avi(10 * (n + 1)));
				using (TagLib.File f = TagLib.File.Create(path))
				{
					f.Tag.Title = Videos[n];
					f.Tag.Performers = new string[] { n == 0 ? "Cal" : "Dee" };
					f.Tag.Genres = new string[] { n == 0 ? "Drama" : "Comedy" };
					f.Save();
				}
			}
			for (int n = 0; n < Pictures.Length; n++)
			{
				string path = Path.Combine(library, "picture" + n + ".jpg");
				using (Bitmap b = new Bitmap(8, 8)) b.Save(path, ImageFormat.Jpeg);
				using (TagLib.File f = TagLib.File.Create(path))
				{
					f.GetTag(TagLib.TagTypes.XMP, true);
					TagLib.Image.ImageTag tag = (TagLib.Image.ImageTag)f.Tag;
					tag.Title = Pictures[n];
					tag.Keywords = new string[] { n == 0 ? "Beach" : "Snow" };
					f.Save();
				}
			}
			File.WriteAllLines(Path.Combine(library, "mix.m3u"), new string[] { "#EXTM3U", "song0.mp3", "song1.mp3", "song2.mp3" });
			Environment.SetEnvironmentVariable("DALTELIX_LIBRARY", library);
			return Path.Combine(library, "mix.m3u");
		}

		/// <summary>
		/// An AVI file of one uncompressed 8 x 8 video stream at 1 frame a second, without
		/// frames: the headers alone, which give its type and duration.
		/// </summary>
		private static byte[] Avi(int seconds)
		{
			int[] avih = { 1000000, 0, 0, 0, seconds, 0, 1, 0, 8, 8, 0, 0, 0, 0 };
			int[] strh = { 0x73646976, 0, 0, 0, 0, 1, 1, 0, seconds, 0, -1, 0, 0, 0 };
			int[] strf = { 40, 8, 8, 0x180001, 0, 0, 0, 0, 0, 0 };
			byte[] strl = List("strl", Chunk("strh", strh), Chunk("strf", strf));
			byte[] hdrl = List("hdrl", Chunk("avih", avih), strl);
			byte[] movi = List("movi");
			byte[] riff = List("AVI ", hdrl, movi);
			Array.Copy(System.Text.Encoding.ASCII.GetBytes("RIFF"), riff, 4);
			return riff;
		}

		private static byte[] Chunk(string id, int[] data)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(System.Text.Encoding.ASCII.GetBytes(id));
			bw.Write(data.Length * 4);
			foreach (int i in data) bw.Write(i);
			return ms.ToArray();
		}

		private static byte[] List(string type, params byte[][] chunks)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(System.Text.Encoding.ASCII.GetBytes("LIST"));
			int size = 4;
			foreach (byte[] c in chunks) size += c.Length;
			bw.Write(size);
			bw.Write(System.Text.Encoding.ASCII.GetBytes(type));
			foreach (byte[] c in chunks) bw.Write(c);
			return ms.ToArray();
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
