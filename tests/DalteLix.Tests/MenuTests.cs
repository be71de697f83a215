using System;
using System.IO;
using DalteLix.Media;
using WMPLib;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The phone's menu: the library's pages and their rules.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void StringsPageCutsFromTheOffsetAndResetsAnOffsetOutsideTheList()
		{
			string[] rows = { "a", "b", "c", "d", "e" };
			int[] codes = { 0, 1, 2, 3, 4 };
			int offset = 3, count = 0, total = 0;
			string[] page = null;
			int[] opts = null;

			Assert.True(MediaController.CreateStringsPage(rows, codes, ref offset, 2, ref count, ref total, ref page, ref opts));
			Assert.Equal(new[] { "d", "e" }, page);
			Assert.Equal(new[] { 3, 4 }, opts);
			Assert.Equal(3, offset);
			Assert.Equal(2, count);
			Assert.Equal(5, total);

			// The last page is short.
			offset = 4;
			Assert.True(MediaController.CreateStringsPage(rows, codes, ref offset, 2, ref count, ref total, ref page, ref opts));
			Assert.Equal(new[] { "e" }, page);
			Assert.Equal(1, count);

			// Past the end, or before the start, the page starts again from the first row.
			foreach (int outside in new[] { 5, 40, -1 })
			{
				offset = outside;
				Assert.True(MediaController.CreateStringsPage(rows, codes, ref offset, 2, ref count, ref total, ref page, ref opts));
				Assert.Equal(0, offset);
				Assert.Equal(new[] { "a", "b" }, page);
			}

			// No list is an empty page; rows without their codes, or no page size, none.
			offset = 2;
			Assert.True(MediaController.CreateStringsPage(null, null, ref offset, 2, ref count, ref total, ref page, ref opts));
			Assert.Null(page);
			Assert.Equal(0, offset);
			Assert.Equal(0, total);
			Assert.False(MediaController.CreateStringsPage(rows, new int[4], ref offset, 2, ref count, ref total, ref page, ref opts));
			Assert.False(MediaController.CreateStringsPage(rows, null, ref offset, 2, ref count, ref total, ref page, ref opts));
			Assert.False(MediaController.CreateStringsPage(rows, codes, ref offset, 0, ref count, ref total, ref page, ref opts));
		}

		private static string[] Attributes(MediaController mc, string type, string attribute, string[] attributes, int[] rows, ref string[] values)
		{
			int offset = 0, count = 0, total = 0;
			return mc.CreateAttributePage(type, attribute, attributes, rows, ref values, ref offset, 20, ref count, ref total);
		}

		[Fact]
		public void AttributeFiltersCascadeFromTheRowsChosenBefore()
		{
			PlayerTestData.NewLibrary();
			TestData.NewDataFolder();
			UrWmpService service = new UrWmpService(StartupOption.StartHidden);
			MediaController mc = service.GetMediaController();
			string[] values = null;

			Assert.Equal(new[] { "Ann", "Bob" }, Attributes(mc, "audio", "Artist", null, null, ref values));
			Assert.Null(values);
			Assert.Equal(new[] { "Album 0", "Album 1", "Album 2" }, Attributes(mc, "audio", "WM/AlbumTitle", null, null, ref values));
			Assert.Equal(new[] { "Jazz", "Rock" }, Attributes(mc, "audio", "WM/Genre", null, null, ref values));
			Assert.Equal(new[] { "Album 2" }, Attributes(mc, "audio", "WM/AlbumTitle", new[] { "Artist" }, new[] { 1 }, ref values));
			Assert.Equal(new[] { "Bob" }, values);
			Assert.Equal(new[] { "Album 0", "Album 1" }, Attributes(mc, "audio", "WM/AlbumTitle", new[] { "WM/Genre" }, new[] { 1 }, ref values));
			Assert.Equal(new[] { "Cal", "Dee" }, Attributes(mc, "video", "Actor", null, null, ref values));
			Assert.Equal(new[] { "Comedy", "Drama" }, Attributes(mc, "video", "WM/Genre", null, null, ref values));
			Assert.Equal(new[] { "Beach", "Snow" }, Attributes(mc, "photo", "HMEAlbumTitle", null, null, ref values));
			// A row past the values chosen from selects nothing.
			Assert.Null(Attributes(mc, "audio", "WM/AlbumTitle", new[] { "Artist" }, new[] { 2 }, ref values));

			// Each level indexes the values left by the levels before: Ann's second album.
			string[] names = null;
			IWMPPlaylist pl = mc.CreatePlayList("audio", new[] { "Artist", "WM/AlbumTitle" }, new[] { 0, 1 }, ref names);
			Assert.Equal(new[] { "Ann", "Album 1" }, names);
			Assert.Equal(1, pl.count);
			Assert.Equal(PlayerTestData.Titles[1], pl[0].name);
			Assert.Equal(3, mc.CreatePlayList("audio", null, null, ref names).count);
			Assert.Equal(2, mc.CreatePlayList("video", null, null, ref names).count);
			Assert.Null(mc.CreatePlayList("audio", new[] { "Artist", "WM/AlbumTitle" }, new[] { 1, 1 }, ref names));
			TestData.Exit(service);
		}
	}
}
