using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DalteLix.Action;
using DalteLix.Config;
using DalteLix.Media;
using DalteLix.Message.Mobile;
using WMPLib;
using Xunit;

namespace DalteLix.Tests
{
	/// <summary>
	/// The phone's menu from the program's start: a loopback phone, logged in, sends ListSelect
	/// (packet type 500, command 2000: offset and device, then the path of rows chosen) over a
	/// new test library, and reads the pages; then the rules of the library's pages.
	/// </summary>
	public class MenuTests : IDisposable
	{
		private const int LIST = 500;
		private UrWmpService MyService;
		private PhoneClient MyPhone;
		private MediaController MyMediaController;
		private string MyPlaylist;

		/// <summary>
		/// A new library, the program and a phone logged in, with the page size the phone gets.
		/// </summary>
		private void Start(int pageSize)
		{
			MyPlaylist = PlayerTestData.NewLibrary();
			MyService = PhoneClient.StartService();
			MyMediaController = MyService.GetMediaController();
			object manager = typeof(UrWmpService).GetField("MyConfigManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MyService);
			((ConfigState)manager.GetType().GetField("MyConfigState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).PageSize = pageSize;
			MyPhone = new PhoneClient();
			Assert.True(MyPhone.Handshake());
			Assert.NotNull(MyPhone.Login(MyService.GetConfigState().Password, UrWmpService.VERSION));
		}

		public void Dispose()
		{
			if (MyService == null) return;
			MyPhone.Close(MyService);
			TestData.Exit(MyService);
		}

		private PhoneClient.Reply Select(int offset, params int[] path)
		{
			return MyPhone.Request(LIST, 2000, new int[][] { new int[] { offset, 0 }, path }, null, null, 2000);
		}

		/// <summary>
		/// A list page's title and rows.
		/// </summary>
		private string[] Rows(int offset, params int[] path)
		{
			PhoneClient.Reply page = Select(offset, path);
			Assert.Equal(1200, page.Command);
			return new string[] { page.Strs[LISTOPTION.STRS.META][0] }.Concat(page.Strs[LISTOPTION.STRS.ITEM] ?? new string[0]).ToArray();
		}

		private static int Parm(PhoneClient.Reply page, int parm)
		{
			return page.Ints[LISTOPTION.INTS.PARM][parm];
		}

		private string Playing()
		{
			string[] info = null;
			MyMediaController.GetCurrentMediaInfo(ref info);
			return info[0];
		}

		private string[] NowPlaying()
		{
			IWMPPlaylist pl = MyMediaController.GetCurrentPlaylist();
			return Enumerable.Range(0, pl.count).Select(i => pl[i].name).ToArray();
		}

		[Fact]
		public void MusicBrowsesByArtistAlbumGenreAndRatingInPages()
		{
			Start(2);
			PhoneClient.Reply root = Select(0);
			Assert.Equal(new[] { "Menu", "Now Playing", "Library" }, Rows(0));
			Assert.Equal(6, Parm(root, LISTOPTION.INTS.PARMS.LISTSIZE));
			Assert.Equal(new[] { "Music", "All Songs", "Artists" }, Rows(0, 1, 0));
			Assert.Equal(new[] { "Artists", "Ann", "Bob" }, Rows(0, 1, 0, 1));

			// Ann's albums: the "All Albums" row, then her two albums, two rows a page.
			PhoneClient.Reply albums = Select(0, 1, 0, 1, 0);
			Assert.Equal(new[] { "Ann", "All Albums", "Album 0" }, Rows(0, 1, 0, 1, 0));
			Assert.Equal(3, Parm(albums, LISTOPTION.INTS.PARMS.LISTSIZE));
			PhoneClient.Reply second = Select(2, 1, 0, 1, 0);
			Assert.Equal(new[] { "Album 1" }, second.Strs[LISTOPTION.STRS.ITEM]);
			Assert.Equal(2, Parm(second, LISTOPTION.INTS.PARMS.OFFSET));
			// An offset past the end starts again from the first page, "All Albums" first.
			PhoneClient.Reply past = Select(9, 1, 0, 1, 0);
			Assert.Equal(0, Parm(past, LISTOPTION.INTS.PARMS.OFFSET));
			Assert.Equal("All Albums", past.Strs[LISTOPTION.STRS.ITEM][0]);
			Assert.Equal(new[] { "Album 1", PlayerTestData.Titles[1] }, Rows(0, 1, 0, 1, 0, 2));
			Assert.Equal(new[] { "Ann", PlayerTestData.Titles[0], PlayerTestData.Titles[1] }, Rows(0, 1, 0, 1, 0, 0));

			Assert.Equal(new[] { "Genre", "Jazz", "Rock" }, Rows(0, 1, 0, 3));
			Assert.Equal(new[] { "Rock", "All Albums", "Album 0" }, Rows(0, 1, 0, 3, 1));
			Assert.Equal(new[] { "Album 2", PlayerTestData.Titles[2] }, Rows(0, 1, 0, 3, 0, 1));

			Assert.Equal(new[] { "Ratings", "Auto", "User" }, Rows(0, 1, 0, 4));
			Assert.Equal(new[] { "User", "2 Stars", "3 Stars" }, Rows(2, 1, 0, 4, 1));
			Assert.Equal(new[] { "Unrated", PlayerTestData.Titles[2] }, Rows(2, 1, 0, 4, 1, 0));
			Assert.Equal(new[] { "5 Stars" }, Rows(0, 1, 0, 4, 0, 5));

			Assert.Equal(new[] { "Pictures", "All Pictures", "Keywords" }, Rows(0, 1, 1));
			Assert.Equal(new[] { "Keywords", "Beach", "Snow" }, Rows(0, 1, 1, 1));
			Assert.Equal(new[] { "Snow", PlayerTestData.Pictures[1] }, Rows(0, 1, 1, 1, 1));
			Assert.Equal(new[] { "Actors", "Cal", "Dee" }, Rows(0, 1, 2, 1));
			Assert.Equal(new[] { "Drama", PlayerTestData.Videos[0] }, Rows(0, 1, 2, 2, 1));
		}

		[Fact]
		public void AnItemPlaysIsAddedRatedDetailedAndDeleted()
		{
			Start(20);
			string[] menu = Rows(0, 1, 0, 0, 1);
			Assert.Equal(new[] { PlayerTestData.Titles[1], "Play File", "Play All", "Add File To", "Add All To", "Rate", "Delete", "Details" }, menu);

			// Play File plays the item alone and answers the item list; Play All the list from it.
			Assert.Equal(new[] { "All Songs" }.Concat(PlayerTestData.Titles), Rows(0, 1, 0, 0, 1, 0));
			Assert.Equal(PlayerTestData.Titles[1], Playing());
			Assert.Equal(new[] { PlayerTestData.Titles[1] }, NowPlaying());
			Rows(0, 1, 0, 0, 1, 1);
			Assert.Equal(PlayerTestData.Titles, NowPlaying());
			Assert.Equal(PlayerTestData.Titles[1], Playing());

			// Add To: Now Playing, then the playlist, whose file changes; the item's menu answers.
			Assert.Equal(new[] { "Add File To", "Now Playing", "mix" }, Rows(0, 1, 0, 0, 2, 2));
			Assert.Equal(PlayerTestData.Titles[2], Rows(0, 1, 0, 0, 2, 2, 0)[0]);
			Assert.Equal(PlayerTestData.Titles[2], NowPlaying()[3]);
			Rows(0, 1, 0, 0, 2, 2, 1);
			Assert.EndsWith("song2.mp3", File.ReadAllLines(MyPlaylist).Last());
			Assert.Equal(5, File.ReadAllLines(MyPlaylist).Length);

			// Rate: the current rating is the title and the marked row, before and after.
			PhoneClient.Reply rate = Select(0, 1, 0, 0, 0, 4);
			Assert.Equal("Unrated", rate.Strs[LISTOPTION.STRS.META][0]);
			Assert.Equal(LISTOPTION.ITEMTYPE.RATING, rate.Ints[LISTOPTION.INTS.ICON][0]);
			PhoneClient.Reply rated = Select(0, 1, 0, 0, 0, 4, 4);
			Assert.Equal("4 Stars", rated.Strs[LISTOPTION.STRS.META][0]);
			Assert.Equal(LISTOPTION.ITEMTYPE.RATING, rated.Ints[LISTOPTION.INTS.ICON][4]);
			Assert.Equal(LISTOPTION.ITEMTYPE.STARS, rated.Ints[LISTOPTION.INTS.ICON][0]);
			Assert.Equal(new[] { "4 Stars", PlayerTestData.Titles[0] }, Rows(0, 1, 0, 4, 1, 4));

			// Details: a text page.
			PhoneClient.Reply details = Select(0, 1, 0, 0, 0, 6);
			Assert.Equal(1500, details.Command);
			Assert.Contains("Title: " + PlayerTestData.Titles[0], details.Strs[TEXTSTATE.STRS.TEXT]);
			Assert.Contains("Artist: Ann", details.Strs[TEXTSTATE.STRS.TEXT]);

			// Delete: out of the library, and the list answers without it.
			Assert.Equal(new[] { "All Songs", PlayerTestData.Titles[1], PlayerTestData.Titles[2] }, Rows(0, 1, 0, 0, 0, 5));
			Assert.Equal(new[] { "Artists", "Ann", "Bob" }, Rows(0, 1, 0, 1));
		}

		[Fact]
		public void PlaylistsAndNowPlayingLoadPlayMoveAndRemove()
		{
			Start(20);
			Assert.Equal(new[] { "Playlists", "mix", "Music rated at 4 or 5 stars" }, Rows(0, 1, 3));
			Assert.Equal(new[] { "mix" }.Concat(PlayerTestData.Titles), Rows(0, 1, 3, 0));
			Assert.Equal(10, Rows(0, 1, 3, 0, 0).Length);

			// Load: Now Playing becomes the playlist, from the chosen item; Play: the item alone.
			Rows(0, 1, 3, 0, 1, 0);
			Assert.Equal(PlayerTestData.Titles, NowPlaying());
			Assert.Equal(PlayerTestData.Titles[1], Playing());
			Rows(0, 1, 3, 0, 2, 1);
			Assert.Equal(new[] { PlayerTestData.Titles[2] }, NowPlaying());

			// Move, Remove and Remove All change the playlist's file.
			Assert.Equal(new[] { "Move To" }.Concat(PlayerTestData.Titles), Rows(0, 1, 3, 0, 0, 4));
			string[] moved = { PlayerTestData.Titles[1], PlayerTestData.Titles[2], PlayerTestData.Titles[0] };
			Assert.Equal(new[] { "mix" }.Concat(moved), Rows(0, 1, 3, 0, 0, 4, 2));
			Assert.EndsWith("song0.mp3", File.ReadAllLines(MyPlaylist).Last());
			Assert.Equal(new[] { "mix", moved[1], moved[2] }, Rows(0, 1, 3, 0, 0, 6));
			Assert.Equal(3, File.ReadAllLines(MyPlaylist).Length);
			Assert.Equal(new[] { "mix" }, Rows(0, 1, 3, 0, 0, 7));
			Assert.Single(File.ReadAllLines(MyPlaylist));

			// Now Playing: the queue, played, moved, rated, removed and emptied.
			Rows(0, 1, 0, 0, 0, 1);
			Assert.Equal(new[] { "Now Playing" }.Concat(PlayerTestData.Titles), Rows(0, 0));
			Assert.Equal(9, Rows(0, 0, 0).Length);
			Rows(0, 0, 2, 0);
			Assert.Equal(PlayerTestData.Titles[2], Playing());
			Assert.Equal(new[] { "Now Playing", PlayerTestData.Titles[1], PlayerTestData.Titles[2], PlayerTestData.Titles[0] }, Rows(0, 0, 0, 3, 2));
			Assert.Equal("5 Stars", Rows(0, 0, 0, 4, 5)[0]);
			Assert.Equal(new[] { "Now Playing", PlayerTestData.Titles[2], PlayerTestData.Titles[0] }, Rows(0, 0, 0, 5));
			Assert.Equal(new[] { "Now Playing" }, Rows(0, 0, 0, 6));
			Assert.Equal(0, MyMediaController.GetCurrentPlaylist().count);

			// The auto playlist holds the song rated 5 stars, with no Move or Remove.
			Assert.Equal(new[] { "Music rated at 4 or 5 stars", PlayerTestData.Titles[1] }, Rows(0, 1, 3, 1));
			Assert.Equal(new[] { PlayerTestData.Titles[1], "Load Playlist", "Play File", "Add File To", "Add All To", "Rate", "Details" }, Rows(0, 1, 3, 1, 0));
		}

		/// <summary>
		/// The path of rows to a file or folder under the drive "/", as the disk pages list them:
		/// folders, then files.
		/// </summary>
		private static int[] DiskPath(string path)
		{
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			int[] rows = new int[parts.Length + 3];
			rows[0] = 1;
			rows[1] = 5;
			rows[2] = Array.IndexOf(Directory.GetLogicalDrives(), "/");
			string folder = "/";
			for (int i = 0; i < parts.Length; i++)
			{
				string next = Path.Combine(folder, parts[i]);
				string[] dirs = Directory.GetDirectories(folder);
				rows[i + 3] = Directory.Exists(next) ? Array.IndexOf(dirs, next) : dirs.Length + Array.IndexOf(Directory.GetFiles(folder), next);
				folder = next;
			}
			return rows;
		}

		[Fact]
		public void ComputerListsDrivesFoldersAndFilesAndOpensThem()
		{
			Start(20);
			// A folder of its own under /var/tmp, whose parents' listings hold still (/tmp's
			// don't, while other programs run).
			string folder = "/var/tmp/daltelix-disk-" + Guid.NewGuid().ToString("N");
			string path = Environment.GetEnvironmentVariable("PATH");
			string opened = TestData.FakeOpener(folder);
			File.Copy(Path.Combine(Path.GetDirectoryName(MyPlaylist), "song1.mp3"), Path.Combine(folder, "song1.mp3"));
			string note = Path.Combine(folder, "note.txt");
			File.WriteAllText(note, "a note");

			Assert.Equal(new[] { "Drives" }.Concat(Directory.GetLogicalDrives()), Rows(0, 1, 5));
			string[] listing = { Path.GetFileName(folder), "bin\\", "note.txt", "song1.mp3" };
			Assert.Equal(listing.OrderBy(n => n), Rows(0, DiskPath(folder)).OrderBy(n => n));

			// A media file: its menu, and Play File into the player, answering the folder.
			int[] song = DiskPath(Path.Combine(folder, "song1.mp3"));
			Assert.Equal(new[] { "song1.mp3", "Open File", "Play File", "Play All", "Add File To", "Add All To" }, Rows(0, song));
			Assert.Equal(listing.OrderBy(n => n), Rows(0, song.Concat(new[] { 1 }).ToArray()).OrderBy(n => n));
			Assert.Equal(PlayerTestData.Titles[1], Playing());
			Assert.Equal(new[] { "Add File To", "Now Playing", "Library", "mix" }, Rows(0, song.Concat(new[] { 3 }).ToArray()));

			// Another file: its name and Open, through the shell.
			int[] text = DiskPath(note);
			Assert.Equal(new[] { "note.txt", "Open" }, Rows(0, text));
			Assert.Null(MyPhone.Request(LIST, 2000, new int[][] { new int[] { 0, 0 }, text.Concat(new[] { 0 }).ToArray() }, null, null, 500));
			Assert.True(PhoneClient.Pump(() => File.Exists(opened) && File.ReadAllText(opened).Contains(note)));
			Environment.SetEnvironmentVariable("PATH", path);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void OptionsToggleActionsRunMouseAnswersDisconnectBreaksAndAPathOfNothingIsRefused()
		{
			Start(20);
			Assert.Equal(new[] { "Options", "Shuffle: Off", "Repeat: Off", "Mute: Off", "Full Screen: Off" }, Rows(0, 2));
			Assert.Equal(new[] { "Options", "Shuffle: Off", "Repeat: On", "Mute: Off", "Full Screen: Off" }, Rows(0, 2, 1));

			ActionExecuteOpen open = new ActionExecuteOpen("Second", MyMediaController);
			open.SetLocation(Path.Combine(Path.GetDirectoryName(MyPlaylist), "song1.mp3"));
			MyService.GetActionManager().AddAction(open);
			Assert.Equal(new[] { "Actions", "Second" }, Rows(0, 4));
			Assert.Null(MyPhone.Request(LIST, 2000, new int[][] { new int[] { 0, 0 }, new int[] { 4, 0 } }, null, null, 500));
			Assert.Equal(PlayerTestData.Titles[1], Playing());

			Assert.Equal(1300, Select(0, 3).Command);
			PhoneClient.Reply disconnect = Select(0, 5);
			Assert.Equal(1100, disconnect.Command);
			Assert.Equal(ADMINBREAK.CAUSE.USER, disconnect.Ints[ADMINBREAK.INTS.PARM][ADMINBREAK.INTS.PARMS.CAUSE]);

			Assert.Null(MyPhone.Request(LIST, 2000, new int[][] { new int[] { 0, 0 }, new int[] { 9 } }, null, null, 500));
			Assert.Null(MyPhone.Request(LIST, 2000, new int[][] { new int[] { 0, 0 }, new int[] { 1, 9 } }, null, null, 500));
			Assert.Equal("Menu", Rows(0)[0]);
		}

		[Fact]
		public void WithoutAnOpticalDriveTheDiscPageSaysSo()
		{
			Start(20);
			Assert.Equal(new[] { "DVD/CD", "No DVD/CD Drive" }, Rows(0, 1, 4));
			Assert.Equal(new[] { "Options", "Eject", "Play Disc", "Browse" }, Rows(0, 1, 4, 0));
			Assert.Null(MyPhone.Request(LIST, 2000, new int[][] { new int[] { 0, 0 }, new int[] { 1, 4, 0, 1 } }, null, null, 500));
			Assert.Equal("DVD/CD", Rows(0, 1, 4)[0]);
		}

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
